// Stand-in for the Android host: java.lang.Runtime; a 128 MB heap ceiling over the process's managed heap.
using System;

namespace Java.Lang
{
    public class Runtime : Object
    {
        private static readonly Runtime Current = new Runtime();

        public static Runtime GetRuntime()
        {
            return Current;
        }

        public long MaxMemory()
        {
            return 128L * 1024 * 1024;
        }

        public long TotalMemory()
        {
            return System.Math.Max(GC.GetGCMemoryInfo().TotalCommittedBytes, GC.GetTotalMemory(false));
        }

        public long FreeMemory()
        {
            return System.Math.Max(0, TotalMemory() - GC.GetTotalMemory(false));
        }
    }
}
