/*
 * Checks that the CRC-32 class gives the standard check value for "123456789", and checks what the
 * FF7Exception thrown by CEventList.AddressOf reports.
 */
using System.Text;
using Xunit;

namespace soldier.Tests
{
    /// <summary>
    /// The CRC-32 and the error reporting.
    /// </summary>
    public class CoreTests
    {
        [Fact]
        public void Crc32_GivesTheStandardCheckValue()
        {
            Crc32 _crc = new Crc32();
            byte[] _data = Encoding.ASCII.GetBytes("123456789");

            Assert.Equal(0xCBF43926u, _crc.ComputeChecksum(_data));
            // These are the same checksum bytes in little-endian order.
            Assert.Equal(new byte[] { 0x26, 0x39, 0xF4, 0xCB }, _crc.ComputeChecksumBytes(_data));
            Assert.Equal(0u, _crc.ComputeChecksum(new byte[0]));
        }

        [Fact]
        public void FF7Exception_ReportsItsCodeAndOrigin()
        {
            // An empty list holds no event, so looking up Id 1 throws.
            FF7Exception _ex = Assert.Throws<FF7Exception>(() => new CEventList().AddressOf(1));

            Assert.Equal(eErrorCodes.NO_ERROR, _ex.ErrorCode);
            Assert.Equal("Event not found!", _ex.Message);
            // Only the class and method prefix of Origin is checked, not what follows the colon.
            Assert.StartsWith("soldier.CEventList.AddressOf:", _ex.Origin);
        }
    }
}
