/*
 * Runs a capabilities query on the queue folder named on the command line and prints the parsed
 * capabilities, the private capabilities and the MMCF text. It then turns every entry of the
 * embedded old-driver database into both capability documents and prints each one as XML. The
 * query must be executed before any of its reads, and it is disposed once the three reads are
 * done. The database loop does not use the query at all.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nordeno.BuildProcessor.ClientTools;
using Nordeno.BuildProcessor.Schemas;
using Print3d;

namespace Nordeno.BuildProcessor.ClientTools.Example {
    /// <summary>
    ///  Queries the queue folder given as the argument for its documents, then generates the
    ///  capabilities of each entry of the old-driver database.
    /// </summary>
    internal static class Program {
        private static int Main(string[] args) {
            // Exactly one argument is accepted. Any other count prints the usage line and exits
            // with code 2, which keeps 0 for a completed run.
            if (args.Length != 1) {
                Console.Error.WriteLine("usage: Nordeno.BuildProcessor.ClientTools.Example <queue folder>");
                return 2;
            }
            // All three items are switched on before Execute. The query tests show that reading an
            // item that was switched off, or that the folder lacks, throws
            // InvalidOperationException.
            using (var query = new CapabilitiesQuery(new Queue(args[0])) { CapabilitiesEnabled = true, PrivateCapabilitiesEnabled = true, MmcfEnabled = true }) {
                query.Execute();
                PrintCapabilities("Capabilities", XmlIO.LoadObjectFromStream<DriverCapabilities>(query.ReadCapabilities()));
                // Kept in a variable because NoMeshSupport exists only on the private type, while
                // PrintCapabilities takes it as its base DriverCapabilities.
                DriverPrivateCapabilities privateCapabilities = XmlIO.LoadObjectFromStream<DriverPrivateCapabilities>(query.ReadPrivateCapabilities());
                PrintCapabilities("Private capabilities", privateCapabilities);
                Console.WriteLine("  no mesh support: {0}", privateCapabilities.NoMeshSupport);
                // MmcfTimeModified is read only after Execute, because the query tests show its
                // getter throws before then.
                using (var reader = new StreamReader(query.ReadMmcf()))
                    Console.WriteLine("MMCF, modified {0:s}:{1}{2}", query.MmcfTimeModified, Environment.NewLine, reader.ReadToEnd());
            }
            // Only the 2016 schema is requested, so when generation succeeds, version comes back
            // as that schema, and on a refusal it comes back null.
            string[] versions = { KnownDriverCapabilitiesVersion.Schema2016 };
            OldBPDriverData[] entries = OldBPDriversKeeper.Instance.OldBPDriversDataContainer.OldBPDriverData;
            for (int i = 0; i < entries.Length; i++) {
                // The returned bool is not checked. Each call gets a fresh empty issue list, and
                // the factory tests show an empty list leaves DriverIssues null.
                CapabilitiesFactory.TryGenerateCapabilities(versions, entries[i], new List<DriverIssue>(), out DriverCapabilities capabilities, out string version);
                // Reuses and overwrites version from the first call. Both calls request the same
                // versions and read the same entry.
                CapabilitiesFactory.TryGenerateCapabilities(versions, entries[i], new List<DriverIssue>(), out DriverPrivateCapabilities privateCapabilities, out version);
                // Entries are numbered from 1 for display.
                Console.WriteLine("Old-driver entry {0}, {1}:", i + 1, version);
                Console.WriteLine(XmlIO.SaveObjectToString(capabilities));
                Console.WriteLine(XmlIO.SaveObjectToString(privateCapabilities));
            }
            return 0;
        }

        /// <summary>
        /// Prints capability pairs, issues, 3MF support with its content types, and the two profile
        /// flags. Generated documents leave missing parts null, so each part that may be null is
        /// treated as empty or skipped.
        /// </summary>
        private static void PrintCapabilities(string title, DriverCapabilities capabilities) {
            Console.WriteLine("{0}:", title);
            // The fallback to an empty array makes a missing Capabilities element or Items list
            // print nothing instead of throwing.
            foreach (Capability capability in capabilities.Capabilities?.Items ?? new Capability[0])
                Console.WriteLine("  {0} = {1}", capability.Id, capability.Value);
            foreach (DriverIssue issue in capabilities.DriverIssues?.DriverIssue ?? new DriverIssue[0])
                Console.WriteLine("  issue: {0} ({1})", issue.Id, issue.Severity);
            // Only the content types of the 3MF section are printed; its namespaces and relation
            // types are not.
            Format3mf format3mf = capabilities.FileIO?.Format3mf;
            if (format3mf != null)
                Console.WriteLine("  3MF supported: {0}; content types: {1}", format3mf.Supported, string.Join(", ", (format3mf.ContentTypes ?? new Format3mfContentType[0]).Select(c => c.Id)));
            Console.WriteLine("  non-generic profiles: {0}; no default profiles: {1}", capabilities.NonGenericProfiles, capabilities.NoDefaultProfiles);
        }
    }
}
