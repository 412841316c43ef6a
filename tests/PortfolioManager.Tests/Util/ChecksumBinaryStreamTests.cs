using System.IO;
using Xunit;

namespace PortfolioManager.Tests.Util
{
    public class ChecksumBinaryStreamTests
    {
        private static byte[] WriteSection(long number)
        {
            var memory = new MemoryStream();
            using (var payload = new StateWriter())
            using (var stream = new ChecksumBinaryStream(memory))
            {
                payload.WriteLength(number);
                payload.Flush();
                ((IBinaryStore)stream).WriteBytes(payload.ReadAllBytes());
            }
            return memory.ToArray();
        }

        [Fact]
        public void SectionReadsBackThroughItsChecksum()
        {
            using (var stream = new ChecksumBinaryStream(new MemoryStream(WriteSection(1234567890123L))))
            using (var section = stream.ReadNested())
            {
                Assert.Equal(1234567890123L, section.ReadOffset());
            }
        }

        [Fact]
        public void DamagedSectionIsRefused()
        {
            var bytes = WriteSection(42);
            // The payload follows the checksum and the length (4 + 4 bytes).
            bytes[8] ^= 0xFF;

            using (var stream = new ChecksumBinaryStream(new MemoryStream(bytes)))
            {
                Assert.Throws<InvalidDataException>(() => stream.ReadNested());
            }
        }
    }
}
