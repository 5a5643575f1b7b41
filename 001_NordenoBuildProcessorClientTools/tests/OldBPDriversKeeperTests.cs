/*
 * Checks the embedded old-driver database that the singleton keeper loads. It must hold two
 * entries: the first with custom capabilities and 3MF relation types, and the second without mesh
 * support.
 */
using Nordeno.BuildProcessor.Schemas;
using Xunit;

namespace Nordeno.BuildProcessor.ClientTools.Tests {
    public class OldBPDriversKeeperTests {
        [Fact]
        public void LoadsTheEmbeddedDatabase() {
            OldBPDriverData[] entries = OldBPDriversKeeper.Instance.OldBPDriversDataContainer.OldBPDriverData;

            Assert.Equal(2, entries.Length);
            Assert.NotEmpty(entries[0].CustomCapabilities);
            Assert.True(entries[0].Format3mfData.Supported);
            Assert.NotEmpty(entries[0].Format3mfData.RelationTypes);
            Assert.True(entries[1].NoMeshSupport);
        }
    }
}
