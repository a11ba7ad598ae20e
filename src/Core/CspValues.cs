namespace Cassandra.Framework.Cryptography.Core
{
	/// <summary>
	/// Key lengths in bits that both the RSA and the DSS providers take.
	/// </summary>
	public enum AsymKeysLength
	{
		Long = 1024
	}

	/// <summary>
	/// Windows cryptographic service providers, in the order of the names in CspValues.
	/// </summary>
	public enum CspType
	{
		MicrosoftYCryptoProvider,
		MicrosoftHighStrengthCryptoProvider,
		MicrosoftEnhancedCryptoProvider,
		MicrosoftBaseDhCryptoProvider,
		MicrosoftDefaultDssProvider,
		MicrosoftBaseDssProvider
	}

	/// <summary>
	/// A cryptographic service provider's name and provider type.
	/// </summary>
	public class CspValues
	{
		private const int RsaFull = 1, Dss = 3, RsaAes = 24, DssDh = 13;

		private static readonly string[] Names =
		{
			"Microsoft Enhanced RSA and AES Cryptographic Provider",
			"Microsoft Strong Cryptographic Provider",
			"Microsoft Enhanced Cryptographic Provider v1.0",
			"Microsoft Base DSS and Diffie-Hellman Cryptographic Provider",
			"Microsoft Enhanced DSS and Diffie-Hellman Cryptographic Provider",
			"Microsoft Base DSS Cryptographic Provider"
		};

		private static readonly int[] Types = { RsaAes, RsaFull, RsaFull, DssDh, DssDh, Dss };

		/// <summary>
		/// The values a new signer starts with.
		/// </summary>
		internal static readonly CspValues Default = new CspValues("Microsoft Base Cryptographic Provider v1.0", RsaFull);

		private CspValues(string providerName, int providerType)
		{
			ProviderName = providerName;
			ProviderType = providerType;
		}

		public string ProviderName { get; }

		internal int ProviderType { get; }

		internal bool IsDss => ProviderType == Dss || ProviderType == DssDh;

		public static CspValues FromCspType(CspType cspType)
		{
			return new CspValues(Names[(int)cspType], Types[(int)cspType]);
		}
	}
}
