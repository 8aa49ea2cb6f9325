// Stand-in for the Android host: android.content.pm.ConfigurationInfo (OpenGL ES 2.0 device).
namespace Android.Content.PM
{
    public class ConfigurationInfo : Java.Lang.Object
    {
        public int ReqGlEsVersion
        {
            get { return 0x00020000; }
        }
    }
}
