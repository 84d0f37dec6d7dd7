namespace Layers.DirectoryServiceReference {
    using System.ServiceModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace = "", ConfigurationName = "DirectoryServiceReference.DirectoryService")]
    public interface DirectoryService {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:DirectoryService/GetFiles", ReplyAction="urn:DirectoryService/GetFilesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<FileInformation>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<object>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(FileInformation))]
        System.IAsyncResult BeginGetFiles(System.Collections.ObjectModel.ObservableCollection<object> files, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<string> EndGetFiles(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:DirectoryService/GetTreeStructure", ReplyAction="urn:DirectoryService/GetTreeStructureResponse")]
        System.IAsyncResult BeginGetTreeStructure(System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<FileInformation> EndGetTreeStructure(System.IAsyncResult result);
    }
}
