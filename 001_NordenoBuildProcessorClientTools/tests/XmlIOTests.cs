/*
 * Round-trips a private capabilities document through XmlIO's file, stream and string save
 * methods. Each copy is loaded back and checked for the derived NoMeshSupport flag and the
 * inherited capability list.
 */
using System.IO;
using Nordeno.BuildProcessor.Schemas;
using Xunit;

namespace Nordeno.BuildProcessor.ClientTools.Tests {
    public class XmlIOTests {
        [Fact]
        public void SavesToFileStreamAndStringAndLoadsBack() {
            var saved = new DriverPrivateCapabilities {
                Capabilities = new Capabilities { Items = new[] { new Capability { Id = "SliceFormat", Value = "CLI" } } },
                NoMeshSupport = true
            };

            string path = Path.GetTempFileName();
            try {
                XmlIO.SaveObjectToFile(path, saved);
                AssertLoaded(XmlIO.LoadObjectFromStream<DriverPrivateCapabilities>(File.OpenRead(path)));
            } finally {
                // The temporary file is deleted even when saving or a check fails.
                File.Delete(path);
            }

            var stream = new MemoryStream();
            XmlIO.SaveObjectToStream(stream, saved);
            // The saved bytes go into a new MemoryStream so that loading starts at position 0,
            // since the written stream is left positioned at its end.
            AssertLoaded(XmlIO.LoadObjectFromStream<DriverPrivateCapabilities>(new MemoryStream(stream.ToArray())));

            AssertLoaded(XmlIO.LoadObjectFromString<DriverPrivateCapabilities>(XmlIO.SaveObjectToString(saved)));
        }

        private static void AssertLoaded(DriverPrivateCapabilities loaded) {
            Assert.True(loaded.NoMeshSupport);
            Assert.Equal("CLI", Assert.Single(loaded.Capabilities.Items).Value);
        }
    }
}
