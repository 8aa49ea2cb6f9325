namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// The values are the hint dialog ids 40 to 45, which the frontend also uses as hint tags.
    /// </summary>
    public enum HintType
    {
        MainScreenBonusCard = 40,
        MainScreenFirstPresent = 41,
        SumScreenHowToUseBonusCard = 42,
        MainScreenDoNotForgetBonusCard = 43,
        PresentScreenPoints = 44,
        PresentScreenHowToGetPresent = 45
    }
}
