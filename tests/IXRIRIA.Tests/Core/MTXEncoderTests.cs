using System.IO;
using System.Text;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.MATRIX6.ExcelModule;
using Xunit;

namespace IXRIRIA.Tests.Core
{
    public class MTXEncoderTests
    {
        [Fact]
        public void EncodingsRoundTripAndHashesAreStable()
        {
            const string text = "SELECT '한글' FROM DUAL";

            string seed = MTXEncoder.Encrypt(enEncodeType.encSEED, text);
            Assert.NotEqual(text, seed);
            Assert.Equal(0, System.Convert.FromBase64String(seed).Length % 16);
            Assert.Equal(text, MTXEncoder.Decrypt(enEncodeType.encSEED, seed));
            Assert.NotEqual(seed, MTXEncoder.Encrypt(enEncodeType.encSEED, text, "0123456789ABCDEF"));
            Assert.Equal(text, MTXEncoder.Decrypt(enEncodeType.encBase64, MTXEncoder.Encrypt(enEncodeType.encBase64, text)));

            Assert.Equal(MTXEncoder.Encrypt(enEncodeType.encMD5, text), MTXEncoder.Encrypt(enEncodeType.encMD5, text));
            Assert.NotEqual(MTXEncoder.Encrypt(enEncodeType.encMD5, text), MTXEncoder.Encrypt(enEncodeType.encMD5, text + " "));
            // The CRC-32 check value of "123456789".
            Assert.Equal("KCBF43926", MTXEncoder.DoHashEx(enEncodeType.encCRC32, "123456789", "K"));

            var zipped = new MemoryStream();
            Assert.True(MTXEncoder.ZipStream(new MemoryStream(Encoding.UTF8.GetBytes(text)), zipped));
            var unzipped = new MemoryStream();
            Assert.True(MTXEncoder.UnzipStream(zipped, unzipped));
            Assert.Equal(text, Encoding.UTF8.GetString(unzipped.ToArray()));
        }

        /// <summary>
        /// 011's uses: its login compares MTX_USER.USER_PWD with the password's HEXA text; its macro API (XAPI)
        /// encrypts and decrypts a value with SaltHashSHA256, which is salted anew each time and gives the value back.
        /// </summary>
        [Fact]
        public void TheLoginsHexPasswordAndTheMacroApisSaltedTextComeBack()
        {
            string stored = MTXEncoder.Encrypt(enEncodeType.HEXA, "pw 비번");
            Assert.Equal("707720EBB984EBB288", stored);
            Assert.Equal("pw 비번", MTXEncoder.Decrypt(enEncodeType.HEXA, stored));

            var api = new XAPI(null);
            string secret = api.Encrypt("<CRUD>한글</CRUD>");
            Assert.NotEqual(secret, api.Encrypt("<CRUD>한글</CRUD>"));
            Assert.Equal("<CRUD>한글</CRUD>", api.Decrypt(secret));
            Assert.Equal(0, api.LastErrorCode);
        }
    }
}
