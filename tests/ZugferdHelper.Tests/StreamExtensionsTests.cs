/*
 * Tests the ReadToEnd stream extension. On a seekable stream it returns every byte from position
 * zero and then restores the earlier position. On a non-seekable GZip stream it returns only the
 * bytes after the current position.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using valmetra.Zugferd.Export;
using Xunit;

namespace valmetra.Zugferd.Tests
{
    public class StreamExtensionsTests
    {
        [Theory]
        [InlineData(4096)]
        [InlineData(5000)]
        public void ReadToEnd_ReadsASeekableStreamFromTheStartAndPutsItBack(int length)
        {
            // The byte cast wraps every 256 values, so the content varies along the whole buffer.
            var bytes = Enumerable.Range(0, length).Select(i => (byte)i).ToArray();
            var stream = new MemoryStream(bytes) { Position = 100 };

            Assert.Equal(bytes, stream.ReadToEnd());
            Assert.Equal(100, stream.Position);
            Assert.Empty(new MemoryStream().ReadToEnd());
        }

        [Fact]
        public void ReadToEnd_ReadsANonSeekableStreamFromWhereItStands()
        {
            var bytes = Enumerable.Range(0, 5000).Select(i => (byte)(i % 7)).ToArray();
            var compressed = new MemoryStream();
            using (var gzip = new GZipStream(compressed, CompressionMode.Compress, true))
            {
                gzip.Write(bytes);
            }

            compressed.Position = 0;
            var stream = new GZipStream(compressed, CompressionMode.Decompress);
            // Decompressing the first 10 bytes moves the stream past them, so the expected result
            // starts at index 10.
            stream.ReadExactly(new byte[10]);

            Assert.Equal(bytes.Skip(10), stream.ReadToEnd());
        }
    }
}
