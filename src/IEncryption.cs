// Encryption of a text with a password, as the secure player prefs use it (DESEncryption).
namespace com.ootii.Security
{
	public interface IEncryption
	{
		string Encrypt(string plainText, string password);
		bool TryDecrypt(string cipherText, string password, out string plainText);
	}
}
