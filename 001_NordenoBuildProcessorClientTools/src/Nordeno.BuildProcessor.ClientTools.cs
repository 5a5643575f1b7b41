using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Linq;
using System.Text;
using System.IO;
using Print3d;
using Nordeno.BuildProcessor.Resources;
using Nordeno.BuildProcessor.Schemas;
namespace Nordeno.BuildProcessor.ClientTools {
    internal static  class CapabilitiesFactory {
        private const string _supportedVersion = KnownDriverCapabilitiesVersion.Schema2016;
        public static bool TryGenerateCapabilities(IEnumerable<string> requestedVersions, OldBPDriverData data, List<DriverIssue> driverIssues, out DriverCapabilities capabilities, out string version) {
            if (requestedVersions == null || !requestedVersions.Contains(_supportedVersion)) {
                capabilities = null;
                version = null;
                return false;
            }
            capabilities = new DriverCapabilities();
            GenerateCapabilitiesForSchema2016(capabilities, data, driverIssues);
            version = _supportedVersion;
            return true;
        }
        public static bool TryGenerateCapabilities(IEnumerable<string> requestedVersions, OldBPDriverData data, List<DriverIssue> driverIssues, out DriverPrivateCapabilities capabilities, out string version) {
            if (requestedVersions == null || !requestedVersions.Contains(_supportedVersion)) {
                capabilities = null;
                version = null;
                return false;
            }
            capabilities = new DriverPrivateCapabilities();
            GenerateCapabilitiesForSchema2016(capabilities, data, driverIssues);
            version = _supportedVersion;
            return true;
        }
        private static void GenerateCapabilitiesForSchema2016(DriverCapabilities formatData, OldBPDriverData data, List<DriverIssue> driverIssues) {
            if (data.CustomCapabilities != null && data.CustomCapabilities.Length > 0) {
                List<Capability> capabilityList = new List<Capability>();
                foreach (CustomCapability item in data.CustomCapabilities)
                    capabilityList.Add(new Capability() {
                        Id = item.Id,
                        Value = item.Value
                    });
                formatData.Capabilities = new Capabilities();
                formatData.Capabilities.Items = capabilityList.ToArray();
            }
            if (driverIssues != null && driverIssues.Count > 0) {
                formatData.DriverIssues = new DriverIssues();
                formatData.DriverIssues.DriverIssue = driverIssues.ToArray();
            }
            if (data.Format3mfData != null) {
                formatData.FileIO = new DriverCapabilitiesFileIO();
                formatData.FileIO.Format3mf = new Format3mf();
                formatData.FileIO.Format3mf.Supported = data.Format3mfData.Supported;
                if (data.Format3mfData.ContentTypes != null)
                    formatData.FileIO.Format3mf.ContentTypes = data.Format3mfData.ContentTypes.Select(s => new Format3mfContentType() {
                        Id = s
                    }).ToArray();
                if (data.Format3mfData.Namespaces != null)
                    formatData.FileIO.Format3mf.Namespaces = data.Format3mfData.Namespaces.Select(s => new Format3mfNamespace() {
                        Id = s
                    }).ToArray();
                if (data.Format3mfData.RelationTypes != null)
                    formatData.FileIO.Format3mf.RelationTypes = data.Format3mfData.RelationTypes.Select(s => new Format3mfRelationType() {
                        Id = s
                    }).ToArray();
            }
            formatData.NonGenericProfiles = data.NonGenericProfiles;
            formatData.NoDefaultProfiles = data.NoDefaultProfiles;
        }
        private static void GenerateCapabilitiesForSchema2016(DriverPrivateCapabilities formatData, OldBPDriverData data, List<DriverIssue> driverIssues) {
            GenerateCapabilitiesForSchema2016((DriverCapabilities)formatData, data, driverIssues);
            formatData.NoMeshSupport = data.NoMeshSupport;
        }
    }
}
namespace Nordeno.BuildProcessor.ClientTools {
    /// <summary>
    ///  Driver capabilities level - type of machine support by the driver
    /// </summary>
    public enum DriverCapabilitiesLevel {
        /// <summary>
        ///  No support (for instance, driver could not determine capabilities)
        /// </summary>
        None,
        /// <summary>
        ///  Emulated support only (determined by using build job file parameters)
        /// </summary>
        Emulated,
        /// <summary>
        ///  Native support (driver attempted to get information directly from a machine)
        /// </summary>
        Native,
    }
}
namespace Nordeno.BuildProcessor.ClientTools {
    public static class KnownDriverCapabilitiesVersion {
        /// <summary>
        ///  Schema defined by the BP team
        /// </summary>
        public const string Schema2016 = "http://schemas.vendor.example/BuildProcessor/2016";
    }
    internal sealed  class CapabilitiesQuery : IDisposable {
        private const string CapabilitiesFileName = "Capabilities.xml";
        private const string PrivateCapabilitiesFileName = "PrivateCapabilities.xml";
        private const string MmcfFileName = "Machine.mmcf";
        private ResourceControl _control;
        private ResourceActionResult _result;
        public CapabilitiesQuery(Queue queue) {
            _control = new ResourceControl(queue);
        }
        /// <summary>
        ///  Releases the query resources
        /// </summary>
        public void Dispose() {
            if (_result != null) {
                _result.Dispose();
                _result = null;
            }
            if (_control != null) {
                _control.Dispose();
                _control = null;
            }
        }
        /// <summary>
        ///  Executes the query
        /// </summary>
        public void Execute() {
            if (_control == null)
                throw new ObjectDisposedException(GetType().Name);
            if (_result != null)
                throw new InvalidOperationException("Query cannot be executed more than once.");
            List<ResourceActionParameter> inputParameters = new List<ResourceActionParameter>();
            if (CapabilitiesEnabled)
                inputParameters.Add(new ResourceActionParameter() {
                    Name = "CapabilitiesFileName",
                    Value = CapabilitiesFileName
                });
            if (PrivateCapabilitiesEnabled)
                inputParameters.Add(new ResourceActionParameter() {
                    Name = "PrivateCapabilitiesFileName",
                    Value = PrivateCapabilitiesFileName
                });
            if (MmcfEnabled)
                inputParameters.Add(new ResourceActionParameter() {
                    Name = "MmcfFileName",
                    Value = MmcfFileName
                });
            ResourceActionOptions actionOptions = new ResourceActionOptions() {
                Action = "Get",
                ResourceName = "Capabilities",
                InputParameters = inputParameters,
                LocalResource = true
            };
            _result = _control.ExecuteAction(actionOptions);
        }
        private void EnsureExecuted() {
            if (_result == null)
                throw new InvalidOperationException("Execute query first.");
        }
        private ResourceActionItem GetOutputItem(string itemName) {
            EnsureExecuted();
            ResourceActionItem outputItem = _result.OutputItems.FirstOrDefault(i => StringComparer.OrdinalIgnoreCase.Equals(i.Name, itemName));
            if (outputItem == null)
                throw new InvalidOperationException(string.Format("Cannot find '{0}' in the build processor capabilities.", itemName));
            return outputItem;
        }
        private Stream ReadOutputItem(string itemName) {
            return GetOutputItem(itemName).Stream;
        }
        /// <summary>
        ///  Gets or sets whether to query driver capabilities.
        /// </summary>
        public bool CapabilitiesEnabled {
            get;
            set;
        }
        /// <summary>
        ///  Reads driver capabilities document.
        /// </summary>
        /// <returns>
        ///  The <see cref="System.IO.Stream"/> containing driver capabilities document;
        /// </returns>
        public Stream ReadCapabilities() {
            return ReadOutputItem(CapabilitiesFileName);
        }
        /// <summary>
        ///  Gets or sets whether to query driver private capabilities.
        /// </summary>
        public bool PrivateCapabilitiesEnabled {
            get;
            set;
        }
        /// <summary>
        ///  Reads driver private capabilities document.
        /// </summary>
        /// <returns>
        ///  The <see cref="System.IO.Stream"/> containing driver private capabilities document;
        /// </returns>
        public Stream ReadPrivateCapabilities() {
            return ReadOutputItem(PrivateCapabilitiesFileName);
        }
        /// <summary>
        ///  Gets or sets whether to query machine MMCF.
        /// </summary>
        public bool MmcfEnabled {
            get;
            set;
        }
        /// <summary>
        ///  Reads machine MMCF document.
        /// </summary>
        /// <returns>
        ///  The <see cref="System.IO.Stream"/> containg the machine MMCF document.
        /// </returns>
        /// <remarks>
        ///  Returned <see cref="System.IO.Stream"/> can be forward-only.
        /// </remarks>
        public Stream ReadMmcf() {
            return ReadOutputItem(MmcfFileName);
        }
        /// <summary>
        ///  Gets MMCF last modified timestamp.
        /// </summary>
        /// <remarks>
        ///  Available only if corresponding MMCF is avaliable via <see cref="ReadMmcf()"/>
        /// </remarks>
        public DateTime MmcfTimeModified {
            get {
                return GetOutputItem(MmcfFileName).TimeModified;
            }
        }
    }
    internal class OldBPDriversKeeper {
        private static object _locker = new object();
        private static OldBPDriversKeeper _instance = null;
        public OldBPDriversDataContainer OldBPDriversDataContainer {
            get;
            private set;
        }
        public static OldBPDriversKeeper Instance {
            get {
                if (_instance == null) {
                    lock (_locker) {
                        if (_instance == null)
                            _instance = new OldBPDriversKeeper();
                    }
                }
                return _instance;
            }
        }
        private OldBPDriversKeeper() {
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetAssembly(GetType());
            string resourceName = asm.GetManifestResourceNames().First(n => n.EndsWith("BPDatabase.xml", StringComparison.OrdinalIgnoreCase));
            Stream resourceStream = asm.GetManifestResourceStream(resourceName);
            OldBPDriversDataContainer = XmlIO.LoadObjectFromStream<OldBPDriversDataContainer>(resourceStream);
        }
    }
    internal static class XmlIO {
        private static readonly Encoding _defaultEncoding = new UTF8Encoding(encoderShouldEmitUTF8Identifier: true, throwOnInvalidBytes: true);
        /// <summary>
        ///  Saves object to the file using UTF8 encoding
        /// </summary>
        /// <param name="path"> The path to the file to save to. </param>
        /// <param name="obj"> The object to be saved. </param>
        public static void SaveObjectToFile(string path, object obj) {
            using (var writer = new StreamWriter(path, false, _defaultEncoding)) {
                SaveObject(writer, obj);
            }
        }
        /// <summary>
        ///  Saves object to the stream (overwrites stream content).
        /// </summary>
        /// <param name="stream"> The stream to save to. Use UTF8 encoding. </param>
        /// <param name="obj"> The object to be saved. </param>
        public static void SaveObjectToStream(Stream stream, object obj) {
            using (var writer = new StreamWriter(stream, _defaultEncoding)) {
                SaveObject(writer, obj);
            }
        }
        /// <summary>
        ///  Saves object to the stream as a string
        /// </summary>
        /// <param name="obj">The object to be saved.</param>
        /// <returns>
        ///  String containing serialized object.
        /// </returns>
        public static string SaveObjectToString(object obj) {
            using (var stringWriter = new StringWriter(System.Globalization.CultureInfo.InvariantCulture)) {
                SaveObject(stringWriter, obj);
                stringWriter.Flush();
                return stringWriter.ToString();
            }
        }
        private static void SaveObject(TextWriter writer, object obj) {
            XmlSerializer xmlSerializer = new XmlSerializer(obj.GetType());
            xmlSerializer.Serialize(writer, obj);
        }
        /// <summary>
        ///  Loads object from string.
        /// </summary>
        /// <typeparam name="T"> The expected type. </typeparam>
        /// <param name="xmlContent"> XML content to parse. </param>
        /// <returns>
        ///  Deserialized object.
        /// </returns>
        public static T LoadObjectFromString<T>(string xmlContent) {
            using (var stringReader = new StringReader(xmlContent)) {
                return LoadObject<T>(stringReader);
            }
        }
        /// <summary>
        ///  Loads object from stream.
        /// </summary>
        /// <typeparam name="T"> The expected type. </typeparam>
        /// <param name="stream"> XML content stream to parse. </param>
        /// <returns>
        ///  Deserialized object.
        /// </returns>
        public static T LoadObjectFromStream<T>(Stream stream) {
            using (var streamReader = new StreamReader(stream, detectEncodingFromByteOrderMarks: true)) {
                return LoadObject<T>(streamReader);
            }
        }
        private static T LoadObject<T>(TextReader reader) {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            return (T)xmlSerializer.Deserialize(reader);
        }
    }
}
namespace Nordeno.BuildProcessor.ClientTools {
    public enum DriverCapabilitiesItemType {
        Capabilities,
        PrivateCapabilities,
    }
}
namespace Nordeno.BuildProcessor.ClientTools {
    internal static  class KnownDriverPropertyName {
        /// <summary>
        ///  Driver property containing driver capabilities / private capabilities as a XML string.
        /// </summary>
        public const string Capabilities = "BP.Capabilities";
    }
    public interface ILicenseManager {
        IEnumerable<int> GetAvailableLicenses(IEnumerable<int> moduleIds, Version productVersion);
    }
    internal static  class PublicKey {
        public const string Value = ", PublicKey=002400000480000094000000060200000024000052534131000400000100010003b5d2c4ec005b96bccf34a2bc73fa13aa290656d046fd868feec80ecaa08f354de2281ac6d5fbc7c45e0e901a2168a5bb9a315ca25935c04d9e882dabd9fd481971ce6409e911831d3b9a2cc94c1c9e1a38a14165a12113f5637e1fc7a2a0601637534167d2e3063dc1b723140bbd8c3db8cfd8b81e74d58e707550e60f66b6";
    }
}
namespace Nordeno.BuildProcessor.Schemas {
    [GeneratedCode("xsd", "4.6.81.0")]
    [Serializable]
    [XmlType(Namespace = "http://schemas.vendor.example/BuildProcessor/2016")]
    public enum DriverIssueId {
        Licensing,
        Configuration,
        Other,
    }
    [GeneratedCode("xsd", "4.6.81.0")]
    [Serializable]
    [XmlType(Namespace = "http://schemas.vendor.example/BuildProcessor/2016")]
    public enum DriverIssueSeverity {
        Information,
        Warning,
        Critical,
    }
}
