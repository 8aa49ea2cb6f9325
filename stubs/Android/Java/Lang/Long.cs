// Stand-in for the Android host: java.lang.Long.
namespace Java.Lang
{
    public sealed class Long : Object
    {
        private readonly long _value;

        private Long(long value)
        {
            _value = value;
        }

        /// <summary>
        /// Always a new object; Java reuses cached ones for small values.
        /// </summary>
        public static Long ValueOf(long value)
        {
            return new Long(value);
        }

        public override string ToString()
        {
            return _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
