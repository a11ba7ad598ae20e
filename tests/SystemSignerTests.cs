/*
 * Checks that SystemSigner verifies its own signature of a stream, rejects a changed stream, and
 * reports bad signatures as CryptoException with a cause and method name. Each case builds a
 * 1024-bit signer and switches provider when one is given.
 */
using System;
using System.IO;
using System.Text;
using Cassandra.Framework.Cryptography.Core;
using Cassandra.Framework.Cryptography.Exceptions;
using Xunit;

namespace Cassandra.Framework.Tests
{
	/// <summary>
	/// Signs and verifies streams the way the example does.
	/// </summary>
	public class SystemSignerTests
	{
		private static MemoryStream Text(string text)
		{
			return new MemoryStream(Encoding.UTF8.GetBytes(text));
		}

		/// <summary>
		/// Null keeps the default RSA provider; a 1024-bit RSA signature is 128 bytes, a DSS one
		/// 40.
		/// </summary>
		[Theory]
		[InlineData(null, 128)]
		[InlineData(CspType.MicrosoftEnhancedCryptoProvider, 128)]
		[InlineData(CspType.MicrosoftBaseDssProvider, 40)]
		public void SignedStreamVerifiesAndChangedOneDoesNot(CspType? cspType, int signatureLength)
		{
			using (var signer = SystemSigner.Create(AsymKeysLength.Long))
			{
				if (cspType != null)
				{
					signer.CspValues = CspValues.FromCspType(cspType.Value);
				}
				var stream = Text("first line\nsecond line\n");
				// The example signs a stream that its previous run has read to the end.
				stream.Position = stream.Length;
				// SignStream rewinds to position 0, so the whole text is signed even though the
				// stream sits at its end.
				string signature = signer.SignStream(stream);
				Assert.Equal(signatureLength, Convert.FromBase64String(signature).Length);
				Assert.True(signer.VerifyStream(stream, signature));
				Assert.False(signer.VerifyStream(Text("first line\nsecond line!\n"), signature));
			}
		}

		/// <summary>
		/// "not base64!" fails decoding, giving InvalidSignature; "AAAA" decodes but is no usable
		/// DSS signature, so the provider fails.
		/// </summary>
		[Theory]
		[InlineData(CspType.MicrosoftEnhancedCryptoProvider, "not base64!", CryptoExceptionIndex.InvalidSignature)]
		[InlineData(CspType.MicrosoftBaseDssProvider, "AAAA", CryptoExceptionIndex.ProviderError)]
		public void BadSignatureRaisesCryptoException(CspType cspType, string signature, CryptoExceptionIndex index)
		{
			using (var signer = SystemSigner.Create(AsymKeysLength.Long))
			{
				signer.CspValues = CspValues.FromCspType(cspType);
				var ex = Assert.Throws<CryptoException>(() => signer.VerifyStream(Text("text"), signature));
				Assert.Equal(index, ex.Index);
				Assert.Equal("VerifyStream", ex.MethodName);
			}
		}
	}
}
