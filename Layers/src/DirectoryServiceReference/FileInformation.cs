namespace Layers.DirectoryServiceReference {
    
    
    [System.Runtime.Serialization.DataContractAttribute(Name="FileInformation")]
    public partial class FileInformation {
    }
}
