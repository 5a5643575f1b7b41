/*
 * Tests CapabilitiesQuery on a temporary queue folder that holds Capabilities.xml,
 * PrivateCapabilities.xml and Machine.mmcf. The constructor creates the folder for each test, and
 * Dispose deletes it. The tests check that Execute must come first and run only once, and that
 * reads return the file contents and the last write time of the MMCF file. They also check that
 * items that are switched off, missing, or read after disposal throw.
 */
using System;
using System.IO;
using Print3d;
using Xunit;

namespace Nordeno.BuildProcessor.ClientTools.Tests {
    public sealed class CapabilitiesQueryTests : IDisposable {
        /// <summary>
        /// A fixed local time written as the file's last write time, then compared back through
        /// MmcfTimeModified.
        /// </summary>
        private static readonly DateTime MmcfTime = new DateTime(2024, 5, 6, 7, 8, 9);
        /// <summary>
        /// Each test gets its own folder, because xUnit creates a new class instance for every
        /// test.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory().FullName;

        public CapabilitiesQueryTests() {
            File.WriteAllText(Path.Combine(_folder, "Capabilities.xml"), "capabilities");
            File.WriteAllText(Path.Combine(_folder, "PrivateCapabilities.xml"), "private capabilities");
            File.WriteAllText(Path.Combine(_folder, "Machine.mmcf"), "machine");
            // Set after the file is written, since writing the file updates its time.
            File.SetLastWriteTime(Path.Combine(_folder, "Machine.mmcf"), MmcfTime);
        }

        public void Dispose() {
            // The recursive delete removes the three files together with the folder.
            Directory.Delete(_folder, true);
        }

        private CapabilitiesQuery NewQuery() {
            // All three items are switched on; a test that needs one off switches it off before
            // Execute.
            return new CapabilitiesQuery(new Queue(_folder)) { CapabilitiesEnabled = true, PrivateCapabilitiesEnabled = true, MmcfEnabled = true };
        }

        private static string ReadAll(Stream stream) {
            return new StreamReader(stream).ReadToEnd();
        }

        [Fact]
        public void ReadsTheQueuesDocumentsAndMmcfTime() {
            using (CapabilitiesQuery query = NewQuery()) {
                query.Execute();
                Assert.Equal("capabilities", ReadAll(query.ReadCapabilities()));
                Assert.Equal("private capabilities", ReadAll(query.ReadPrivateCapabilities()));
                Assert.Equal("machine", ReadAll(query.ReadMmcf()));
                Assert.Equal(MmcfTime, query.MmcfTimeModified);
            }
        }

        [Fact]
        public void RefusesReadsBeforeExecuteAndASecondExecute() {
            using (CapabilitiesQuery query = NewQuery()) {
                Assert.Throws<InvalidOperationException>(() => query.ReadCapabilities());
                // The property getter is guarded before Execute, just like the reads.
                Assert.Throws<InvalidOperationException>(() => query.MmcfTimeModified);
                query.Execute();
                // Execute can run only once per query.
                Assert.Throws<InvalidOperationException>(() => query.Execute());
            }
        }

        [Fact]
        public void RefusesUseAfterDispose() {
            CapabilitiesQuery query = NewQuery();
            query.Execute();
            query.Dispose();
            // After Dispose, Execute throws ObjectDisposedException, while a read throws
            // InvalidOperationException instead of returning the earlier result.
            Assert.Throws<ObjectDisposedException>(() => query.Execute());
            Assert.Throws<InvalidOperationException>(() => query.ReadMmcf());
        }

        [Fact]
        public void ReportsAnItemTheQueueDoesNotHave() {
            // Deleted before the query runs, so an item that is switched on is missing from the
            // queue.
            File.Delete(Path.Combine(_folder, "PrivateCapabilities.xml"));
            using (CapabilitiesQuery query = NewQuery()) {
                query.MmcfEnabled = false;
                query.Execute();
                // A missing file and a switched-off item throw the same exception, and neither one
                // blocks the capabilities read.
                Assert.Throws<InvalidOperationException>(() => query.ReadPrivateCapabilities());
                Assert.Throws<InvalidOperationException>(() => query.ReadMmcf());
                Assert.Equal("capabilities", ReadAll(query.ReadCapabilities()));
            }
        }
    }
}
