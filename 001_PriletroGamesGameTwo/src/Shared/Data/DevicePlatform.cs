/*
 * Wraps a ConcretePlatform behind IPlatform and forwards device details and in-app purchase calls
 * to it unchanged. GetInstance shares one lazily created instance. Only DeviceIdentifier and
 * ToString add logic of their own.
 */
using System;
using Priletro.Games.GameTwo.Shared.Data.Platform;

namespace Priletro.Games.GameTwo.Shared.Data
{
	/// <summary>
	/// Represents a platform bridge into one of the specific platform bridge classes.
	/// </summary>
	public class DevicePlatform : IPlatform
	{
		#region Publics
		
		public const string Google = "google";
		public const string Apple = "apple";
		public const string Microsoft = "microsoft";
		public const string Unity = "unity";
		
		#endregion
		
		#region Privates

		/// <summary>
		/// Created on the first GetInstance call and reused after that; the public constructor
		/// still lets callers build separate instances.
		/// </summary>
		private static IPlatform _instance;
		
		private readonly IPlatform _platform;
		
		#endregion
		
		public DevicePlatform()
		{
			_platform = new ConcretePlatform();
		}

		public static IPlatform GetInstance()
		{
			return _instance ?? (_instance = new DevicePlatform());
		}
		
		public string DeviceModel
		{
			get { return _platform.DeviceModel; }
		}

		public string DeviceLocale
		{
			get { return _platform.DeviceLocale; }
		}

		public string DeviceIdentifier
		{
			get
			{
				// The identifier is lowercased first, and hyphens are stripped only when it has 36
				// or more characters. For example, a 36-character id with four hyphens comes back
				// as 32 characters, while a 20-character id keeps its hyphens. A null identifier
				// from the platform throws here.
				var identifier = _platform.DeviceIdentifier.ToLower();
				return identifier.Length >= 36 ? identifier.Replace("-", String.Empty) : identifier;
			}
		}

		public string DeviceLanguage
		{
			get { return _platform.DeviceLanguage; }
		}

		public string Platform
		{
			get { return _platform.Platform; }
		}

		public string PlatformOs
		{
			get { return _platform.PlatformOs; }
		}

		public string PlatformOsVersion
		{
			get { return _platform.PlatformOsVersion; }
		}

		public string[] GetSkuDetails(string[] skuIds)
		{
			return _platform.GetSkuDetails(skuIds);
		}

		public bool Purchase(string skuId)
		{
			return _platform.Purchase(skuId);
		}

		public bool Consume(string skuId)
		{
			return _platform.Consume(skuId);
		}

		public bool Initialize()
		{			
			return _platform.Initialize();
		}

		public override string ToString()
		{
			// The format indexes are out of order, so DeviceLanguage is argument {5} and Platform
			// is {6}, and the printed order differs from the argument list.
			return String.Format("[ DevicePlatform DeviceModel: {0}, DeviceLocale: {1}, DeviceLanguage: {5}, DeviceIdentifier: {2}, Platform: {6}, PlatformOs: {3}, PlatformOsVersion: {4} ]", DeviceModel, DeviceLocale, DeviceIdentifier, PlatformOs, PlatformOsVersion, DeviceLanguage, Platform);
		}
	}
}
