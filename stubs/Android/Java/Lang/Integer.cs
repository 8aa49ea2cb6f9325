// Stand-in for the Android host: java.lang.Integer, the box an int becomes as a Java object.
namespace Java.Lang
{
    internal sealed class Integer : Object
    {
        public readonly int Value;

        public Integer(int value)
        {
            Value = value;
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
