/*
 * Lets the user pick a file, opens it for reading and signs its contents with one SystemSigner
 * created with long asymmetric keys. The signer and the stream sit in static fields so
 * CreateSignature can reuse them, while Main changes the signer's CspValues between calls. This
 * gives one signature under the default values and one for each of six CSP types. Each round
 * prints the provider name, the signature and the result of verifying it, then waits for a key.
 * Library crypto errors and other errors are reported in different colors, and the finally block
 * releases the signer and stream before the closing prompt.
 */
using System;
using Cassandra.Framework.Cryptography.Core;
using Cassandra.Framework.Cryptography.Exceptions;
using System.Windows.Forms;
using System.IO;

namespace Cassandra.Framework.Examples
{
	class Program
	{
		// Shared class instance
		private static SystemSigner _systemSigner = null;
		// Target stream
		private static FileStream _stream = null;

		/// <summary>
		/// WinForms dialogs such as OpenFileDialog need a single-threaded apartment thread, which
		/// this attribute gives the main thread.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			// Write example intro
			WriteIntro();

			try
			{
				// Get the stream to sign
				string fname = GetFileToSign();
				if (string.IsNullOrEmpty(fname))
				{
					// A cancelled dialog yields an empty name; returning here still runs the
					// finally block, which skips both null fields and shows only the outro.
					return;
				}
				_stream = new FileStream(fname, FileMode.Open, FileAccess.Read);

				#region SystemSigner example

				// Create a brand new dynamic class instance
				_systemSigner = SystemSigner.Create(AsymKeysLength.Long);

				// Create a signature with default CSP values
				CreateSignature();

				// Create a signature with MicrosoftYCryptoProvider CSP type
				_systemSigner.CspValues = CspValues.FromCspType(CspType.MicrosoftYCryptoProvider);
				CreateSignature();

				// Create a signature with MicrosoftHighStrengthCryptoProvider CSP type
				_systemSigner.CspValues = CspValues.FromCspType(CspType.MicrosoftHighStrengthCryptoProvider);
				CreateSignature();

				// Create a signature with MicrosoftEnhancedCryptoProvider CSP type
				_systemSigner.CspValues = CspValues.FromCspType(CspType.MicrosoftEnhancedCryptoProvider);
				CreateSignature();

				// Create a signature with MicrosoftBaseDhCryptoProvider CSP type
				_systemSigner.CspValues = CspValues.FromCspType(CspType.MicrosoftBaseDhCryptoProvider);
				CreateSignature();

				// Create a signature with MicrosoftDefaultDssProvider CSP type
				_systemSigner.CspValues = CspValues.FromCspType(CspType.MicrosoftDefaultDssProvider);
				CreateSignature();

				// Create a signature with MicrosoftBaseDssProvider CSP type
				_systemSigner.CspValues = CspValues.FromCspType(CspType.MicrosoftBaseDssProvider);
				CreateSignature();

				#endregion
			}
			catch (CryptoException ex)
			{
				// CryptoException is caught first because C# rejects a catch clause that an
				// earlier, broader catch would already handle.
				WriteCryptoException(ex);
			}
			catch (Exception ex)
			{
				WriteException(ex);
			}
			finally
			{
				if (_systemSigner != null) _systemSigner.Dispose();
				if (_stream != null) _stream.Close();
				WriteOutro();
			}
		}

		#region Signature functions

		private static void CreateSignature()
		{
			// Sign the stream
			string signature = _systemSigner.SignStream(_stream);

			// Write out the signature
			Console.Write("\n\n\nCSP Provider: ");
			Console.WriteLine(_systemSigner.CspValues.ProviderName);
			Console.Write("\nSignature Computed: ");
			Console.WriteLine(signature);
			Console.Write("\nSignature Verification: ");
			// Verification uses the same open stream and the signature just printed, so each round
			// checks its own signature.
			Console.WriteLine(_systemSigner.VerifyStream(_stream, signature).ToString());
			// Only the prompt is shown in white; yellow is restored afterwards as the example's
			// usual text color.
			Console.ForegroundColor = ConsoleColor.White;
			Console.Write("\nPress a key to continue ...");
			Console.ReadKey();
			Console.ForegroundColor = ConsoleColor.Yellow;
		}

		#endregion

		#region Helpers

		static string GetFileToSign()
		{
			var fdlg = new OpenFileDialog();
			// Only Cancel maps to an empty string; any other dialog result returns the chosen
			// path.
			if (fdlg.ShowDialog() == DialogResult.Cancel)
			{
				return string.Empty;
			}

			return fdlg.FileName;
		}

		static void WriteCryptoException(CryptoException exception)
		{
			// Write out the Exception details
			Console.ForegroundColor = ConsoleColor.Red;
			Console.WriteLine("\n\nException detected ... !\n\n");
			Console.Write("Exception Message: ");
			Console.WriteLine(exception.Message);
			Console.Write("\nException Index: ");
			// The cast prints Index as a number rather than its name.
			Console.WriteLine((int)exception.Index);
			Console.Write("\nException Type: ");
			Console.WriteLine(exception.GetType().ToString());
			Console.Write("\nException Method: ");
			Console.WriteLine(exception.MethodName);
			Console.ForegroundColor = ConsoleColor.Yellow;
		}

		static void WriteException(Exception exception)
		{
			Console.ForegroundColor = ConsoleColor.Magenta;
			Console.WriteLine("\n\nException detected ... !\n\n");
			Console.Write("Exception Message: ");
			Console.WriteLine(exception.Message);
			Console.ForegroundColor = ConsoleColor.Yellow;
		}

		static void WriteIntro()
		{
			Console.ForegroundColor = ConsoleColor.Yellow;
			Console.WriteLine("*--------------------------------------------------------*");
			Console.WriteLine("* Bonnie.NET - SystemSigner example for stream           *");
			Console.WriteLine("*--------------------------------------------------------*");
		}

		static void WriteOutro()
		{
			Console.Write("\n\n\n\nPress a key to end ...");
			Console.ReadKey();
			Console.ResetColor();
		}

		#endregion
	}
}
