// Stand-in for the Android host: android.os.Message.
namespace Android.OS
{
    /// <summary>
    /// Lacks What and Obj, unlike Android's Message.
    /// </summary>
    public sealed class Message : Java.Lang.Object
    {
        private Bundle _data;

        public int Arg1 { get; set; }

        public int Arg2 { get; set; }

        public Bundle Data
        {
            get { return _data ?? (_data = new Bundle()); }
            set { _data = value; }
        }
    }
}
