// The native MATRIX core client's MTXEncoder coclass, written as a managed class over
// IXRIRIA.ZENRELIO.Core's encoder (SEED, the server protocol's encryption).
using Core = IXRIRIA.ZENRELIO.Core;

namespace MatrixCoreLib
{
    public interface IMTXEncoder
    {
        string DecryptUTF8(string value);
    }

    public class MTXEncoderClass : MTXEncoder
    {
        public string DecryptUTF8(string value)
        {
            return Core.Data.MTXEncoder.Decrypt(Core.Data.enEncodeType.encSEED, value);
        }
    }
}
