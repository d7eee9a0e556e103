namespace Priletro.Games.GameTwo.Shared.Data
{
    /// <summary>
    /// The device the game runs on and its store.
    /// </summary>
    public interface IPlatform
    {
        string DeviceModel { get; }
        string DeviceLocale { get; }
        string DeviceIdentifier { get; }
        string DeviceLanguage { get; }

        /// <summary>
        /// One of the DevicePlatform constants, e.g. "google" or "apple".
        /// </summary>
        string Platform { get; }
        string PlatformOs { get; }
        string PlatformOsVersion { get; }

        string[] GetSkuDetails(string[] skuIds);
        bool Purchase(string skuId);
        bool Consume(string skuId);
        bool Initialize();
    }
}
