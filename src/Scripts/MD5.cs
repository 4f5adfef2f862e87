/*
 * Hashes the string's UTF-8 bytes with MD5 and writes the 16-byte digest as 32 hex digits, two for
 * each byte.
 */
using System.Text;

public class MD5
{
	//lowercase hex MD5 of the text
	public static string MD5Sum (string strToEncrypt)
	{
		byte[] hash = System.Security.Cryptography.MD5.HashData (Encoding.UTF8.GetBytes (strToEncrypt));
		StringBuilder hex = new StringBuilder ();
		foreach (byte b in hash)
			hex.Append (b.ToString ("x2"));
		return hex.ToString ();
	}
}
