using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
namespace Nordeno.BuildProcessor.Schemas {
    [GeneratedCode("xsd", "4.6.81.0")]
    [Serializable]
    [XmlType(Namespace = "http://schemas.vendor.example/BuildProcessor/2016")]
    [XmlRoot(Namespace = "http://schemas.vendor.example/BuildProcessor/2016", IsNullable = false)]
    public class DriverCapabilities {
        public Capabilities Capabilities { get; set; }
        public DriverIssues DriverIssues { get; set; }
        public DriverCapabilitiesFileIO FileIO { get; set; }
        public bool NonGenericProfiles { get; set; }
        public bool NoDefaultProfiles { get; set; }
    }
    [GeneratedCode("xsd", "4.6.81.0")]
    [Serializable]
    [XmlType(Namespace = "http://schemas.vendor.example/BuildProcessor/2016")]
    [XmlRoot(Namespace = "http://schemas.vendor.example/BuildProcessor/2016", IsNullable = false)]
    public class DriverPrivateCapabilities : DriverCapabilities {
        public bool NoMeshSupport { get; set; }
    }
    [GeneratedCode("xsd", "4.6.81.0")]
    [Serializable]
    [XmlType(Namespace = "http://schemas.vendor.example/BuildProcessor/2016")]
    public class Capabilities {
        [XmlElement("Capability")]
        public Capability[] Items { get; set; }
    }
    [GeneratedCode("xsd", "4.6.81.0")]
    [Serializable]
    [XmlType(Namespace = "http://schemas.vendor.example/BuildProcessor/2016")]
    public class Capability {
        [XmlAttribute]
        public string Id { get; set; }
        [XmlAttribute]
        public string Value { get; set; }
    }
    [GeneratedCode("xsd", "4.6.81.0")]
    [Serializable]
    [XmlType(Namespace = "http://schemas.vendor.example/BuildProcessor/2016")]
    public class DriverIssues {
        [XmlElement("DriverIssue")]
        public DriverIssue[] DriverIssue { get; set; }
    }
    [GeneratedCode("xsd", "4.6.81.0")]
    [Serializable]
    [XmlType(Namespace = "http://schemas.vendor.example/BuildProcessor/2016")]
    public class DriverIssue {
        [XmlAttribute]
        public DriverIssueId Id { get; set; }
        [XmlAttribute]
        public DriverIssueSeverity Severity { get; set; }
    }
    [GeneratedCode("xsd", "4.6.81.0")]
    [Serializable]
    [XmlType(Namespace = "http://schemas.vendor.example/BuildProcessor/2016")]
    public class DriverCapabilitiesFileIO {
        public Format3mf Format3mf { get; set; }
    }
    [GeneratedCode("xsd", "4.6.81.0")]
    [Serializable]
    [XmlType(Namespace = "http://schemas.vendor.example/BuildProcessor/2016")]
    public class Format3mf {
        [XmlAttribute]
        public bool Supported { get; set; }
        [XmlArrayItem("ContentType")]
        public Format3mfContentType[] ContentTypes { get; set; }
        [XmlArrayItem("Namespace")]
        public Format3mfNamespace[] Namespaces { get; set; }
        [XmlArrayItem("RelationType")]
        public Format3mfRelationType[] RelationTypes { get; set; }
    }
    [GeneratedCode("xsd", "4.6.81.0")]
    [Serializable]
    [XmlType(Namespace = "http://schemas.vendor.example/BuildProcessor/2016")]
    public class Format3mfContentType {
        [XmlAttribute]
        public string Id { get; set; }
    }
    [GeneratedCode("xsd", "4.6.81.0")]
    [Serializable]
    [XmlType(Namespace = "http://schemas.vendor.example/BuildProcessor/2016")]
    public class Format3mfNamespace {
        [XmlAttribute]
        public string Id { get; set; }
    }
    [GeneratedCode("xsd", "4.6.81.0")]
    [Serializable]
    [XmlType(Namespace = "http://schemas.vendor.example/BuildProcessor/2016")]
    public class Format3mfRelationType {
        [XmlAttribute]
        public string Id { get; set; }
    }
    [GeneratedCode("xsd", "4.6.81.0")]
    [Serializable]
    [XmlType(Namespace = "http://schemas.vendor.example/BuildProcessor/2016")]
    [XmlRoot(Namespace = "http://schemas.vendor.example/BuildProcessor/2016", IsNullable = false)]
    public class OldBPDriversDataContainer {
        [XmlElement("OldBPDriverData")]
        public OldBPDriverData[] OldBPDriverData { get; set; }
    }
    [GeneratedCode("xsd", "4.6.81.0")]
    [Serializable]
    [XmlType(Namespace = "http://schemas.vendor.example/BuildProcessor/2016")]
    public class OldBPDriverData {
        [XmlArrayItem("CustomCapability")]
        public CustomCapability[] CustomCapabilities { get; set; }
        public Format3mfData Format3mfData { get; set; }
        public bool NonGenericProfiles { get; set; }
        public bool NoDefaultProfiles { get; set; }
        public bool NoMeshSupport { get; set; }
    }
    [GeneratedCode("xsd", "4.6.81.0")]
    [Serializable]
    [XmlType(Namespace = "http://schemas.vendor.example/BuildProcessor/2016")]
    public class CustomCapability {
        [XmlAttribute]
        public string Id { get; set; }
        [XmlAttribute]
        public string Value { get; set; }
    }
    [GeneratedCode("xsd", "4.6.81.0")]
    [Serializable]
    [XmlType(Namespace = "http://schemas.vendor.example/BuildProcessor/2016")]
    public class Format3mfData {
        [XmlAttribute]
        public bool Supported { get; set; }
        [XmlArrayItem("ContentType")]
        public string[] ContentTypes { get; set; }
        [XmlArrayItem("Namespace")]
        public string[] Namespaces { get; set; }
        [XmlArrayItem("RelationType")]
        public string[] RelationTypes { get; set; }
    }
}
