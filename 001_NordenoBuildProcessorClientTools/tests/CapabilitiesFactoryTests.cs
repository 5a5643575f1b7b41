/*
 * Checks both overloads of CapabilitiesFactory.TryGenerateCapabilities. They must pick the 2016
 * schema out of a list of requested versions and copy the old-driver data and the given issues
 * into the document. A null or unknown request must give false with null outputs, and empty or
 * absent input parts must leave the matching document parts null.
 */
using System.Collections.Generic;
using Nordeno.BuildProcessor.ClientTools;
using Nordeno.BuildProcessor.Schemas;
using Xunit;

namespace Nordeno.BuildProcessor.ClientTools.Tests {
    public class CapabilitiesFactoryTests {
        /// <summary>
        /// Shared request list that names only the 2016 schema.
        /// </summary>
        private static readonly string[] Schema2016 = { KnownDriverCapabilitiesVersion.Schema2016 };

        [Fact]
        public void GeneratesCapabilitiesAndPrivateCapabilitiesForSchema2016() {
            // One value per list lets each part be matched with Assert.Single. NoDefaultProfiles
            // stays false, which checks that false is copied too.
            var data = new OldBPDriverData {
                CustomCapabilities = new[] { new CustomCapability { Id = "SliceFormat", Value = "CLI" } },
                Format3mfData = new Format3mfData { Supported = true, ContentTypes = new[] { "model" }, Namespaces = new[] { "core" }, RelationTypes = new[] { "start" } },
                NonGenericProfiles = true,
                NoMeshSupport = true
            };
            // The issue must come out in DriverIssues with its severity unchanged.
            var issues = new List<DriverIssue> { new DriverIssue { Id = DriverIssueId.Licensing, Severity = DriverIssueSeverity.Critical } };

            // The unknown "other" comes first, so the test shows that the factory skips a version
            // it does not know and reports the 2016 one it chose.
            Assert.True(CapabilitiesFactory.TryGenerateCapabilities(new[] { "other", KnownDriverCapabilitiesVersion.Schema2016 }, data, issues, out DriverCapabilities capabilities, out string version));
            Assert.Equal(KnownDriverCapabilitiesVersion.Schema2016, version);
            Assert.Equal("SliceFormat", Assert.Single(capabilities.Capabilities.Items).Id);
            Assert.Equal("CLI", capabilities.Capabilities.Items[0].Value);
            Assert.Equal(DriverIssueSeverity.Critical, Assert.Single(capabilities.DriverIssues.DriverIssue).Severity);
            Assert.True(capabilities.FileIO.Format3mf.Supported);
            // Each string in a Format3mfData list becomes an object whose Id carries that string;
            // for example "model" becomes a content type with Id "model".
            Assert.Equal("model", Assert.Single(capabilities.FileIO.Format3mf.ContentTypes).Id);
            Assert.Equal("core", Assert.Single(capabilities.FileIO.Format3mf.Namespaces).Id);
            Assert.Equal("start", Assert.Single(capabilities.FileIO.Format3mf.RelationTypes).Id);
            Assert.True(capabilities.NonGenericProfiles);
            Assert.False(capabilities.NoDefaultProfiles);

            // The private overload gets the same data and also copies NoMeshSupport, besides the
            // shared parts checked below.
            Assert.True(CapabilitiesFactory.TryGenerateCapabilities(Schema2016, data, issues, out DriverPrivateCapabilities privateCapabilities, out version));
            Assert.Equal(KnownDriverCapabilitiesVersion.Schema2016, version);
            Assert.True(privateCapabilities.NoMeshSupport);
            Assert.Equal("SliceFormat", Assert.Single(privateCapabilities.Capabilities.Items).Id);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("http://schemas.vendor.example/BuildProcessor/2015")]
        public void RefusesAnyOtherRequestedVersion(string requested) {
            // null covers an absent request list, and the 2015 URI covers a version that is not
            // supported.
            string[] versions = requested == null ? null : new[] { requested };
            var data = new OldBPDriverData { NoMeshSupport = true };

            // Both overloads must return false and set both out values to null, even when the
            // issue list is null.
            Assert.False(CapabilitiesFactory.TryGenerateCapabilities(versions, data, null, out DriverCapabilities capabilities, out string version));
            Assert.Null(capabilities);
            Assert.Null(version);
            Assert.False(CapabilitiesFactory.TryGenerateCapabilities(versions, data, null, out DriverPrivateCapabilities privateCapabilities, out version));
            Assert.Null(privateCapabilities);
            Assert.Null(version);
        }

        [Fact]
        public void LeavesMissingPartsUnset() {
            // An empty CustomCapabilities array and an empty issue list give null Capabilities and
            // DriverIssues rather than empty elements. A null Format3mfData gives a null FileIO.
            var empty = new OldBPDriverData { CustomCapabilities = new CustomCapability[0] };
            Assert.True(CapabilitiesFactory.TryGenerateCapabilities(Schema2016, empty, new List<DriverIssue>(), out DriverCapabilities capabilities, out _));
            Assert.Null(capabilities.Capabilities);
            Assert.Null(capabilities.DriverIssues);
            Assert.Null(capabilities.FileIO);

            // Format3mfData without lists still yields FileIO with Supported copied, while each
            // missing list stays null. The null issue list gives null DriverIssues.
            var without3mfLists = new OldBPDriverData { Format3mfData = new Format3mfData { Supported = true } };
            Assert.True(CapabilitiesFactory.TryGenerateCapabilities(Schema2016, without3mfLists, null, out capabilities, out _));
            Assert.Null(capabilities.Capabilities);
            Assert.Null(capabilities.DriverIssues);
            Assert.True(capabilities.FileIO.Format3mf.Supported);
            Assert.Null(capabilities.FileIO.Format3mf.ContentTypes);
            Assert.Null(capabilities.FileIO.Format3mf.Namespaces);
            Assert.Null(capabilities.FileIO.Format3mf.RelationTypes);
        }
    }
}
