/*
 * Saves objects as XML with XmlSerializer, either plain or Rijndael-encrypted, and loads them
 * back; it also hashes files and strings. Each crypto call derives its key and IV afresh from the
 * pass through GenerateKey with the shared salt and iteration count, so the same pass reproduces
 * them and SaveBinary output can be read by LoadBinary. SaveBinary serializes into memory and
 * passes it to EncryptFile; LoadBinary decrypts into memory through DecryptFile, rewinds and
 * deserializes.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Text;

/*
*	セーブとロード
*/

public class SaveLoadUtility
{
	/// <summary>
	/// Its UTF-8 bytes salt every key derivation; changing it stops existing encrypted data
	/// decrypting.
	/// </summary>
	private static string Salt = "FFCL_日本語もまぜまぜ_SALT";
	/// <summary>
	/// Also feeds key derivation, so changing it has the same effect.
	/// </summary>
	private static int EncryptIterationCount = 100;

	public static string Encrypt(string src_str, string pass)
	{
		RijndaelManaged rijndael = new RijndaelManaged();

		byte[] key, init_vec;
		// With the default 256-bit key and 128-bit block this yields a 32-byte key and 16-byte IV.
		GenerateKey(pass, rijndael.KeySize, out key, rijndael.BlockSize, out init_vec);
		rijndael.Key = key;
		rijndael.IV = init_vec;

		byte[] src = Encoding.UTF8.GetBytes(src_str);
		ICryptoTransform encryptor = rijndael.CreateEncryptor();

		// Padding fills whole 16-byte blocks: 20 input bytes become 32 cipher bytes, or 44 Base64
		// characters.
		byte[] dest = encryptor.TransformFinalBlock(src, 0, src.Length);
		encryptor.Dispose();

		return Convert.ToBase64String(dest);
	}

	public static void EncryptFile(Stream src_stream, string dest_path, string pass)
	{
		RijndaelManaged rijndael = new RijndaelManaged();

		byte[] key, init_vec;
		GenerateKey(pass, rijndael.KeySize, out key, rijndael.BlockSize, out init_vec);
		rijndael.Key = key;
		rijndael.IV = init_vec;

		using (FileStream dest_stream = new FileStream(dest_path, FileMode.Create, FileAccess.Write))
		using (ICryptoTransform encryptor = rijndael.CreateEncryptor())
		using (CryptoStream enc_stream = new CryptoStream(dest_stream, encryptor, CryptoStreamMode.Write))
		{
			byte[] buff = new byte[1024];
			int read_size;

			// Rewinds because SaveBinary passes a stream just written to; read from its end,
			// nothing would be encrypted but a padding block.
			src_stream.Seek(0, SeekOrigin.Begin);
			while ((read_size = src_stream.Read(buff, 0, buff.Length)) > 0)
			{
				enc_stream.Write(buff, 0, read_size);
			}

			// Closing the CryptoStream writes the final padded block, so it must precede closing
			// dest_stream.
			enc_stream.Close();
			encryptor.Dispose();
			dest_stream.Close();
		}
	}

	/// <summary>
	/// Takes Base64 from Encrypt; other text makes FromBase64String throw, and a different pass
	/// derives a different key and IV.
	/// </summary>
	public static string Decrypt(string src_str, string pass)
	{
		RijndaelManaged rijndael = new RijndaelManaged();

		byte[] key, init_vec;
		GenerateKey(pass, rijndael.KeySize, out key, rijndael.BlockSize, out init_vec);
		rijndael.Key = key;
		rijndael.IV = init_vec;

		byte[] src = Convert.FromBase64String(src_str);
		ICryptoTransform decryptor = rijndael.CreateDecryptor();

		byte[] dest = decryptor.TransformFinalBlock(src, 0, src.Length);
		decryptor.Dispose();

		return Encoding.UTF8.GetString(dest);
	}

	/// <summary>
	/// Leaves dest_stream positioned after the decrypted bytes, so callers must rewind before
	/// reading.
	/// </summary>
	public static void DecryptFile(string src_path, Stream dest_stream, string pass)
	{
		RijndaelManaged rijndael = new RijndaelManaged();

		byte[] key, init_vec;
		GenerateKey(pass, rijndael.KeySize, out key, rijndael.BlockSize, out init_vec);
		rijndael.Key = key;
		rijndael.IV = init_vec;

		using (FileStream src_stream = new FileStream(src_path, FileMode.Open, FileAccess.Read))
		using (ICryptoTransform decryptor = rijndael.CreateDecryptor())
		using (CryptoStream enc_stream = new CryptoStream(src_stream, decryptor, CryptoStreamMode.Read))
		{
			byte[] buff = new byte[1024];
			int read_size;

			while ((read_size = enc_stream.Read(buff, 0, buff.Length)) > 0)
			{
				dest_stream.Write(buff, 0, read_size);
			}

			enc_stream.Close();
			decryptor.Dispose();
			src_stream.Close();
		}
	}

	/// <summary>
	/// The second GetBytes continues the same derived stream, so the IV is the 16 bytes after the
	/// 32 key bytes; swapping the two calls would change both.
	/// </summary>
	private static void GenerateKey(string pass, int key_size, out byte[] key, int block_size, out byte[] init_vec)
	{
		byte[] salt = Encoding.UTF8.GetBytes(Salt);
		Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(pass, salt);
		deriveBytes.IterationCount = EncryptIterationCount;

		key = deriveBytes.GetBytes(key_size / 8);
		init_vec = deriveBytes.GetBytes(block_size / 8);
	}

