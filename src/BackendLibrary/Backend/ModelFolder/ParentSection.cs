/*
 * The top-level kind of Section: it fixes the header image type and asks the platform
 * configuration for the size that Section's lazy HeaderImage uses once.
 */
using System.Runtime.Serialization;
using BackendLibrary.Backend.ModelFolder.Cards;

namespace BackendLibrary.Backend.ModelFolder
{
    [DataContract]
    public class ParentSection : Section
    {
        protected override LPImageType HeaderImageType
        {
            get { return LPImageType.ParentSection; }
        }

        protected override ImageSize HeaderImageSize
        {
            get { return LpBackend.Instance.PlatformConfiguration.GetParentSectionHeaderImageSize(); }
        }
    }
}
