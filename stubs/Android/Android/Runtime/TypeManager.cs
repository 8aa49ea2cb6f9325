// Stand-in for the Android host: Android.Runtime.TypeManager; with no Java side there is nothing to map.
using System;

namespace Android.Runtime
{
    public static class TypeManager
    {
        public static void RegisterType(string java_class, Type t)
        {
        }
    }
}
