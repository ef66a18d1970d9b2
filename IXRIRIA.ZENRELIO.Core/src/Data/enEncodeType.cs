#region Used Namespaces (System)
#endregion

namespace IXRIRIA.ZENRELIO.Core.Data
{
	/// <summary>
	/// enEncodeType
	/// </summary>
	public enum enEncodeType 
	{
		/// <summary>
		/// Bit values combine, for example ZIP plus Base64 is 4 + 256 = 260; test with a bitwise
		/// AND.
		/// </summary>
		encNone = 0,
		encHEX = 1,			// HEX Encoded => 0001
		encSEED = 2,			// Seed encrypted	=> 0010
		encZIP = 4,			// ZIP Compressed => 0100
		encUTF8 = 8,			// UTF-8 Encoded => 1000
		encANSI = 16,		// ANSI Encoded => 10000
		encADTG = 32,		// Microsoft ADO Disconnected Recordset => 100000
		encXML = 64,			// XML Format
		encMD5 = 128,
		encBase64 = 256,
		encCRC32 = 512,
		encSHA512 = 1024,
		Base64 = encBase64,
		BASE64 = encBase64, SHA512 = encSHA512,
		// The file dialog's field encryption (iCANVAS.Dialog BizFactory), the server protocol's SEED.
		mtw = encSEED,
		// The dataset manager's (006) query log.
		CompressBase64 = encBase64,
		// The spellings the designer module (010) and its siblings use.
		secode = encSEED,
		HMAC_SHA512 = 2048,	// keyed hash (DoHashEx)
		AES = 4096,			// AES-128 with the seed key, Base64 text
		AES128 = AES,
		SaltHashSHA256 = 8192,
		HEXA = encHEX,
		Text = encNone,
	}
}
