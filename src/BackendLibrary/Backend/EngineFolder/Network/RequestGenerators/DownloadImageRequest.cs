/*
 * Builds the query string for fetching an image from the server; it is not an XML body. Generate
 * picks a type-specific fragment by the image's LPImageType, then prefixes the protocol version,
 * client login and requested pixel size shared by every image request. Helpers that need a kind
 * switch on the type a second time, so each covers only the types Generate routes to it and throws
 * LpUnknownTypeException for anything else.
 */
#region

using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.ModelFolder.Cards;

#endregion

namespace BackendLibrary.Backend.EngineFolder.Network.RequestGenerators
{
    public class DownloadImageRequest : Request
    {
        #region Methods

        /// <summary>
        /// Parent and child section images share one fragment, the preview and big menu-item types
        /// share another, and both menu-card types share a third. An unlisted type throws before
        /// any string is built.
        /// </summary>
        public static string Generate(LPImage image)
        {
            //generating request
            string specifiedPart;
            switch (image.ImageType)
            {
                case LPImageType.CardImage:
                case LPImageType.CardPreview:
                    specifiedPart = GenerateCouponRequestPart(image);
                    break;
                case LPImageType.ParentSection:
                    specifiedPart = GenerateSectionRequestPart(image);
                    break;
                case LPImageType.ChildSection:
                    specifiedPart = GenerateSectionRequestPart(image);
                    break;
                case LPImageType.ChildSectionArrow:
                    specifiedPart = GenerateSectionArrowRequestPart();
                    break;
                case LPImageType.MenuCategoryImage:
                    specifiedPart = GenerateMenuCategoryImageRequestPart(image);
                    break;
                case LPImageType.MenuItemImagePreview:
                    specifiedPart = GenerateMenuItemImageRequestPart(image);
                    break;
                case LPImageType.MenuItemImageBig:
                    specifiedPart = GenerateMenuItemImageRequestPart(image);
                    break;
                case LPImageType.MenuCardPreview:
                    specifiedPart = GenerateMenuCardImageRequestPart(image);
                    break;
                case LPImageType.MenuCardBig:
                    specifiedPart = GenerateMenuCardImageRequestPart(image);
                    break;
                default:
                    throw new LpUnknownTypeException("Generating request for image: " + image);
            }
            // Example: a CardPreview image of 120 by 90 with CardId 7 ends in
            // &width=120&height=90&type=card-image&kind=preview&card-id=7, after the
            // protocol-version and client-login pairs.
            string result = "?protocol-version=" + LpBackend.Instance.PlatformConfiguration.ProtocolVersion +
                            "&client-login=" + Engine.Model.ClientId +
                            "&width=" + image.Size.Width +
                            "&height=" + image.Size.Height +
                            "&" + specifiedPart;
            return result;
        }

        private static string GenerateCouponRequestPart(LPImage image)
        {
            string classString;
            switch (image.ImageType)
            {
                case LPImageType.CardImage:
                    classString = "big-fucking-card-image";
                    break;
                case LPImageType.CardPreview:
                    classString = "preview";
                    break;
                default:
                    throw new LpUnknownTypeException("Generating request for card image: " + image);
            }
            return "type=card-image" +
                   "&kind=" + classString +
                   "&card-id=" + image.CardId;
        }

        /// <summary>
        /// Serves both ParentSection and ChildSection, so only SectionId tells the images apart.
        /// </summary>
        private static string GenerateSectionRequestPart(LPImage image)
        {
            return "type=get-section-image" +
                   "&section-id=" + image.SectionId;
        }

        /// <summary>
        /// The arrow image needs no id, so this fragment is constant.
        /// </summary>
        private static string GenerateSectionArrowRequestPart()
        {
            return "type=get-section-arrow-image";
        }

        private static string GenerateMenuCategoryImageRequestPart(LPImage image)
        {
            return "type=get-menu-category-image" +
                   "&category-id=" + image.MenuCategoryId;
        }

        /// <summary>
        /// MenuItemImagePreview maps to kind preview and MenuItemImageBig to big-image, and
        /// menu-item-id comes from MenuItemId.
        /// </summary>
        private static string GenerateMenuItemImageRequestPart(LPImage image)
        {
            string kind;
            switch (image.ImageType)
            {
                case LPImageType.MenuItemImagePreview:
                    kind = "preview";
                    break;
                case LPImageType.MenuItemImageBig:
                    kind = "big-image";
                    break;
                default:
                    throw new LpUnknownTypeException("Generating request for card image: " + image);
            }
            return "type=get-menu-item-image" +
                   "&menu-item-id=" + image.MenuItemId +
                   "&kind=" + kind;
        }

        /// <summary>
        /// Menu card images reuse the card-image endpoint with MenuItemId as card-id and the
        /// large-card kind. The preview and big menu-card types therefore request the same kind and
        /// differ only in width and height.
        /// </summary>
        private static string GenerateMenuCardImageRequestPart(LPImage image)
        {
            return "type=card-image" +
                   "&card-id=" + image.MenuItemId +
                   "&kind=big-fucking-card-image";
        }

        #endregion
    }
}
