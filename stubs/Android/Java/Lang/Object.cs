// Stand-in for the Android host: java.lang.Object as Xamarin binds it.
using System;

namespace Java.Lang
{
    public class Object
    {
        public IntPtr Handle
        {
            get { return IntPtr.Zero; }
        }

        // Xamarin names a managed class's Java peer after its namespace in lower case.
        public Class Class
        {
            get { return new Class(GetType().Namespace.ToLowerInvariant() + "." + GetType().Name); }
        }

        public static implicit operator Object(int value)
        {
            return new Integer(value);
        }

        public static explicit operator int(Object value)
        {
            return ((Integer)value).Value;
        }

        public static explicit operator string(Object value)
        {
            return value == null ? null : value.ToString();
        }
    }
}
