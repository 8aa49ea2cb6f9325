/*
 * The kinds of image an LPImage can describe; MenuCard picks the MenuItem or MenuCard pair by the
 * kind of entry it holds.
 */
namespace BackendLibrary.Backend.ModelFolder.Cards
{
    public enum LPImageType
    {
        CardImage,
        CardPreview,
        ParentSection,
        ChildSection,
        ChildSectionArrow,
        MenuCategoryImage,
        MenuItemImagePreview,
        MenuItemImageBig,
        MenuCardPreview,
        MenuCardBig
    }
}
