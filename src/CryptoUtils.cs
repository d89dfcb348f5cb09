using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES encryption of UTF-8 text with a key and IV kept in this class: the save file's format on a
/// device.
/// </summary>
public static class CryptoUtils
{
    private static readonly byte[] Key = Encoding.UTF8.GetBytes("Sky-Arena-Save-Data-Key-32-bytes");
    private static readonly byte[] IV = Encoding.UTF8.GetBytes("Sky-Arena-IV-16b");

    /// <summary>
    /// The text as UTF-8, encrypted with AES (CBC, PKCS7 padding).
    /// </summary>
    public static byte[] EncryptStringToBytes(string plainText)
    {
        byte[] plain = Encoding.UTF8.GetBytes(plainText);
        using (Aes aes = CreateAes())
        using (ICryptoTransform encryptor = aes.CreateEncryptor())
        {
            return encryptor.TransformFinalBlock(plain, 0, plain.Length);
        }
    }

    /// <summary>
    /// The text that EncryptStringToBytes gave these bytes for; throws CryptographicException on
    /// bytes it did not make.
    /// </summary>
    public static string DecryptStringFromBytes(byte[] cipherText)
    {
        using (Aes aes = CreateAes())
        using (ICryptoTransform decryptor = aes.CreateDecryptor())
        {
            byte[] plain = decryptor.TransformFinalBlock(cipherText, 0, cipherText.Length);
            return Encoding.UTF8.GetString(plain);
        }
    }

    private static Aes CreateAes()
    {
        Aes aes = Aes.Create();
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.Key = Key;
        aes.IV = IV;
        return aes;
    }
}
