namespace BackendLibrary.Backend.Config
{
    /// <summary>
    /// Dialog ids of the share and app-review dialogs; the share ids are the post dialog ids of
    /// Consts.NewDialogIds.
    /// </summary>
    public static class DialogIdButton
    {
        public const int ID_APP_REVIEW = 6;
        public const int ID_SHARE_BUTTON_VK = 9;
        public const int ID_SHARE_BUTTON = 10;
        public const int ID_SHARE_BUTTON_TWITTER = 11;
        public const int ID_SHARE_BUTTON_OK = 12;
    }
}
