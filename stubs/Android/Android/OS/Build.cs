// Stand-in for the Android host: android.os.Build, as an emulator-like device.
namespace Android.OS
{
    /// <summary>
    /// Fixed values of one emulator-like build on API 19; Android reports the running device's own
    /// values.
    /// </summary>
    public static class Build
    {
        public static string Brand
        {
            get { return "generic"; }
        }

        public static string Fingerprint
        {
            get { return "generic/sdk/generic:4.4.2/KK/1:eng/test-keys"; }
        }

        public static string Manufacturer
        {
            get { return "unknown"; }
        }

        public static string Model
        {
            get { return "sdk"; }
        }

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt
            {
                get { return BuildVersionCodes.Kitkat; }
            }

            public static string Codename
            {
                get { return "REL"; }
            }

            public static string Release
            {
                get { return "4.4.2"; }
            }
        }
    }
}
