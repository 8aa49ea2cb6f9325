// Stand-in for the Android host: android.content.pm.PackageManager; only the apps named in DEVICE_INSTALLED_APPS (package names, comma-separated) are installed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        // Each installed app takes a plain-text share, the one kind of intent the app asks about.
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            return (Environment.GetEnvironmentVariable("DEVICE_INSTALLED_APPS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(name => new ResolveInfo { ActivityInfo = new ActivityInfo { PackageName = name } }).ToList();
        }
    }
}
