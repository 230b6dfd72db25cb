/*
 * Hashes UTF-8 text with SHA-256 into lowercase hex, converts between bytes and hex, and runs
 * AES-256-CBC with PKCS7 padding. EncryptAES and DecryptAES are inverses that share the static key
 * and IV. They exchange Base64 text in which '+' and '/' are replaced by '-' and '_'.
 */
using System;
using System.Text;
using System.Security.Cryptography;

public class J9Crypt
{
	/// <summary>
	/// Converted with ASCII encoding on every call, so this must stay 32 single-byte characters to
	/// fill the 256-bit key. The IV below must likewise give 16 bytes.
	/// </summary>
	static string AES_Key	= "YOUR_AES_KEY_32_CHARACTERS_HERE!";
	static string AES_IV	= "YOUR_AES_IV_16CH";


	public J9Crypt()
	{
	}

	public static string GetValidationKey()
	{
		string sStr = PlayerManager.shared.s360ID_ + "<VALIDATION_SALT>" + PlayerManager.shared.memberID;

		SHA256Managed pSHA256 = new SHA256Managed();
		string sKey = string.Empty;
		byte[] pSHA256Data = pSHA256.ComputeHash( System.Text.Encoding.UTF8.GetBytes( sStr ), 0, Encoding.UTF8.GetByteCount( sStr ));
		foreach( byte Hash in pSHA256Data )
		{
			sKey += Hash.ToString( "x2" );
		}

		// The 64-character digest is cut to characters 10 through 19, so the result is always 10
		// hex characters.
		return sKey.Substring( 10, 10 );
	}

	public static string GetSha1Key( string sStr )
	{
		SHA256Managed pSHA256 = new SHA256Managed();
		string sKey = string.Empty;
		byte[] pSHA256Data = pSHA256.ComputeHash( System.Text.Encoding.UTF8.GetBytes( sStr ), 0, Encoding.UTF8.GetByteCount( sStr ));
		foreach( byte Hash in pSHA256Data )
		{
			sKey += Hash.ToString( "x2" );
		}

		return sKey;
	}

	/// <summary>
	/// Each byte becomes two lowercase digits, so 0x0A gives "0a" and the output is twice the input
	/// length.
	/// </summary>
	public static string Bin2Hex(byte[] bin)
	{
		var sb = new StringBuilder(bin.Length * 2);
		foreach (byte b in bin)
		{
	        sb.Append(b.ToString("x").PadLeft(2, '0'));
		}
	    return sb.ToString();
	}
	
	/// <summary>
	/// Parses characters in pairs, so "0aff" gives {0x0A, 0xFF}. Null yields an empty array, and an
	/// odd final character is dropped. A pair that is not hex makes Convert.ToByte throw.
	/// </summary>
	public static byte[] Hex2Bin(string s)
	{
		if (s == null) s = string.Empty;
		byte[] bin = new byte[s.Length / 2];
		int i = 0, j = 0;
		string c = string.Empty;
		foreach (char x in s.ToCharArray())
		{
			c += x.ToString();
			if (j++ == 1)
			{
				bin[i++] = Convert.ToByte(c, 16);
				j = 0;
				c = string.Empty;
			}
		}
		return bin;
	}

	/// <summary>
	/// Null or empty input returns an empty string instead of encrypting an empty block.
	/// </summary>
	public static string EncryptAES( string sOriginalData )
	{
		if ( string.IsNullOrEmpty( sOriginalData ) == true )
		{
			return string.Empty;
		}
    
		string sEncryptedData = string.Empty;
		byte[] Key = System.Text.Encoding.ASCII.GetBytes( AES_Key );
		byte[] IV = System.Text.Encoding.ASCII.GetBytes( AES_IV );
		byte[] data = System.Text.Encoding.UTF8.GetBytes( sOriginalData );
		byte[] enc		= new byte[ 0 ];

		RijndaelManaged pRDM = new RijndaelManaged();
		pRDM.BlockSize = 128;
		pRDM.KeySize = 256;
		pRDM.IV = IV;
		pRDM.Key = Key;
		pRDM.Mode = CipherMode.CBC;
		pRDM.Padding = PaddingMode.PKCS7;

		ICryptoTransform encryptor = pRDM.CreateEncryptor();
		enc = encryptor.TransformFinalBlock( data, 0, data.Length );

		sEncryptedData = Convert.ToBase64String( enc );
		sEncryptedData = sEncryptedData.Replace( "+", "-" );
		sEncryptedData = sEncryptedData.Replace( "/", "_" );

		return sEncryptedData;
	}

	public static string DecryptAES( string sEncryptedData )
	{
		if ( string.IsNullOrEmpty( sEncryptedData ) == true )
		{
			return string.Empty;
		}
    
		string sOriginalData = string.Empty;
		byte[] Key = System.Text.Encoding.ASCII.GetBytes( AES_Key );
		byte[] IV = System.Text.Encoding.ASCII.GetBytes( AES_IV );

		sEncryptedData = sEncryptedData.Replace( "-", "+" );
		sEncryptedData = sEncryptedData.Replace( "_", "/" );

		if ( sEncryptedData == string.Empty )
		{
			return string.Empty;
		}

		// Base64 length must be a multiple of four. For example, 22 characters leave a remainder
		// of 2, so "==" is appended.
		int iLength = sEncryptedData.Length % 4;
		if ( iLength > 0 )
		{
			sEncryptedData += new string( '=', 4 - iLength );
		}


		byte[] enc		= new byte[ 0 ];
		byte[] data		= new byte[ 0 ];

		try
		{
			enc = Convert.FromBase64String( sEncryptedData );
		}
		catch (Exception e )
		{
			// Invalid Base64 returns the text with '+' and '/' already restored, not an empty
			// string.
			return sEncryptedData;
		}

		RijndaelManaged pRDM = new RijndaelManaged();
		pRDM.BlockSize = 128;
		pRDM.KeySize = 256;
		pRDM.IV = IV;
		pRDM.Key = Key;
		pRDM.Mode = CipherMode.CBC;
		pRDM.Padding = PaddingMode.PKCS7;

		ICryptoTransform decryptor = pRDM.CreateDecryptor();
		try
		{
			data = decryptor.TransformFinalBlock( enc, 0, enc.Length );
			// Trailing NUL characters are trimmed. A wrong key or bad padding throws, and the
			// result is an empty string.
			sOriginalData = System.Text.Encoding.UTF8.GetString( data ).TrimEnd( (Char) 0 );
		}
		catch ( Exception e )
		{
			sOriginalData = string.Empty;
		}

		return sOriginalData;
	}
}
