/*
 * Declares, without implementing them, the values a platform layer supplies: a device identifier
 * for each kind of device, build, partner and debug settings, the server address and protocol
 * version, and calls for network state, screen pixels and the ImageSize wanted for each kind of
 * picture.
 */
using System.Collections.Generic;
using BackendLibrary.Backend.ModelFolder;

namespace BackendLibrary.PlatformConfiguration
{
    /// <summary>
    /// Device, build and screen values the backend reads from the platform.
    /// </summary>
    public interface IPlatformConfiguration
    {
        string DeviceId { get; }
        string DeviceIdAndroid { get; }
        string DeviceIdIphone6 { get; }
        string DeviceIdIphoneForVendor { get; }
        string DeviceIdIphoneAdvertising { get; }
        bool IphoneAdTrackingEnabled { get; }
        /// <summary>
        /// Held as a list rather than one string, so more than one value can be reported.
        /// </summary>
        List<string> ImeiList { get; }
        string AndroidFingerprint { get; }
        string AndroidManufacturer { get; }
        string AndroidOperator { get; }
        string OSName { get; }
        string OSVersion { get; }
        int PlatformNumber { get; }
        string ApplicationVersion { get; }
        int BuildVersion { get; }
        int PartnerId { get; }
        bool IsDebugConfiguration { get; }
        string ProtocolVersion { get; }
        string ServerUrl { get; }
        int DefaultLanguageId { get; }

        /// <summary>
        /// This and the sizes below are methods, not properties, so each call can give a fresh
        /// answer.
        /// </summary>
        bool IsConnectedViaWiFi();
        int GetScreenWidthPx();
        int GetScreenHeightPx();
        ImageSize GetPreviewIconSize();
        ImageSize GetLoyalyCardPreviewIconSize();
        ImageSize GetCardImageSize();
        ImageSize GetParentSectionHeaderImageSize();
        ImageSize GetChildSectionHeaderImageSize();
        ImageSize GetChildSectionArrowImageSize();
        ImageSize GetMenuCategoryImageSize();
        ImageSize GetMenuItemPreviewImage();
        ImageSize GetMenuItemBigImageSize();
    }
}
