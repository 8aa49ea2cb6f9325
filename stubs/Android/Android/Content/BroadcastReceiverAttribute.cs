// Stand-in for the Android host: Xamarin's [BroadcastReceiver] manifest attribute.
using System;

namespace Android.Content
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public string Permission { get; set; }
    }
}
