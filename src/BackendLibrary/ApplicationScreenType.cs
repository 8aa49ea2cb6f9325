namespace BackendLibrary
{
    /// <summary>
    /// The screen the user sees, for analytics and for deciding which messages may be shown.
    /// Default is 0, so an int extra that is missing never names one of the form screens.
    /// </summary>
    public enum ApplicationScreenType
    {
        Default,
        SplashScreen,
        MainScreen,
        CardScreen,
        CardValidationScreen,
        LoyaltyCardValidationScreen,
        SumInputScreen,
        OutletScreen,
        PosOnMapScreen,
        InviteFriendScreen,
        MultiItemScreen,
        InfoScreen,
        DebugScreen,
        PersonalInfoScreen,
        FormCardScreen,
        DeliveryMainMenuScreen,
        DeliveryCategoryScreen,
        DeliveryMenuItemScreen,
        DeliveryCartScreen,
        DeliveryFormScreen,
        PersonalInformationScreen = PersonalInfoScreen,
        DeliveryOrderFormScreen = DeliveryFormScreen
    }
}
