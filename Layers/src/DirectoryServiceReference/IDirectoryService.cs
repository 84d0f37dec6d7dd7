namespace Layers.DirectoryServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DirectoryServiceReference.IDirectoryService")]
    public interface IDirectoryService {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IDirectoryService/GetFiles", ReplyAction="http://tempuri.org/IDirectoryService/GetFilesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Layers.DirectoryServiceReference.FileInformation))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<Layers.DirectoryServiceReference.FileInformation>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<object>))]
        System.IAsyncResult BeginGetFiles(System.Collections.ObjectModel.ObservableCollection<object> files, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<string> EndGetFiles(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IDirectoryService/GetTreeStructure", ReplyAction="http://tempuri.org/IDirectoryService/GetTreeStructureResponse")]
        System.IAsyncResult BeginGetTreeStructure(System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<Layers.DirectoryServiceReference.FileInformation> EndGetTreeStructure(System.IAsyncResult result);
    }
}
