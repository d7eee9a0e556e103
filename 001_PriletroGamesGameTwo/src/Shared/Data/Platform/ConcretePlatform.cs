/*
 * The platform of the build: Android reports the Google store, iOS the Apple store, every other
 * build (the editor included) reports Unity. Device details come from Unity's SystemInfo and the
 * system language. This build sells nothing, so the store calls find and buy no products.
 */
using System.Globalization;
using Tordedex.Oase.Unity.Extensions;
using UnityEngine;

namespace Priletro.Games.GameTwo.Shared.Data.Platform
{
    public class ConcretePlatform : IPlatform
    {
        public string DeviceModel
        {
            get { return SystemInfo.deviceModel; }
        }

        public string DeviceLocale
        {
            get { return RegionInfo.CurrentRegion.TwoLetterISORegionName; }
        }

        public string DeviceIdentifier
        {
            get { return SystemInfo.deviceUniqueIdentifier; }
        }

        public string DeviceLanguage
        {
            get { return ApplicationExtensions.GetSystemLanguageCultureInfo().TwoLetterISOLanguageName; }
        }

        public string Platform
        {
#if UNITY_ANDROID
            get { return DevicePlatform.Google; }
#elif UNITY_IOS
            get { return DevicePlatform.Apple; }
#else
            get { return DevicePlatform.Unity; }
#endif
        }

        public string PlatformOs
        {
#if UNITY_ANDROID
            get { return "android"; }
#elif UNITY_IOS
            get { return "ios"; }
#else
            get { return DevicePlatform.Unity; }
#endif
        }

        public string PlatformOsVersion
        {
            get { return SystemInfo.operatingSystem; }
        }

        public string[] GetSkuDetails(string[] skuIds)
        {
            return new string[0];
        }

        public bool Purchase(string skuId)
        {
            return false;
        }

        public bool Consume(string skuId)
        {
            return false;
        }

        public bool Initialize()
        {
            return true;
        }
    }
}
