using System;

namespace Cassandra.Framework.Cryptography.Exceptions
{
	/// <summary>
	/// What made a cryptographic operation fail.
	/// </summary>
	public enum CryptoExceptionIndex
	{
		ProviderError = 1,
		InvalidSignature = 2
	}

	/// <summary>
	/// Raised when signing or verifying fails; names the cause and the method.
	/// </summary>
	public class CryptoException : Exception
	{
		public CryptoException(CryptoExceptionIndex index, string methodName, Exception inner)
			: base(inner.Message, inner)
		{
			Index = index;
			MethodName = methodName;
		}

		public CryptoExceptionIndex Index { get; }

		public string MethodName { get; }
	}
}
