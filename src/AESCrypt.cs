/*
 * Encrypts and decrypts data with AES (Rijndael with 128-bit key and block) in CBC mode with PKCS7
 * padding. There is a byte-array pair, and a string pair that converts through UTF-8 and Base64.
 * Every method builds its own cipher object, derives the key from the password the same way and
 * uses the same fixed IV, and no state is shared between calls. Output of Encrypt can therefore be
 * read back by Decrypt, and output of EncryptString by DecryptString, given the same password.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES暗号を扱うクラスです
/// </summary>
public class AESCrypt
{
    /// <summary>
    /// データを復号する
    /// </summary>
    /// <param name="src">復号するバイト配列</param>
    /// <param name="password">復号に使用するパスワード（16byteになるように後ろを0でパディング、16bytie以上は無視）</param>
    /// <returns>復号されたバイト配列</returns>
    public static byte[] Decrypt(byte[] src, string password)
    {
        // 復号時に使用するメソッドを取得
        RijndaelManaged aes = new RijndaelManaged();
        // These settings must match in all four methods, or data encrypted by one cannot be
        // decrypted by another; FeedbackSize only matters for feedback modes and has no effect
        // under CBC.
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.KeySize = 128;
        aes.BlockSize = 128;
        aes.FeedbackSize = 128;

        // パスワードを16byteに整形
        byte[] k = System.Text.Encoding.UTF8.GetBytes((string)password);
        // Key is the UTF-8 bytes of the password cut or zero-filled to exactly 16 bytes: "abc"
        // gives 61 62 63 followed by 13 zero bytes, and a 20-byte password keeps only its first 16
        // bytes.
        byte[] s = new byte[16];
        for (int i = 0; i < 16; ++i)
        {
            if (i < k.Length) s[i] = k[i];
            else s[i] = 0x00;
        }
        aes.Key = s;
        // The IV is 16 zero bytes here and in every other method, so the same key and input always
        // give the same output.
        aes.IV = new byte[16];

        // 復号
        ICryptoTransform decryptor = aes.CreateDecryptor();
        // Input must be a whole number of 16-byte blocks; with a wrong key the PKCS7 padding check
        // usually fails and TransformFinalBlock throws a CryptographicException.
        byte[] dest = decryptor.TransformFinalBlock(src, 0, src.Length);

        // 結果を返す
        return dest;
    }
    /// <summary>
    /// データを暗号化する
    /// </summary>
    /// <param name="src">暗号化するバイト配列</param>
    /// <param name="password">暗号化に使用するパスワード（16byteになるように後ろを0でパディング、16bytie以上は無視）</param>
    /// <returns>暗号化されたバイト配列</returns>
    public static byte[] Encrypt(byte[] src, string password)
    {
        // 暗号化時に使用するメソッドを取得
        RijndaelManaged aes = new RijndaelManaged();
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.KeySize = 128;
        aes.BlockSize = 128;
        aes.FeedbackSize = 128;

        // パスワードを16byteに整形
        byte[] k = System.Text.Encoding.UTF8.GetBytes((string)password);
        byte[] s = new byte[16];
        for (int i = 0; i < 16; ++i)
        {
            if (i < k.Length) s[i] = k[i];
            else s[i] = 0x00;
        }
        aes.Key = s;
        aes.IV = new byte[16];

        // 暗号化
        ICryptoTransform encryptor = aes.CreateEncryptor();
        // PKCS7 always adds padding, so output length is the next multiple of 16 above the input
        // length: 5 bytes give 16, 16 bytes give 32, and an empty array gives 16.
        byte[] dest = encryptor.TransformFinalBlock(src, 0, src.Length);

        // 結果を返す
        return dest;
    }
    /// <summary>
    /// 文字列を暗号化する
    /// </summary>
    /// <param name="sourceString">暗号化する文字列</param>
    /// <returns>暗号化された文字列</returns>
    public static string EncryptString(string sourceString, string password)
    {
        // 暗号化時に使用するメソッドを取得
        RijndaelManaged aes = new RijndaelManaged();
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.KeySize = 128;
        aes.BlockSize = 128;
        aes.FeedbackSize = 128;

        // パスワードを16byteに整形
        byte[] k = Encoding.UTF8.GetBytes(password);
        byte[] s = new byte[16];
        for (int i = 0; i < 16; ++i)
        {
            if (i < k.Length) s[i] = k[i];
            else s[i] = 0x00;
        }
        aes.Key = s;
        aes.IV = new byte[16];

        // 暗号化
        byte[] src = Encoding.UTF8.GetBytes(sourceString);
        ICryptoTransform encryptor = aes.CreateEncryptor();
        // Ciphertext is returned as Base64 so it can be stored or sent as text; DecryptString
        // reverses this step first.
        byte[] dest = encryptor.TransformFinalBlock(src, 0, src.Length);

        // 結果を返す
        return Convert.ToBase64String(dest);
    }
    /// <summary>
    /// 文字列を復号する
    /// </summary>
    /// <param name="sourceString">復号する文字列</param>
    /// <returns>復号された文字列</returns>
    public static string DecryptString(string sourceString, string password)
    {
        // 復号時に使用するメソッドを取得
        RijndaelManaged aes = new RijndaelManaged();
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.KeySize = 128;
        aes.BlockSize = 128;
        aes.FeedbackSize = 128;

        // パスワードを16byteに整形
        byte[] k = Encoding.UTF8.GetBytes(password);
        byte[] s = new byte[16];
        for (int i = 0; i < 16; ++i)
        {
            if (i < k.Length) s[i] = k[i];
            else s[i] = 0x00;
        }
        aes.Key = s;
        aes.IV = new byte[16];

        // 復号
        byte[] src = Convert.FromBase64String(sourceString);
        // Throws a FormatException if the string is not valid Base64, before any decryption is
        // tried.
        ICryptoTransform decryptor = aes.CreateDecryptor();
        byte[] dest = decryptor.TransformFinalBlock(src, 0, src.Length);

        // 結果を返す
        return Encoding.UTF8.GetString(dest);
    }
}
