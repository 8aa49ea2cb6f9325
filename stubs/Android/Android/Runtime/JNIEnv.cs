// Stand-in for the Android host: Android.Runtime.JNIEnv; there is no Java VM here, so every call fails.
using System;

namespace Android.Runtime
{
    /// <summary>
    /// Each call throws PlatformNotSupportedException, where Xamarin's JNIEnv would call into the
    /// Java VM.
    /// </summary>
    public static class JNIEnv
    {
        public static IntPtr FindClass(string classname)
        {
            throw new PlatformNotSupportedException("No Java VM: " + classname);
        }

        public static IntPtr GetMethodID(IntPtr kls, string name, string signature)
        {
            throw new PlatformNotSupportedException("No Java VM: " + name);
        }

        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms)
        {
            throw new PlatformNotSupportedException("No Java VM");
        }

        public static string GetString(IntPtr value, JniHandleOwnership transfer)
        {
            throw new PlatformNotSupportedException("No Java VM");
        }
    }
}
