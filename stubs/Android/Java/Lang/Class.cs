// Stand-in for the Android host: java.lang.Class.
namespace Java.Lang
{
    public class Class : Object
    {
        internal Class(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
