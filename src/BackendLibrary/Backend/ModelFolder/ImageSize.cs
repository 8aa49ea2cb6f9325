namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// A pixel size; the constructor takes the height first.
    /// </summary>
    public class ImageSize
    {
        public int Height { get; set; }
        public int Width { get; set; }

        public ImageSize(int height, int width)
        {
            Height = height;
            Width = width;
        }

        public override string ToString()
        {
            return Width + "x" + Height;
        }
    }
}
