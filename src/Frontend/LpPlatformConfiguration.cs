/*
 * Answers the backend's IPlatformConfiguration queries for device identifiers, network state,
 * fixed build values and image sizes. Identifiers come from TelephonyManager, with fallbacks to
 * the Wi-Fi MAC address or "0". In DeviceId and ImeiList, failures are logged instead of thrown.
 * Image sizes are worked out on each call from the current screen width, display density or
 * dimension resources, and are built as ImageSize(height, width). Several setters discard what
 * they are given, so those values stay fixed.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Provider;
using Android.Telephony;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.PlatformConfiguration;
using BackendLibrary.Utils;
using Environment = Android.OS.Environment;
using Debug = System.Diagnostics.Debug;

namespace Frontend
{
    /// <summary>
    /// Device, build and screen values handed to the backend. Most members read SyvoTia.Context,
    /// so an activity must have set it first; the screen-size methods also need it to be an
    /// Activity.
    /// </summary>
    public class LpPlatformConfiguration : IPlatformConfiguration
    {
        /// <summary>
        /// Read by IsDebugConfiguration, which ServerUrl uses to choose between the test server and
        /// the release server.
        /// </summary>
        private bool _IsDebug;

        public string DeviceId
        {
            get
            {
                var context = SyvoTia.Context;
                if (context == null)
                    return "0";
                // The fallback order is the telephony device id, then the Wi-Fi MAC address, then
                // "0". An exception leaves whichever value had been reached.
                string deviceId = "0";
                try
                {
                    TelephonyManager phone = (TelephonyManager)context.GetSystemService(Context.TelephonyService);
                    deviceId = phone.DeviceId;
                    if (string.IsNullOrEmpty(deviceId))
                    {
                        var wifiMgr = (WifiManager)context.GetSystemService(Context.WifiService);
                        var wifiInfo = wifiMgr.ConnectionInfo;
                        deviceId = wifiInfo.MacAddress ?? "0";
                    }
                    var carrierName = ((TelephonyManager)context.GetSystemService(Context.TelephonyService)).NetworkOperatorName;
                    // A carrier named android only adds a warning; the id is still returned.
                    if (carrierName.ToLower().Equals("android"))
                        LpLogger.LOG_W("Maybe it is emulator");
                }
                catch (Exception e)
                {
                    LpLogger.LOG_W("Is emulator", e);
                }
                return deviceId;
            }
        }

        public string DeviceIdAndroid
        {
            get
            {
                var context = SyvoTia.Context;
                return
                    Settings.Secure.GetString(context.ContentResolver, Settings.Secure.AndroidId);
            }
        }

        /// <summary>
        /// The iPhone-named members are plain stored properties; this class only keeps what is
        /// assigned to them.
        /// </summary>
        public string DeviceIdIphone6
        {
            get; set;
        }

        public string DeviceIdIphoneForVendor
        {
            get; set;
        }

        public string DeviceIdIphoneAdvertising
        {
            get; set;
        }

        public bool IphoneAdTrackingEnabled
        {
            get; set;
        }

        public List<string> ImeiList
        {
            get
            {
                var imeiList = new List<string>();
                var context = SyvoTia.Context;
                if (context != null)
                {
                    var phone = (TelephonyManager) context.GetSystemService(Context.TelephonyService);
                    var imei1 = "";
                    var imei2 = "";
                    try
                    {
                        // getDeviceIdGemini is looked up by name through JNI and called for slots
                        // 0 and 1. If the lookup or a call throws, the exception is logged and any
                        // IMEI read before that point is kept.
                        IntPtr instance = phone.Handle;
                        IntPtr localClass = Android.Runtime.JNIEnv.FindClass("android/telephony/TelephonyManager");

                        IntPtr getDeviceIdGemini = Android.Runtime.JNIEnv.GetMethodID(localClass, "getDeviceIdGemini",
                            "(I)Ljava/lang/String;");
                        IntPtr value = Android.Runtime.JNIEnv.CallObjectMethod(instance, getDeviceIdGemini,
                            new Android.Runtime.JValue(0));
                        // TransferLocalRef gives GetString ownership of the local reference the
                        // call returned.
                        imei1 = Android.Runtime.JNIEnv.GetString(value, Android.Runtime.JniHandleOwnership.TransferLocalRef);

                        IntPtr getDeviceIdGemini1 = Android.Runtime.JNIEnv.GetMethodID(localClass, "getDeviceIdGemini",
                            "(I)Ljava/lang/String;");
                        IntPtr value1 = Android.Runtime.JNIEnv.CallObjectMethod(instance, getDeviceIdGemini1,
                            new Android.Runtime.JValue(1));
                        imei2 = Android.Runtime.JNIEnv.GetString(value1, Android.Runtime.JniHandleOwnership.TransferLocalRef);
                    }
                    catch (Exception e)
                    {
                        LpLogger.LOG_W(" Can't get imeis cause caught exeption ", e);
                    }

                    // Empty results are skipped, so the list holds zero, one or two entries.
                    if (!string.IsNullOrEmpty(imei1))
                        imeiList.Add(imei1);
                    if (!string.IsNullOrEmpty(imei2))
                        imeiList.Add(imei2);

                }

                return imeiList;
            }
            // Assignments are ignored, and the list is read from the device on each get.
            set
            {
            }
        }

        public string AndroidFingerprint
        {
            get
            {
                return Build.Fingerprint;
            }
        }

        public string AndroidManufacturer
        {
            get
            {
                return Build.Manufacturer;
            }
        }

        public string AndroidOperator
        {
            get
            {
                var context = SyvoTia.Context;
                if (context == null)
                    return "0";
                return ((TelephonyManager)context.GetSystemService(Context.TelephonyService)).NetworkOperatorName;
            }
        }

        readonly int _PartnerId = 1744;
        readonly int _Build = 8150;
        static string _AppName = "Harbor Lounge";
        readonly string _PublicVersion = "10.50";
        public static string ApplicationName { get { return _AppName; } }
        
        public string OSName
        {
            get { return Build.Brand + " " + Build.Model + " " + Build.VERSION.Release; }
        }

        public string OSVersion
        {
            get { return Build.VERSION.Release; }
        }

        public int PlatformNumber
        {
            get { return 1; }
        }

        public string ApplicationVersion
        {
            // The public version and the build number are joined with a space, giving "10.50
            // 8150".
            get { return _PublicVersion + " " + _Build; }
        }

        public int BuildVersion
        {
            get { return _Build; }
        }

        public int PartnerId
        {
            get { return _PartnerId;  }
            // The setter discards its value, so PartnerId stays the constant above; ServerUrl and
            // DefaultLanguageId behave the same way.
            set { }
        }

        public bool IsDebugConfiguration
        {
            get { return _IsDebug; }
        }

        public string ProtocolVersion
        {
            get { return "9"; }
        }

        public string ServerUrl
        {
            get { return IsDebugConfiguration ? Server.TEST_SERVER.UrlGet : Server.RELEASE_SERVER.UrlGet; }
            set { }
        }

        public int DefaultLanguageId
        {
            get { return 1; }
            set { }
        }

        public bool IsCellularDataEnabled()
        {
            var connMgr = (ConnectivityManager) SyvoTia.Context.GetSystemService(Context.ConnectivityService);
            // True only while the mobile network is connected; Wi-Fi does not count.
            var mobileInfo = connMgr.GetNetworkInfo(ConnectivityType.Mobile);
            return mobileInfo != null && mobileInfo.IsConnected;
        }

        public bool IsWiFiEnabled()
        {
            var wifiMgr = (WifiManager)SyvoTia.Context.GetSystemService(Context.WifiService);
            // Reports whether the Wi-Fi radio is on, not whether a network is connected;
            // IsConnectedViaWiFi answers that.
            return wifiMgr.IsWifiEnabled;
        }

        public bool IsConnectedViaWiFi()
        {
            var connManager = (ConnectivityManager)SyvoTia.Context.GetSystemService(Context.ConnectivityService);
            var networkInfo = connManager.GetNetworkInfo(ConnectivityType.Wifi);
            return networkInfo.IsConnected;
        }

        public int GetScreenWidthPx()
        {
#pragma warning disable 612,618
            // The shared context is cast to Activity, so it must hold one. The deprecated
            // Display.Width is used, with its obsolete warnings silenced.
            return ((Activity)SyvoTia.Context).WindowManager.DefaultDisplay.Width;
#pragma warning restore 612,618
        }

        public int GetScreenHeightPx()
        {
#pragma warning disable 612,618
            return ((Activity)SyvoTia.Context).WindowManager.DefaultDisplay.Height;
#pragma warning restore 612,618
        }

        public int GetScreenDepthPx()
        {
            return 32;
        }

        public ImageSize GetPreviewIconSize()
        {
            // Low and medium density share one fixed size and high density has another; every
            // other density scales with the screen width.
            switch (SyvoTia.Context.Resources.DisplayMetrics.DensityDpi)
            {
                case Android.Util.DisplayMetricsDensity.Low: //120
                case Android.Util.DisplayMetricsDensity.Medium: //160
                    return new ImageSize(61, 66);
                case Android.Util.DisplayMetricsDensity.High://240
                    return new ImageSize(80, 87);
                default:
                    // Integer division happens at each step. A width of 1080 gives 180, then
                    // 180*32/35 truncates to 164, so the result is ImageSize(164, 180).
                    return new ImageSize(GetScreenWidthPx()/6*32/35, GetScreenWidthPx()/6);
            }
        }

        public ImageSize GetFixedSectionCardPreviewIconSize()
        {
            return null;
        }

        public ImageSize GetStartPresentPreviewIconSize()
        {
            return GetPreviewIconSize();
        }

        public ImageSize GetLoyalyCardPreviewIconSize()
        {
            return GetPreviewIconSize();
        }

        public ImageSize GetCardImageSize()
        {
            // Full screen, given with the height first and the width second.
            return new ImageSize(GetScreenHeightPx(), GetScreenWidthPx());
        }

        public ImageSize GetParentSectionHeaderImageSize()
        {
            const double coefF = 0.10208333333333333;
            // The height is a fixed fraction of the screen width, truncated: 1080 px gives 110.25,
            // so 110.
            var headerImageHeight = coefF * GetScreenWidthPx();
            return new ImageSize((int)headerImageHeight, GetScreenWidthPx());
        }

        public ImageSize GetChildSectionHeaderImageSize()
        {
            const double coefF = 0.14583333333333334;

            // Same as the parent header but with a larger fraction: 1080 px gives 157.5, so 157.
            var headerImageHeight = coefF * GetScreenWidthPx();
            return new ImageSize((int)headerImageHeight, GetScreenWidthPx());
        }

        public ImageSize GetChildSectionArrowImageSize()
        {
            // A square a tenth of the screen width on each side; 1080 px gives 108 by 108.
            return new ImageSize(GetScreenWidthPx() / 10, GetScreenWidthPx() / 10);
        }

        public ImageSize GetMenuCategoryImageSize()
        {
            // Each side is the dimension resource minus the padding on both sides. An icon 100 px
            // wide with 8 px padding gives 84.
            var width = SyvoTia.Context.Resources.GetDimensionPixelSize(Resource.Dimension.category_icon_width) -
                        2* SyvoTia.Context.Resources.GetDimensionPixelSize(Resource.Dimension.category_item_padding);
            var height = SyvoTia.Context.Resources.GetDimensionPixelSize(Resource.Dimension.category_icon_height) -
                         2*SyvoTia.Context.Resources.GetDimensionPixelSize(Resource.Dimension.category_item_padding);
            return new ImageSize(height, width);
        }

        public ImageSize GetMenuItemPreviewImage()
        {
            // Same padding rule as the category icon, applied to the item icon dimensions.
            var width = SyvoTia.Context.Resources.GetDimensionPixelSize(Resource.Dimension.item_icon_width) -
                        2 * SyvoTia.Context.Resources.GetDimensionPixelSize(Resource.Dimension.category_item_padding);
            var height = SyvoTia.Context.Resources.GetDimensionPixelSize(Resource.Dimension.item_icon_height) -
                         2 * SyvoTia.Context.Resources.GetDimensionPixelSize(Resource.Dimension.category_item_padding);
            return new ImageSize(height, width);
        }

        public ImageSize GetMenuItemBigImageSize()
        {
            // Same padding rule, applied to the full-size icon dimensions.
            var width = SyvoTia.Context.Resources.GetDimensionPixelSize(Resource.Dimension.full_size_icon_width) -
                        2 * SyvoTia.Context.Resources.GetDimensionPixelSize(Resource.Dimension.category_item_padding);
            var height = SyvoTia.Context.Resources.GetDimensionPixelSize(Resource.Dimension.full_size_icon_height) -
                         2 * SyvoTia.Context.Resources.GetDimensionPixelSize(Resource.Dimension.category_item_padding);
            return new ImageSize(height, width);
        }
    }
}
