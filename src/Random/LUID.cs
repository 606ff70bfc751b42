using System;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// A class for generating "actually" unique IDs for things like Urls.
/// </summary>
namespace BRIREVAN.Random {
	/// <summary>
	/// LUID.
	/// </summary>
	public class LUID {
		/// <summary>
		/// The default length.
		/// </summary>
		public const int DefaultLength = 8;
		
		/// The random generator to used
		static readonly RNGCryptoServiceProvider RandomGenerator = new RNGCryptoServiceProvider();

		/// The valid characters the generator can use
		/// These are stripped of chars that might be confused.
		static readonly char[] ValidCharacters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789".ToCharArray();

		/// <summary>
		/// counter is static, so each character also depends on every earlier call.
		/// </summary>
		static int counter = 0;

		/// <summary>
		/// Generate a LUID of the DefaultLength.
		/// </summary>
		/// <returns>The generate.</returns>
		/// <param name="length">Length.</param>
		public static string Generate(int length = DefaultLength) {
			// length sets the output length; DefaultLength only sizes the builder at first.
			// GetNonZeroBytes yields bytes from 1 to 255.
			byte[] data = new byte[length];
			RandomGenerator.GetNonZeroBytes(data);
			StringBuilder result = new StringBuilder(DefaultLength);
			foreach (byte b in data) {
				// e.g. counter 0 and byte 5 give index 5, which is "F".
				counter = (counter + b) % ValidCharacters.Length;
				result.Append(ValidCharacters[counter]);
			}
			return result.ToString();
		}
	}
}
