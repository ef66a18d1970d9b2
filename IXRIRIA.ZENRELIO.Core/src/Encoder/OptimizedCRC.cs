namespace IXRIRIA.ZENRELIO.Core.Encoder
{
    /// <summary>
    /// CRC-32 (IEEE 802.3, reflected polynomial 0xEDB88320) over a table, updated block by block.
    /// Value is the finished checksum of everything passed so far.
    /// </summary>
    public class OptimizedCRC
    {
        private static readonly uint[] _table = CreateTable();
        private uint _crc = 0xFFFFFFFF;

        public int Value
        {
            get { return (int)~_crc; }
        }

        public void Update(byte[] data, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++)
                _crc = _table[(_crc ^ data[i]) & 0xFF] ^ (_crc >> 8);
        }

        private static uint[] CreateTable()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                table[n] = c;
            }
            return table;
        }
    }
}
