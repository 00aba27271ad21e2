/*
 * Computes the standard reflected CRC-32 with polynomial 0xEDB88320. The constructor fills a
 * 256-entry lookup table; ComputeChecksum starts from all ones, folds in one byte per table lookup
 * and inverts the result.
 */
using System;
using System.Text;

namespace soldier
{
    public class Crc32
    {
        private UInt32[] table;

        public UInt32 ComputeChecksum(byte[] bytes)
        {
            UInt32 crc = 0xFFFFFFFF;
            for (int i = 0; i < bytes.Length; ++i)
            {
                // The low byte of the running CRC XOR the input byte selects the entry holding
                // those eight bit steps.
                byte index = (byte)((crc & 0xff) ^ bytes[i]);
                crc = (crc >> 8) ^ table[index];
            }
            return ~crc;
        }

        public byte[] ComputeChecksumBytes(byte[] bytes)
        {
            // The bytes follow BitConverter's machine byte order.
            return BitConverter.GetBytes(ComputeChecksum(bytes));
        }

        public Crc32()
        {
            UInt32 poly = 0xedb88320;
            table = new UInt32[256];
            UInt32 temp = 0;
            for (UInt32 i = 0; i < table.Length; ++i)
            {
                temp = i;
                for (int j = 8; j > 0; --j)
                {
                    if ((temp & 1) == 1)
                    {
                        temp = (temp >> 1) ^ poly;
                    }
                    else
                    {
                        temp >>= 1;
                    }
                }
                table[i] = temp;
            }
        }
    }
}
