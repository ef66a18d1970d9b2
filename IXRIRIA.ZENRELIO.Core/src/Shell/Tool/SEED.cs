using System;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace IXRIRIA.ZENRELIO.Core.Shell.Tool
{
    /// <summary>
    /// SEED block cipher (128-bit key and block) of the server protocol, in ECB over whole blocks:
    /// the last block is padded with zero bytes, which MTXEncoder.Decrypt strips again. The
    /// cipher itself is BouncyCastle's SeedEngine.
    /// </summary>
    public static class SEED
    {
        private const int BLOCK_SIZE = 16;

        public static byte[] Encrypt(byte[] data, byte[] key)
        {
            return Process(true, data, key);
        }

        public static byte[] Decrypt(byte[] data, byte[] key)
        {
            return Process(false, data, key);
        }

        private static byte[] Process(bool forEncryption, byte[] data, byte[] key)
        {
            byte[] seedKey = new byte[BLOCK_SIZE];
            Array.Copy(key, seedKey, Math.Min(key.Length, BLOCK_SIZE));

            SeedEngine engine = new SeedEngine();
            engine.Init(forEncryption, new KeyParameter(seedKey));

            byte[] output = new byte[(data.Length + BLOCK_SIZE - 1) / BLOCK_SIZE * BLOCK_SIZE];
            Array.Copy(data, output, data.Length);
            for (int offset = 0; offset < output.Length; offset += BLOCK_SIZE)
                engine.ProcessBlock(output, offset, output, offset);
            return output;
        }
    }
}