	// DTDと外部エンティティを読み込まない設定
	private static XmlReaderSettings CreateSafeReaderSettings()
	{
		XmlReaderSettings settings = new XmlReaderSettings();
		// Prohibit makes the reader throw on any DOCTYPE, and the null resolver fetches no
		// external resources.
		settings.DtdProcessing = DtdProcessing.Prohibit;
		settings.XmlResolver = null;
		return settings;
	}

    // 引数のパスにオブジェクトのデータをセーブする(XML)
    public static void SaveFile<T>(string path, T obj)
    {
        FileStream fs = null;
        try {
            // Create truncates any existing file; finally closes it even if Serialize throws.
            fs = new FileStream(path, FileMode.Create, FileAccess.Write);

            //XmlSerializerオブジェクトを作成
            //オブジェクトの型を指定する
            XmlSerializer serializer = new XmlSerializer(typeof(T));

            //シリアル化し、XMLファイルに保存する
            serializer.Serialize(fs, obj);
        } finally {
            if(fs != null) fs.Close();
        }
    }

	// 引数のパスにオブジェクトのデータをセーブする（暗号化済みバイナリ）
	public static void SaveBinary<T>(string path, T obj, string pass)
	{
		MemoryStream ms = null;
		try {
			ms = new MemoryStream();

			//XmlSerializerオブジェクトを作成
			//オブジェクトの型を指定する
			XmlSerializer serializer = new XmlSerializer(typeof(T));

			//シリアル化
			serializer.Serialize(ms, obj);

			EncryptFile(ms, path, pass);
		} finally {
			if(ms != null) ms.Close();
		}
	}

    // 指定したパスのXMLをオブジェクトデータで返す
    public static T LoadFile<T>(string path)
    {
		FileStream fs = null;
		try {
			fs = new FileStream(path, FileMode.Open, FileAccess.Read);

			//XmlSerializerオブジェクトを作成
			XmlSerializer serializer = new XmlSerializer(typeof(T));

			//XMLファイルから読み込み、逆シリアル化する
			XmlReader reader = XmlReader.Create(fs, CreateSafeReaderSettings());
			return (T)serializer.Deserialize(reader);
		} finally {
			if(fs != null) fs.Close();
		}
    }

	// 指定したパスを復号化してオブジェクトデータで返す
	public static T LoadBinary<T>(string path, string pass)
	{
		MemoryStream ms = new MemoryStream();

		DecryptFile(path, ms, pass);

		// Required because DecryptFile leaves ms at its end; otherwise Deserialize sees no data.
		ms.Seek(0, SeekOrigin.Begin);

		//XmlSerializerオブジェクトを作成
		XmlSerializer serializer = new XmlSerializer(typeof(T));

		//逆シリアル化
		XmlReader reader = XmlReader.Create(ms, CreateSafeReaderSettings());
		T obj = (T)serializer.Deserialize(reader);

		ms.Close();

		return obj;
	}

    // 指定したファイルからSHA2ハッシュ（256）を取る
    public static string GetSHA2HashFromFile(string path)
    {
        string buff = string.Empty;

        // 存在チェック、なければStringの空文字を返す
        if(File.Exists(path))
        {
            // ハッシュアルゴリズムを作成
            SHA256Managed algo = new SHA256Managed();

            // ハッシュファイルオープン
            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);

            // ハッシュ値取得
            byte[] hashData = algo.ComputeHash(fs);

            // 文字列に変換する
            buff = BitConverter.ToString(hashData).Replace("-", string.Empty);

            fs.Close();
        }

        // File hashes come out as 64 uppercase hex characters because BitConverter uses uppercase,
        // while the string hashes below are lowercase, so compare them case-insensitively.
        return buff;
    }

    // 指定した文字列のSHA2ハッシュ（512）を返す
    public static string GetSHA512HashFromString(string str)
    {
        // バイトに文字列を変換
        byte[] ary = Encoding.UTF8.GetBytes(str);

        // ハッシュアルゴリズムを作成
        SHA512Managed sha512 = new SHA512Managed();

        // ハッシュ値を取得
        byte[] hashBytes = sha512.ComputeHash(ary);

        // ハッシュ値をクリアする
        sha512.Clear();

        // 文字列を連結
        StringBuilder hashstr = new StringBuilder();
        int i;
        for(i = 0; i < hashBytes.Length; i++)
        {
            // x2 gives two lowercase hex digits per byte, so 64 digest bytes make 128 characters.
            hashstr.Append(hashBytes[i].ToString("x2"));
        }

        return hashstr.ToString();
    }

    // 指定した文字列のSHA2ハッシュ（256）を返す
    public static string GetSHA256HashFromString(string str)
    {
        // バイトに文字列を変換
        byte[] ary = Encoding.UTF8.GetBytes(str);

        // ハッシュアルゴリズムを作成
        SHA256Managed sha256 = new SHA256Managed();

        // ハッシュ値を取得
        byte[] hashBytes = sha256.ComputeHash(ary);

        // ハッシュ値をクリアする
        sha256.Clear();

        // 文字列を連結
        StringBuilder hashstr = new StringBuilder();
        int i;
        for(i = 0; i < hashBytes.Length; i++)
        {
            // 32 digest bytes make 64 lowercase hex characters.
            hashstr.Append(hashBytes[i].ToString("x2"));
        }

        return hashstr.ToString();
    }

}
