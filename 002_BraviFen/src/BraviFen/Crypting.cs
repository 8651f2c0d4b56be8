/*
 * Turns strings into Base64 ciphertext and back with Rijndael, using a key and IV that
 * PasswordDeriveBytes derives from a passphrase built in code and a fixed salt. Crypt and Decrypt
 * rebuild the same passphrase on every call, so text written by one can be read back by the other.
 * The string overloads take 32 key bytes and then 16 IV bytes from one PasswordDeriveBytes
 * instance and pass them to the byte-array overloads, which push the data through a CryptoStream
 * into a MemoryStream. A failed decryption yields an empty string rather than an exception.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BraviFen
{
  //***************************************************************************
  /// <summary>
  /// Crypting class
  /// </summary>
  internal class Crypting
  {
    private static readonly byte[] Salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");

    internal Crypting()
    { }
     
    //*********************************************************
    /// <summary>
    /// Build the passphrase
    /// </summary>
    private static string Text()
    {
        // The result depends only on these constants and the loop, so every call returns the same
        // 64 characters; changing any of them leaves earlier ciphertext undecryptable, and Decrypt
        // then returns an empty string.
        Char[] Zut = new Char[64];
        int n = 37;
        int m = 101;
        for (int i = 0; i < 64; i++)
        {
            Zut[i] = (Char)(32 + (n * n + n + m + 17) % 32);
            n += 2 * m % 331;
            m += 2 * n % 133;
        }
        return new String(Zut);
    }

    internal static string Crypt(string s)
    {
      return Encrypt(s, Text());
    }

    internal static string Decrypt(string s)
    {
      // Empty input is returned unchanged without Base64 parsing or decryption, which matches the
      // empty default that LoginControl reads from the registry.
      if (s.Length == 0)
        return s;
      return Decrypt(s, Text());
    }

    #region Rijndael (AES)

    private static byte[] Encrypt(byte[] clearData, byte[] Key, byte[] IV)
    {
      MemoryStream ms = new MemoryStream();
      if (ms == null) return null;
      Rijndael alg = Rijndael.Create();
      alg.Key = Key;
      alg.IV = IV;
      CryptoStream cs = new CryptoStream(ms,
        alg.CreateEncryptor(), CryptoStreamMode.Write);
      cs.Write(clearData, 0, clearData.Length);
      // Closing the CryptoStream flushes the final padded block into the MemoryStream, so ToArray
      // must come after Close or the last block is lost.
      cs.Close();
      byte[] encryptedData = ms.ToArray();
      return encryptedData;
    }

    private static byte[] Decrypt(byte[] cipherData, byte[] Key, byte[] IV)
    {
      MemoryStream ms = new MemoryStream();
      Rijndael alg = Rijndael.Create();
      alg.Key = Key;
      alg.IV = IV;
      CryptoStream cs = new CryptoStream(ms,
        alg.CreateDecryptor(), CryptoStreamMode.Write);
      cs.Write(cipherData, 0, cipherData.Length);
      cs.Close();
      byte[] decryptedData = ms.ToArray();
      return decryptedData;
    }

    private static string Encrypt(string clearText, string Password)
    {
      byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);
      PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, Salt);
      byte[] encryptedData = 
        Encrypt(clearBytes, pdb.GetBytes(32), pdb.GetBytes(16));
      if (encryptedData == null) return "";
      return Convert.ToBase64String(encryptedData);
    }

    private static string Decrypt(string cipherText, string Password)
    {
        string res;
        try
        {
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, Salt);
            byte[] decryptedData =
              Decrypt(cipherBytes, pdb.GetBytes(32), pdb.GetBytes(16));
            res = Encoding.Unicode.GetString(decryptedData);
        }
        catch {
            // Any failure here, such as malformed Base64, a wrong key or bad padding, becomes an
            // empty string.
            res = "";
        }
        return res;
    }

    #endregion Rijndael (AES)
  }
  //***************************************************************************
}
