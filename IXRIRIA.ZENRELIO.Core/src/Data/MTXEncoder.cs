/*
 * Encodes and decodes strings under a chosen enEncodeType, makes short hash and unique-key
 * strings, and packs and unpacks ZIP data with SharpZipLib, all as static methods with no shared
 * state. Encrypt and Decrypt branch on the type and use the built-in seed key when none is given.
 * SEED, AES, Base64, HEXA and SaltHashSHA256 text comes back through Decrypt with the same seed
 * key; MD5 and SHA512 are one-way. The ZIP helpers either fill a MemoryStream and rewind it for
 * the caller, or stream entries to files. Most of them log failures through MTXTrace instead of
 * throwing.
 */
using IXRIRIA.ZENRELIO.Core.Shell.Tool;
using IXRIRIA.ZENRELIO.Core.Util;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    public class MTXEncoder
    {
        /// <summary>
        /// Seed key used by the two-argument Encrypt and Decrypt overloads. Text made with it can
        /// only be decoded with it, so changing it makes earlier output unreadable.
        /// </summary>
        const string DefaultSeedkey = "SEED_KEY_16BYTES";

        public static string Encrypt(enEncodeType encodeType, string value)
        {
            return Encrypt(encodeType, value, DefaultSeedkey);
        }

        /// <summary>
        /// Null or empty input returns an empty string whatever the type, so an unsupported type
        /// throws NotImplementedException only for non-empty values. SEED, AES, Base64 and
        /// SaltHashSHA256 give Base64 text, SHA512 and HEXA give upper-case hex, and MD5 gives
        /// whatever SimpleHash returns.
        /// </summary>
        public static string Encrypt(enEncodeType encodeType, string value, string seedKey)
        {
            byte[] byKey     = null;
            byte[] byteValue = null;
            string sReturn   = "";

            if(!string.IsNullOrEmpty(value))
            {
                if(encodeType == enEncodeType.encSEED)
                {
                    // SEED receives the seed key's raw UTF-8 bytes, so it sees the key's byte
                    // length, not its character count.
                    byKey      = Encoding.UTF8.GetBytes(seedKey);
                    byteValue  = SEED.Encrypt(Encoding.UTF8.GetBytes(value), byKey);
                    sReturn    = Convert.ToBase64String(byteValue);
                }
                else if(encodeType == enEncodeType.encMD5)
                {
                    // The seed key bytes go to SimpleHash as its third argument. The result cannot
                    // be fed back to Decrypt, which has no MD5 branch.
                    sReturn    = SimpleHash.ComputeHash(value, "MD5", Encoding.UTF8.GetBytes(seedKey));
                }
                else if(encodeType == enEncodeType.encSHA512)
                {
                    // Unkeyed, because seedKey plays no part: equal inputs always give the same
                    // 128 hex characters (64 hash bytes with the dashes removed). Decrypt has no
                    // SHA512 branch.
                    using(SHA512 sha = SHA512.Create())
                        sReturn = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(value))).Replace("-", "");
                }
                else if(encodeType == enEncodeType.encBase64)
                {
                    byteValue  = Encoding.UTF8.GetBytes(value);
                    sReturn    = Convert.ToBase64String(byteValue);
                }
                else if(encodeType == enEncodeType.AES)
                {
                    // ECB mode uses no IV, so the same value and seed key always give the same
                    // Base64 text.
                    using (var aes = CreateAes(seedKey))
                    using (var enc = aes.CreateEncryptor())
                    {
                        byteValue = Encoding.UTF8.GetBytes(value);
                        sReturn   = Convert.ToBase64String(enc.TransformFinalBlock(byteValue, 0, byteValue.Length));
                    }
                }
                else if(encodeType == enEncodeType.HEXA)
                {
                    // Two upper-case hex digits per UTF-8 byte, e.g. "A" becomes "41" and "가"
                    // becomes "EAB080".
                    sReturn    = BitConverter.ToString(Encoding.UTF8.GetBytes(value)).Replace("-", "");
                }
                else if(encodeType == enEncodeType.SaltHashSHA256)
                {
                    // A fresh random 16-byte salt on every call, so encrypting the same value
                    // twice gives different text. CreateSaltedAes uses the salt both in the key
                    // and as the IV.
                    byKey      = new byte[16];
                    using(RandomNumberGenerator rng = RandomNumberGenerator.Create())
                        rng.GetBytes(byKey);
                    using (var aes = CreateSaltedAes(seedKey, byKey))
                    using (var enc = aes.CreateEncryptor())
                    {
                        byteValue = Encoding.UTF8.GetBytes(value);
                        byteValue = enc.TransformFinalBlock(byteValue, 0, byteValue.Length);
                        // The output is the 16-byte salt followed by the ciphertext, and Decrypt
                        // reads the salt back from the front. E.g. a 5-byte value pads to one
                        // 16-byte block, giving 32 bytes and 44 Base64 characters.
                        byte[] salted = new byte[byKey.Length + byteValue.Length];
                        byKey.CopyTo(salted, 0);
                        byteValue.CopyTo(salted, byKey.Length);
                        sReturn   = Convert.ToBase64String(salted);
                    }
                }
                else
                    throw new NotImplementedException();
            }
            return sReturn;
        }

        public static string Decrypt(enEncodeType encodeType, string value)
        {
            return Decrypt(encodeType, value, DefaultSeedkey);
        }

        /// <summary>
        /// Every exception inside the try is swallowed and yields an empty string. That includes a
        /// wrong key, malformed Base64 or hex, and the NotImplementedException for MD5, SHA512 or
        /// an unknown type. Callers therefore cannot tell a failure from an empty value.
        /// </summary>
        public static string Decrypt(enEncodeType encodeType, string value, string seedKey)
        {
            byte[] byKey     = null;
            byte[] byteValue = null;
            string sReturn   = "";
            byte zero;
            int cnt;
            int idx;

            try
            {
                if(string.IsNullOrEmpty(value)) return sReturn;

                if(encodeType == enEncodeType.encSEED)
                {
                    byKey      = Encoding.UTF8.GetBytes(seedKey);
                    byteValue  = SEED.Decrypt(Convert.FromBase64String(value), byKey);
                    zero = 0;
                    cnt        = 0;
                    // Counts zero bytes back from the end. E.g. 16 decrypted bytes holding "AB"
                    // and then 14 zeros give cnt = 14 and a 2-byte string. A value that really
                    // ended in NUL characters loses them as well.
                    for(idx = byteValue.Length - 1; idx >= 0; idx--)
                    {                        
                        if(byteValue[idx] == zero)
                        {
                            cnt++;                        
                        }
                        else
                        {
                            break;
                        }
                    }
                    //zero 문자데이터에 대해서는 String 처리시 문자갯수를 임의로 늘려서 변환함.
                    //따라서 Zero 문자데이터(colspan과 같은 Merge된 Cell별에서 마지막 Column값이 String.Empty)에 대해서는
                    //복호화시에 명시적으로 자릿수를 조정해줌.
                    sReturn    = Encoding.UTF8.GetString(byteValue, 0, byteValue.Length - cnt);
                }
                else if(encodeType == enEncodeType.encBase64)
                {
                    byteValue  = Convert.FromBase64String(value);
                    sReturn    = Encoding.UTF8.GetString(byteValue);
                }
                else if(encodeType == enEncodeType.AES)
                {
                    using (var aes = CreateAes(seedKey))
                    using (var dec = aes.CreateDecryptor())
                    {
                        byteValue = Convert.FromBase64String(value);
                        sReturn   = Encoding.UTF8.GetString(dec.TransformFinalBlock(byteValue, 0, byteValue.Length));
                    }
                }
                else if(encodeType == enEncodeType.HEXA)
                {
                    // Each byte comes from two hex digits. With an odd-length value the last digit
                    // is dropped. A non-hex pair makes Convert.ToByte throw, which the catch turns
                    // into an empty string.
                    byteValue  = new byte[value.Length / 2];
                    for(idx = 0; idx < byteValue.Length; idx++)
                        byteValue[idx] = Convert.ToByte(value.Substring(idx * 2, 2), 16);
                    sReturn    = Encoding.UTF8.GetString(byteValue);
                }
                else if(encodeType == enEncodeType.SaltHashSHA256)
                {
                    // The first 16 bytes are the salt written by Encrypt. Input that decodes to
                    // fewer than 16 bytes makes Array.Copy throw, so the result is empty.
                    byteValue  = Convert.FromBase64String(value);
                    byKey      = new byte[16];
                    Array.Copy(byteValue, byKey, byKey.Length);
                    // The ciphertext starts right after the salt, at offset 16, and runs to the
                    // end of the decoded bytes.
                    using (var aes = CreateSaltedAes(seedKey, byKey))
                    using (var dec = aes.CreateDecryptor())
                        sReturn   = Encoding.UTF8.GetString(dec.TransformFinalBlock(byteValue, byKey.Length, byteValue.Length - byKey.Length));
                }
                else
                    throw new NotImplementedException();
            }
            catch
            {
            }

            return sReturn;
        }

        /// <summary>AES-128, ECB, PKCS7, keyed with the first 16 bytes of the seed key.</summary>
        private static System.Security.Cryptography.Aes CreateAes(string seedKey)
        {
            var aes = System.Security.Cryptography.Aes.Create();
            // The key is always 16 bytes: the seed key's UTF-8 bytes are cut or zero-padded to
            // fit. E.g. a 10-byte seed key leaves the last 6 key bytes zero, and a 20-byte one
            // loses its last 4.
            byte[] key = new byte[16];
            byte[] given = Encoding.UTF8.GetBytes(seedKey);
            Array.Copy(given, key, Math.Min(given.Length, key.Length));
            aes.Key = key;
            // No IV is set because ECB does not use one.
            aes.Mode = System.Security.Cryptography.CipherMode.ECB;
            aes.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            return aes;
        }

        /// <summary>
        /// AES-256, CBC, PKCS7 for SaltHashSHA256: the key is the SHA-256 hash of the seed key followed by
        /// the 16-byte salt, which is also the IV and leads the Base64 text, so that Decrypt gives the value back.
        /// </summary>
        private static System.Security.Cryptography.Aes CreateSaltedAes(string seedKey, byte[] salt)
        {
            var aes = System.Security.Cryptography.Aes.Create();
            byte[] given = Encoding.UTF8.GetBytes(seedKey);
            // The hash input is the seed key bytes followed by the salt. SHA-256 yields 32 bytes,
            // so the key is AES-256 whatever the seed key's length.
            byte[] salted = new byte[given.Length + salt.Length];
            given.CopyTo(salted, 0);
            salt.CopyTo(salted, given.Length);
            using(SHA256 sha = SHA256.Create())
                aes.Key = sha.ComputeHash(salted);
            // The 16-byte salt equals the AES block size, which makes it a valid IV.
            aes.IV = salt;
            aes.Mode = System.Security.Cryptography.CipherMode.CBC;
            aes.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            return aes;
        }

        /// <summary>
        /// 문자열 해쉬 
        /// </summary>
        public static string DoHashEx(enEncodeType encodeType, string str, string prefix)
        {
            string key    = "";

            if(encodeType == enEncodeType.encCRC32)
            {
                byte[] crc = Encoding.UTF8.GetBytes(str); 
                Encoder.OptimizedCRC objCrc = new Encoder.OptimizedCRC();

                objCrc.Update(crc, 0, crc.Length );

                // X8 on the signed int prints its two's-complement bits, so a negative value still
                // gives 8 digits, e.g. -1 becomes "FFFFFFFF".
                int key32  = objCrc.Value;
                key        = string.Format("{0}{1}", prefix, key32.ToString("X8"));
            }       
            else
            {
                key        = DoHash(str);
            }

            return key;
        }

        /// <summary>
        /// 모든 공백을 지우고 trim합니다.
        /// </summary>
        public static string TrimAllOfSpace(string str)
        {
            // Removes CR, LF, tab and the ASCII space anywhere in the string. Other whitespace,
            // such as a non-breaking space, stays. A null str throws NullReferenceException.
            return str.Replace("\r\n", "").Replace("\r", "").Replace("\n", "").Replace("\n\r", "").Replace("\t", "").Replace(" ", "");
        }

        public static string DoHash(string str)
        {
            StringBuilder result  = new StringBuilder();
            byte[] targetToken    = Encoding.UTF8.GetBytes(str);
            SHA1Managed managed   = new SHA1Managed();
            byte[] theOutcome     = managed.ComputeHash(targetToken);
            // The loop starts at index 1, so the first of the 20 SHA-1 bytes is left out and the
            // result is always 38 upper-case hex characters. Changing the start index changes
            // every key this produces.
            for(int i = 1; i < theOutcome.Length; i++) {
                result.Append(theOutcome[i].ToString("X2"));
            }
            return (result.ToString());
        }

        /// <summary>
        /// 고유키 생성
        /// </summary>
        public static string GetUniqueKey()
        {
            string   s = "";
            long   lng = 1;
            foreach(Byte b in Guid.NewGuid().ToByteArray())
            {
                // Multiplies (byte + 1) over the 16 GUID bytes; the +1 stops a zero byte from
                // zeroing the product. In the default unchecked context the product wraps around
                // the 64-bit range.
                lng *= (b + 1);
            }
            // Formatting the difference with x gives lower-case hex of the 64-bit pattern. A
            // negative difference prints as 16 digits; a positive one may be shorter and is
            // zero-padded below. The key is therefore always 16 upper-case hex characters.
            s = string.Format("{0:x}", lng - DateTime.Now.Ticks);

            if(s.Length < 16) s = s.PadLeft(16, '0');

            return s.ToUpper();
        }

        public static string GetUniqueKey(string baseName)
        {
            // baseName is put in front unchanged; a null baseName just yields the 16-character
            // key.
            return baseName + GetUniqueKey();
        }

        #region *** ZIP 지원함수들 ***
        /// <summary>
        /// 스트림을 압축한다.
        /// </summary>
        public static void RePackStream(Stream xlzipStream, out MemoryStream outStream)
        {
            // ZipFile reads the source archive's central directory, so xlzipStream must be
            // seekable. Nothing here catches exceptions, so they reach the caller.
            ZipFile oldfile = new ZipFile(xlzipStream);
            outStream       = new MemoryStream();
            ZipOutputStream zipOutStream = new ZipOutputStream(outStream);

            foreach(ZipEntry entry in oldfile)
            {
                // Only the entry name is carried over, and each entry is written with the output
                // stream's default settings. Directory entries get a header with no data.
                ZipEntry newEntry = new ZipEntry(entry.Name);
                zipOutStream.PutNextEntry(newEntry);
                if (!entry.IsDirectory)
                {                    
                    Stream zipStream = oldfile.GetInputStream(entry);
                    StreamUtils.Copy(zipStream, zipOutStream, new byte[4096]);                
                }
                zipOutStream.CloseEntry();
            }            
            // With IsStreamOwner cleared, Close writes the central directory without closing
            // outStream. outStream is then rewound so the caller can read the new archive from the
            // start.
            zipOutStream.IsStreamOwner = false;
            zipOutStream.Close();
            outStream.Position = 0;
        }


        /// <summary>
        /// ZIP 스트림의 파일 갯수를 구함.
        /// </summary>
        public static long ZipEntryCount(Stream zipstream)
        {
            // Returns 0 both for an empty archive and for any failure, such as a stream that is
            // not a ZIP; the failure is only logged.
            long retCnt = 0;
            try
            {
                ZipFile zFile   = new ZipFile(zipstream);
                zFile.IsStreamOwner = false;
                retCnt          = zFile.Count; 
                //
                // NOTE: SharpZipLib에서는 스트림이 완료되면 무조건 닫아버리기 때문에 Position 속성이 오류가 난다.
                // zFile.IsStreamOwner = false 속성을 true 세팅하여야만 스트림이 닫히지 않는다.
                // 하지만 MemoryStream의 경우는 Close()를 하지않으므로 상관없이 유지되나 
				// FileStream 등의 경우 SharpZipLib에서는 강제로 닫기 때문에 Position 값이 Zero가 되지 않는 것이다.
                //
                zipstream.Seek(0, SeekOrigin.Begin);
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
            }
            return retCnt;
        }

        /// <summary>
        /// 압축파일을 해제한다.
        /// </summary>
        public static int UnzipFile(string zipFilename, string unzipFilename)
        {
            // Returns 0 on success and -1 after logging any failure.
            int retErr      = 0;

            ZipFile zFile   = null;
            try
            {
                FileStream fs = File.OpenRead(zipFilename);
                zFile         = new ZipFile(fs);

                foreach(ZipEntry zipItem in zFile)
                {
                    if(!zipItem.IsFile)
                    {                        
                        //폴더는 건너뜀.
                        continue; 
                    }

                    string entryFileName = zipItem.Name;
                    // The unpacked length is available in the zipEntry.Size property.

                    // 4K is optimum
                    byte[] buffer   = new byte[4096];
                    Stream zipStream= zFile.GetInputStream(zipItem);

                    // The target's folder is created first so that File.Create can succeed.
                    string directoryName = Path.GetDirectoryName(unzipFilename);
                    if(directoryName.Length > 0) Directory.CreateDirectory(directoryName);

                    // Unzip file in buffered chunks. This is just as fast as unpacking to a buffer the full size
                    // of the file, but does not waste memory.
                    // The "using" will close the stream even if an exception occurs.
                    using(FileStream streamWriter = File.Create(unzipFilename))
                    {
                        StreamUtils.Copy(zipStream, streamWriter, buffer);
                    }
                }
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
                retErr = -1;
            }
            finally
            {
                if(zFile != null)
                {
                    zFile.IsStreamOwner = true;         // Makes close also shut the underlying stream
                    zFile.Close();                      // Ensure we release resources
                }
            }

            return retErr;
        }

        /// <summary>
        /// 압축된 스트림을 풀어 TargetPath로 압축을 풀어낸다.
        /// </summary>
        public static List<string> UnzipStream(Stream zipstream,string unzipPath,bool isFolder=false)
        {
            List<string> rtnPathList = new List<string>();
            string unzipFile = "";

            // The first header is read before the try, so a failure there reaches the caller
            // instead of returning an empty list.
            ZipInputStream s = new ZipInputStream(zipstream);
            ZipEntry theEntry = s.GetNextEntry();

            //EntryName 반드시 확인 Bug_181764,182035
            try
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, 
                    string.Format("UnzipStream start [{0}]",unzipPath));
                while(theEntry!=null)
                {
                    string entryName = theEntry.Name;
                    MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG,
                        string.Format("entryName [{0}]", entryName));
                    byte[] data = new byte[4096];

                    // With isFolder, each entry goes to its own path under unzipPath, checked by
                    // CombineEntryPath. Without it, every entry is written to the single file
                    // unzipPath.
                    if(isFolder)
                        unzipFile = CombineEntryPath(unzipPath, entryName);
                    else
                        unzipFile = unzipPath;
                    string unzipDir = Path.GetDirectoryName(unzipFile);
                    // Path.GetDirectoryName gives an empty or null result for a bare file name;
                    // then no folder is created and File.Create resolves the file against the
                    // current folder.
                    if(!string.IsNullOrEmpty(unzipDir)) Directory.CreateDirectory(unzipDir);
                    using(FileStream streamWriter = File.Create(unzipFile))
                    {
                        // Reading the ZipInputStream stops at the end of the current entry, so the
                        // next GetNextEntry starts at the following header.
                        StreamUtils.Copy(s, streamWriter, data);
                    }
                    theEntry = s.GetNextEntry();
                    rtnPathList.Add(unzipFile);
                }
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
                // On any failure the list is emptied, but files already written stay on disk.
                rtnPathList.Clear();
            }
            finally
            {
                if(s != null)
                {
                    s.Close();
                    s.Dispose();
                }
            }
            return rtnPathList;
        }

        /// <summary>
        /// Resolves basePath (the current folder when empty) and the combined entry path to full
        /// paths. It throws IOException unless the target lies under the base folder plus a
        /// trailing separator, compared case-insensitively. E.g. base C:\out with entry ..\x.txt
        /// resolves to C:\x.txt, which does not start with C:\out\, so it throws; sub\a.txt passes.
        /// The returned path is Path.Combine of the original basePath, so it stays relative when
        /// basePath is.
        /// </summary>
        private static string CombineEntryPath(string basePath, string entryName)
        {
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            string prefix   = baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()) ? baseFull : baseFull + Path.DirectorySeparatorChar;
            string target   = Path.GetFullPath(Path.Combine(baseFull, entryName));
            if(!target.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                throw new IOException(string.Format("Zip entry is outside of the target folder [{0}]", entryName));
            return Path.Combine(basePath, entryName);
        }

        /// <summary>
        /// Compresses all of inStream into one entry named "zip" at level 3, leaving outStream open
        /// and rewound. Returns false after logging a failure. Both streams must be seekable
        /// because of the Seek and Position calls.
        /// </summary>
        public static bool ZipStream(Stream inStream, Stream outStream)
        {
            bool rtnResult = false;
            ZipOutputStream zipOutStream = new ZipOutputStream(outStream);
            zipOutStream.SetLevel(3);
            try
            {
                inStream.Seek(0, SeekOrigin.Begin);
                ZipEntry newEntry = new ZipEntry("zip");
                newEntry.DateTime = DateTime.Now;
                zipOutStream.PutNextEntry(newEntry);

                StreamUtils.Copy(inStream, zipOutStream, new byte[4096]);                
                // IsStreamOwner is cleared before Close so that finishing the archive does not
                // close outStream.
                zipOutStream.IsStreamOwner = false;
                zipOutStream.CloseEntry();
                zipOutStream.Close();
                outStream.Position = 0;
                rtnResult = true;
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
            }
            return rtnResult;
        }

        /// <summary>
        /// Copies the data of each entry into outStream and seeks it back to 0 after each one. Each
        /// entry is written from the start of outStream, and outStream is left at position 0 for
        /// the caller.
        /// </summary>
        public static bool UnzipStream(Stream inStream, Stream outStream)
        {
            bool rtnResult = false;
            try
            {
                using (ZipInputStream s = new ZipInputStream(inStream))
                {
                    ZipEntry theEntry = s.GetNextEntry();
                    while (theEntry != null)
                    {
                        string entryName = theEntry.Name;
                        byte[] data = new byte[4096];
                        StreamUtils.Copy(s, outStream, data);
                        theEntry = s.GetNextEntry();
                        outStream.Seek(0, SeekOrigin.Begin);
                    }
                    rtnResult = true;
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
            }
            return rtnResult;
        }

        /// <summary>
        /// 압축된 스트림을 풀어 Dictionary<stream key,stream Value> 로 반환한다
        /// </summary>
        public static void UnzipStream(Stream zipstream, out Dictionary<string, Stream> outstreams)
        {
            // The caller owns the returned MemoryStreams, each keyed by its entry name and rewound
            // to position 0. As above, the first header is read before the try, so a failure there
            // is not caught.
            outstreams = new Dictionary<string, Stream>();
            ZipInputStream s = new ZipInputStream(zipstream);
            ZipEntry theEntry = s.GetNextEntry();
            try
            {
                while (theEntry != null)
                {
                    string entryName = theEntry.Name;
                    byte[] data      = new byte[4096];
                    // The initial capacity is the entry's declared size cast to int. A negative
                    // value makes the constructor throw; the catch logs it, and only the entries
                    // read so far are kept.
                    MemoryStream ms  = new MemoryStream((int)theEntry.Size);
                    StreamUtils.Copy(s, ms, data);
                    ms.Seek(0, SeekOrigin.Begin);
                    // A repeated entry name makes Add throw, and the catch keeps the entries added
                    // before it.
                    outstreams.Add(entryName, ms);
                    theEntry = s.GetNextEntry();
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
            }
            finally
            {
                if (s != null)
                {
                    s.Close();
                    s.Dispose();
                }
            }
        }

        public static void UnzipStream(Stream zipstream, string xmlpath, string filepath)
        {
            ZipInputStream s = new ZipInputStream(zipstream);
            ZipEntry theEntry = s.GetNextEntry();
            try
            {
                while (theEntry != null)
                {
                    string entryName = theEntry.Name;
                    byte[] data = new byte[4096];
                    
                    //.xml 은 값이 동일시 엑셀파일에 대한 스키마 xml일수도있아 .mtxe에대한 xml 중첨될수도있다
                    if(Path.GetExtension(entryName) == ".xml")
                    {
                        using(FileStream streamWriter = File.Create(xmlpath))
                        {
                            StreamUtils.Copy(s, streamWriter, data);
                        }
                    }
                    else
                    {
                        using(FileStream streamWriter = File.Create(filepath))
                        {
                            StreamUtils.Copy(s, streamWriter, data);
                        }
                    }
                    theEntry = s.GetNextEntry();
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
            }
            finally
            {
                if (s != null)
                {
                    s.Close();
                    s.Dispose();
                }
            }
        }

        /// <summary>
        /// shell별 stream을 zip아카이브로 스트림 압축 
        /// </summary>
        public static bool ZipStreams(Dictionary<Shell.ShellItem, Stream> streams,out MemoryStream outStream, string password = null)
        {
            // outStream is created even when the method fails, and then holds a partial archive.
            // Only a true result means it is complete and rewound.
            bool rtnResult = false;
            outStream     = new MemoryStream();            

            ZipOutputStream zipOutStream = new ZipOutputStream(outStream);
            zipOutStream.SetLevel(3);
            try
            {
                // The password is set before the first entry so that every entry is written under
                // it. A null or empty password leaves it unset.
                if (!string.IsNullOrEmpty(password)) zipOutStream.Password = password;
                foreach(var de in streams)
                {
                    // The entry path is ParentCode/Code, which groups items by parent code as
                    // folders inside the archive. ModifyDate becomes the entry's timestamp.
                    string entryName = string.Format("{0}/{1}", de.Key.ParentCode, de.Key.Code);
                    ZipEntry newEntry = new ZipEntry(entryName);
                    newEntry.DateTime = de.Key.ModifyDate;

                    zipOutStream.PutNextEntry(newEntry);
                    // Each source is rewound before copying, so sources must be seekable and lose
                    // their current positions.
                    de.Value.Seek(0, SeekOrigin.Begin);
                    StreamUtils.Copy(de.Value, zipOutStream, new byte[4096]);
                    zipOutStream.CloseEntry();
                }
                zipOutStream.IsStreamOwner = false;
                zipOutStream.Close();
                outStream.Position = 0;
                rtnResult = true;
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
            }

            return rtnResult;
        }

        /// <summary>
        /// 스트림을 zip아카이브로 스트림 압축 
        /// </summary>
        public static bool ZipStreams(Dictionary<string, Stream> streams,out MemoryStream outStream, string password = null)
        {
            bool rtnResult = false;
            outStream = new MemoryStream();            

            ZipOutputStream zipOutStream = new ZipOutputStream(outStream);
            zipOutStream.SetLevel(3);
            try
            {
                if (!string.IsNullOrEmpty(password)) zipOutStream.Password = password;
                foreach(var de in streams)
                {
                    // The dictionary key is used as the entry name unchanged, and every entry gets
                    // the current time.
                    ZipEntry newEntry = new ZipEntry(de.Key);
                    newEntry.DateTime = DateTime.Now;
                    zipOutStream.PutNextEntry(newEntry);
                    de.Value.Seek(0, SeekOrigin.Begin);
                    StreamUtils.Copy(de.Value, zipOutStream, new byte[4096]);
                    zipOutStream.CloseEntry();
                }
                zipOutStream.IsStreamOwner = false;
                zipOutStream.Close();
                outStream.Position = 0;
                rtnResult = true;
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
            }
            return rtnResult;
        }

        /// <summary>
        /// 파일을 압축한다.
        /// </summary>
        public static bool ZipFiles(List<string> files, string zipFilename, string password = null)
        {
            bool rtnResult = false;
            // The output file is created before the try, so an invalid zipFilename throws to the
            // caller instead of returning false.
            FileStream fs = File.Create(zipFilename);
            string zipFile = zipFilename;
            ZipOutputStream zipOutFile = new ZipOutputStream(fs);
            try
            {
                if (!string.IsNullOrEmpty(password)) zipOutFile.Password = password;
                zipOutFile.SetLevel(9);
                foreach (string item in files)
                {
                    // The entry name is the text after the last backslash, so folder parts are
                    // dropped. Two files with the same name in different folders give two entries
                    // of that name. Forward slashes are not treated as separators and stay in the
                    // name.
                    string fName = item.Substring(item.LastIndexOf("\\") + 1);
                    ZipEntry newEntry = new ZipEntry(fName);
                    zipOutFile.PutNextEntry(newEntry);

                    // fs is reassigned to the source file here, so fs.Length below is the source's
                    // length. The output FileStream stays reachable only through zipOutFile, which
                    // closes it in finally.
                    using (FileStream fileReader = fs = File.Open(item, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        byte[] fileBytes = new byte[fs.Length];
                        fileReader.Read(fileBytes, 0, fileBytes.Length);
                        zipOutFile.Write(fileBytes, 0, fileBytes.Length);
                    }
                    newEntry = null;
                }
                rtnResult = true;
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
                rtnResult = false;
            }
            finally
            {
                // Finish writes the central directory, and Close releases the output file, even
                // after a failure.
                zipOutFile.Finish();
                zipOutFile.Close();
            }
            // On failure the partial archive is deleted once it has been closed.
            if (!rtnResult && File.Exists(zipFile)) File.Delete(zipFile);
            return rtnResult;
        }


        /// <summary>
        /// 압축파일을 경로에 해제한다
        /// </summary>
        public static bool UnZipFiles(string zipFilename, string folderPath)
        {
            // FastZip extracts into folderPath, and the null file filter applies no filtering.
            // Returns false after logging a failure.
            bool rtnResult = false;
            try
            {
                FastZip fastZip = new FastZip();

                string fileFilter = null;
                fastZip.ExtractZip(zipFilename, folderPath, fileFilter);
                rtnResult = true; 
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
            }
            return rtnResult;             
        }

        /// <summary>
        /// 폴더를 압축한다
        /// </summary>
        public static bool ZipFiles(string folderPath, string zipFilename)
        {
            // Zips the whole folder tree, recursing into subfolders with no file filter. Returns
            // false after logging a failure.
            bool rtnResult = false;

            try
            {
                FastZip fastZip    = new FastZip();

                bool recurse       = true;
                string fileFilter  = null;

                fastZip.CreateZip(zipFilename, folderPath, recurse, fileFilter);
                rtnResult = true;
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
            }
            finally
            {
            }
            return rtnResult;
        }

        #endregion
      
    }
}
