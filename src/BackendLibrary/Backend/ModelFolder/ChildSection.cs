/*
 * A section that substitutes the child-section header image type and size and adds an arrow image,
 * sized from the platform configuration. The arrow image is created only when it is first read.
 */
using System.Runtime.Serialization;
using BackendLibrary.Backend.ModelFolder.Cards;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// A section shown with an arrow; all child sections share one arrow image.
    /// </summary>
    [DataContract]
    public class ChildSection : Section
    {
        /// <summary>
        /// Created once per instance on first read and then reused, so any bytes loaded into it
        /// stay with this section.
        /// </summary>
        private LPImage _arrowImage;

        public LPImage ArrowImage
        {
            get
            {
                return _arrowImage ?? (_arrowImage = new LPImage(LPImageType.ChildSectionArrow,
                    LpBackend.Instance.PlatformConfiguration.GetChildSectionArrowImageSize()));
            }
        }

        protected override LPImageType HeaderImageType
        {
            get { return LPImageType.ChildSection; }
        }

        protected override ImageSize HeaderImageSize
        {
            get { return LpBackend.Instance.PlatformConfiguration.GetChildSectionHeaderImageSize(); }
        }
    }
}
