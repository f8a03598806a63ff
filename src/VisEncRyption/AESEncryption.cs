using System;
using System.Security.Cryptography;
using System.Text;

namespace VisEncRyption
{
	/// <summary>
	/// The server protocol's encryption: AES-256, CBC, PKCS7. Key = SHA-256 of key2, IV = MD5 of
	/// key1 (both UTF-8). The cipher text travels as Base64; the plain text is UTF-8.
	/// </summary>
	public static class AESEncryption
	{
		public static string AES_encrypt( string key1 , string key2 , string text )
		{
			using( Aes aes = Create( key1 , key2 ) )
			using( ICryptoTransform enc = aes.CreateEncryptor() )
			{
				byte[] plain = Encoding.UTF8.GetBytes( text );
				return Convert.ToBase64String( enc.TransformFinalBlock( plain , 0 , plain.Length ) );
			}
		}

		public static string AES_decrypt( string key1 , string key2 , string text )
		{
			using( Aes aes = Create( key1 , key2 ) )
			using( ICryptoTransform dec = aes.CreateDecryptor() )
			{
				byte[] cipher = Convert.FromBase64String( text );
				return Encoding.UTF8.GetString( dec.TransformFinalBlock( cipher , 0 , cipher.Length ) );
			}
		}

		static Aes Create( string key1 , string key2 )
		{
			Aes aes = Aes.Create();
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			using( SHA256 sha = SHA256.Create() ){
				aes.Key = sha.ComputeHash( Encoding.UTF8.GetBytes( key2 ) );
			}
			using( MD5 md5 = MD5.Create() ){
				aes.IV = md5.ComputeHash( Encoding.UTF8.GetBytes( key1 ) );
			}
			return aes;
		}
	}
}
