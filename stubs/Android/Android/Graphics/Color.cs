// Stand-in for the Android host: Android.Graphics.Color, one ARGB value.
namespace Android.Graphics
{
    /// <summary>
    /// Packs one ARGB int; this stub has no A property, unlike Xamarin's Color, which has one.
    /// </summary>
    public struct Color
    {
        private readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public Color(int r, int g, int b) : this(r, g, b, 255)
        {
        }

        public Color(int r, int g, int b, int a)
        {
            _argb = (a & 0xFF) << 24 | (r & 0xFF) << 16 | (g & 0xFF) << 8 | (b & 0xFF);
        }

        public static Color Transparent
        {
            get { return new Color(0); }
        }

        public static Color White
        {
            get { return new Color(-1); }
        }

        public byte R
        {
            get { return (byte)(_argb >> 16); }
        }

        public byte G
        {
            get { return (byte)(_argb >> 8); }
        }

        public byte B
        {
            get { return (byte)_argb; }
        }

        public static explicit operator int(Color color)
        {
            return color._argb;
        }
    }
}
