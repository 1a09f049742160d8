using System;
using System.Security.Cryptography;
using System.Text;

namespace TelleVia.Data {
	/// <summary>
	/// The save files' format: nonce (12 bytes), tag (16 bytes), then the UTF-8 text encrypted
	/// with AES-GCM under a key that is the SHA-256 of a fixed passphrase.
	/// </summary>
	public static class GameCryptography {
		private const string PASSPHRASE = "game-save-files-key-1";
		private const int NONCE_SIZE = 12;
		private const int TAG_SIZE = 16;
		private static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes(PASSPHRASE));

		/// <summary>
		/// Set when a file could not be read with the key; GameData then writes it again.
		/// </summary>
		public static bool mustSaveAgain = false;

		public static byte[] Encrypt(string data) {
			byte[] clear = Encoding.UTF8.GetBytes(data);
			byte[] result = new byte[NONCE_SIZE + TAG_SIZE + clear.Length];
			RandomNumberGenerator.Fill(result.AsSpan(0, NONCE_SIZE));
			using(AesGcm aes = new AesGcm(key, TAG_SIZE)) {
				aes.Encrypt(result.AsSpan(0, NONCE_SIZE), clear, result.AsSpan(NONCE_SIZE + TAG_SIZE), result.AsSpan(NONCE_SIZE, TAG_SIZE));
			}
			return result;
		}

		/// <summary>
		/// The clear text; throws CouldNotDecryptException when the bytes were not written by
		/// Encrypt with this key (or were changed since).
		/// </summary>
		public static string Decrypt(byte[] data, string fileName) {
			if(data.Length < NONCE_SIZE + TAG_SIZE) {
				throw new CouldNotDecryptException(fileName);
			}
			byte[] clear = new byte[data.Length - NONCE_SIZE - TAG_SIZE];
			try {
				using(AesGcm aes = new AesGcm(key, TAG_SIZE)) {
					aes.Decrypt(data.AsSpan(0, NONCE_SIZE), data.AsSpan(NONCE_SIZE + TAG_SIZE), data.AsSpan(NONCE_SIZE, TAG_SIZE), clear);
				}
			}
			catch(CryptographicException) {
				throw new CouldNotDecryptException(fileName);
			}
			return Encoding.UTF8.GetString(clear);
		}

		public class CouldNotDecryptException : Exception {
			public CouldNotDecryptException(string fileName) : base("Could not decrypt the file " + fileName) {
			}
		}
	}
}
