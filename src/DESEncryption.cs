using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using com.ootii.Security;

/// <summary>
/// A class that can be used to encrypt and decrypt a piece of data using a key
/// and the Data Encryption Standard (DES) algorithm.
/// </summary>
public class DESEncryption : IEncryption {
    //
    // Number of iterations used to derive the key from the password.
    //
    private const int Iterations = 1000;

    /// <summary>
    /// Encrypts a plain text using a password.
    /// </summary>
    /// <param name="plainText">
    /// The text to encrypt.
    /// </param>
    /// <param name="password">
    /// The secret password.
    /// </param>
    /// <returns>
    /// The encrypted text.
    /// </returns>
    public string Encrypt(string plainText, string password) {
        if (plainText == null) {
            throw new ArgumentNullException("plainText");
        }

        if (string.IsNullOrEmpty(password)) {
            throw new ArgumentNullException("password");
        }

        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        des.GenerateIV(); // random init vector for PBKDF2 algorithm
        Rfc2898DeriveBytes keyGen = new Rfc2898DeriveBytes(password, des.IV, Iterations);
        byte[] key = keyGen.GetBytes(8);

        using (var output = new MemoryStream()) {
            using (var encryptor = new CryptoStream(output, des.CreateEncryptor(key, des.IV), CryptoStreamMode.Write)) {
                output.Write(des.IV, 0, des.IV.Length); // write initial vector to the stream
                byte[] textBytes = Encoding.UTF8.GetBytes(plainText);
                encryptor.Write(textBytes, 0, textBytes.Length);
                encryptor.FlushFinalBlock();
                return Convert.ToBase64String(output.ToArray());
            }
        }
    }

    /// <summary>
    /// Decrypts a cipher text using a password.
    /// </summary>
    /// <param name="cipherText">
    /// The text to decrypt.
    /// </param>
    /// <param name="password">
    /// The secret password.
    /// </param>
    /// <param name="plainText">
    /// The decrypted text.
    /// </param>
    /// <returns>
    /// Whether or not the decryption was successful.
    /// </returns>
    public bool TryDecrypt(string cipherText, string password, out string plainText) {
        if (string.IsNullOrEmpty(cipherText) || string.IsNullOrEmpty(password)) {
            plainText = string.Empty;
            return false;
        }

        try {
            var input = Convert.FromBase64String(cipherText);
            using (var ms = new MemoryStream(input)) {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                var initVector = new byte[8];
                ms.Read(initVector, 0, initVector.Length); // read init vector from encrypted stream
                Rfc2898DeriveBytes keyGen = new Rfc2898DeriveBytes(password, initVector, Iterations);
                byte[] key = keyGen.GetBytes(8);
                using (var cryptoStream = new CryptoStream(ms, des.CreateDecryptor(key, initVector), CryptoStreamMode.Read)) {
                    using (var inputReader = new StreamReader(cryptoStream)) {
                        plainText = inputReader.ReadToEnd();
                        return true;
                    }
                }
            }
        }
        catch (Exception ex) {
            Console.WriteLine(ex);
            plainText = string.Empty;
            return false;
        }
    }
}
