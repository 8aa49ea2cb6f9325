namespace BackendLibrary.Backend.ModelFolder.Cards
{
    /// <summary>
    /// Describes one image to download and, once loaded, holds its bytes. Only the id that fits
    /// the image type is set. The bytes are not saved with the model; the images cache keeps them.
    /// </summary>
    public class LPImage
    {
        public byte[] image;

        public LPImageType ImageType { get; private set; }
        public ImageSize Size { get; private set; }
        public int CardId { get; set; }
        public int SectionId { get; set; }
        public int MenuCategoryId { get; set; }
        public int MenuItemId { get; set; }

        public LPImage(LPImageType imageType, ImageSize size)
        {
            ImageType = imageType;
            Size = size;
        }

        public bool IsLoaded()
        {
            return image != null;
        }

        public override string ToString()
        {
            return "LPImage " + ImageType + " card " + CardId + " section " + SectionId + " category " + MenuCategoryId + " item " + MenuItemId;
        }
    }
}
