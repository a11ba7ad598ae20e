using System;
using System.IO;
using System.Security.Cryptography;
using Cassandra.Framework.Cryptography.Exceptions;

namespace Cassandra.Framework.Cryptography.Core
{
	/// <summary>
	/// Signs streams and verifies their signatures with a key of the provider in force: RSA for the
	/// RSA providers, DSA for the DSS ones. Each CspValues set makes a new key.
	/// </summary>
	public class SystemSigner : IDisposable
	{
		private static readonly HashAlgorithmName Hash = HashAlgorithmName.SHA1;
		private readonly int _keySize;
		private CspValues _cspValues;
		private AsymmetricAlgorithm _key;

		private SystemSigner(AsymKeysLength keysLength)
		{
			_keySize = (int)keysLength;
			CspValues = CspValues.Default;
		}

		public static SystemSigner Create(AsymKeysLength keysLength)
		{
			return new SystemSigner(keysLength);
		}

		public CspValues CspValues
		{
			get { return _cspValues; }
			set
			{
				var parameters = new CspParameters(value.ProviderType, value.ProviderName);
				AsymmetricAlgorithm key;
				if (value.IsDss)
				{
					key = new DSACryptoServiceProvider(_keySize, parameters) { PersistKeyInCsp = false };
				}
				else
				{
					key = new RSACryptoServiceProvider(_keySize, parameters) { PersistKeyInCsp = false };
				}
				Dispose();
				_key = key;
				_cspValues = value;
			}
		}

		/// <summary>
		/// Signs the whole stream, from its start, and returns the signature in Base64.
		/// </summary>
		public string SignStream(Stream stream)
		{
			try
			{
				stream.Position = 0;
				var dsa = _key as DSA;
				byte[] signature = dsa != null ? dsa.SignData(stream, Hash)
					: ((RSA)_key).SignData(stream, Hash, RSASignaturePadding.Pkcs1);
				return Convert.ToBase64String(signature);
			}
			catch (CryptographicException ex)
			{
				throw new CryptoException(CryptoExceptionIndex.ProviderError, nameof(SignStream), ex);
			}
		}

		/// <summary>
		/// Tells whether the Base64 signature is the current key's signature of the whole stream.
		/// </summary>
		public bool VerifyStream(Stream stream, string signature)
		{
			try
			{
				byte[] bytes = Convert.FromBase64String(signature);
				stream.Position = 0;
				var dsa = _key as DSA;
				return dsa != null ? dsa.VerifyData(stream, bytes, Hash)
					: ((RSA)_key).VerifyData(stream, bytes, Hash, RSASignaturePadding.Pkcs1);
			}
			catch (Exception ex) when (ex is CryptographicException || ex is FormatException)
			{
				var index = ex is FormatException ? CryptoExceptionIndex.InvalidSignature : CryptoExceptionIndex.ProviderError;
				throw new CryptoException(index, nameof(VerifyStream), ex);
			}
		}

		public void Dispose()
		{
			_key?.Dispose();
		}
	}
}
