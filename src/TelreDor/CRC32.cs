/*
 * Computes the standard reflected CRC-32 of a file stream: the constructor builds a 256-entry
 * lookup table once, then GetCrc32 folds each byte through it.
 */
using System.IO;

namespace TelreDor
{
    public class CRC32
    {
        uint[] crc32Table;

        private const int BUFFER_SIZE = 1024;

        /// <summary>
        /// Reads from the stream's current position to its end; an empty remainder returns
        /// ~uint.MaxValue, which is 0.
        /// </summary>
        public uint GetCrc32(FileStream stream)
        {
            uint result = uint.MaxValue;
            byte[] buffer = new byte[BUFFER_SIZE];

            var bytesRead = BUFFER_SIZE;
            bytesRead = stream.Read(buffer, 0, BUFFER_SIZE);

            while (bytesRead > 0)
            {
                for (int i = 0; i < bytesRead; i++)
                {
                    // The low byte of the register XOR the input byte picks the table entry; for
                    // the bytes "123456789" the returned value is 0xCBF43926.
                    result = (uint)((result >> 8) ^ crc32Table[(buffer[i] ^ result) & 0xff]);
                }
                bytesRead = stream.Read(buffer, 0, BUFFER_SIZE);
            }

            return ~result;
        }

        public CRC32()
        {
            uint POLY_CONSTANT = 0xEDB88320;

            crc32Table = new uint[256];

            for (uint i = 0; i < 256; i++)
            {
                uint crc = i;

                for (uint j = 8; j > 0; j--)
                {
                    if ((crc & 1) == 1)
                    {
                        crc = (crc >> 1) ^ POLY_CONSTANT;
                    }
                    else
                    {
                        crc >>= 1;
                    }
                }

                crc32Table[i] = crc;
            }
        }
    }
}
