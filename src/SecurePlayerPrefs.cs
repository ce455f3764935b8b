/*
 * Encrypts each saved value with AES in CBC mode, under a 256-bit key that is the SHA-256 hash of
 * the password. The fresh random IV is stored ahead of the ciphertext in one Base64 string.
 * GetString splits the first 16 bytes back off as the IV. A missing key returns the default as
 * plain text, which GetInt then parses.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;

// Saved preferences whose values are stored AES-encrypted under a key made from the password.
public static class SecurePlayerPrefs
{
	public static void SetString(string key, string value, string password)
	{
		using (Aes aes = Create(password))
		{
			byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
			UnityEngine.PlayerPrefs.SetString(key, System.Convert.ToBase64String(aes.IV.Concat(data).ToArray()));
		}
	}

	public static string GetString(string key, string defaultValue, string password)
	{
		if (!UnityEngine.PlayerPrefs.HasKey(key)) return defaultValue;
		byte[] saved = System.Convert.FromBase64String(UnityEngine.PlayerPrefs.GetString(key));
		using (Aes aes = Create(password))
			return Encoding.UTF8.GetString(aes.DecryptCbc(saved.Skip(16).ToArray(), saved.Take(16).ToArray()));
	}

	public static int GetInt(string key, string defaultValue, string password) => int.Parse(GetString(key, defaultValue, password));

	static Aes Create(string password)
	{
		Aes aes = Aes.Create();
		aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(password));
		return aes;
	}
}
