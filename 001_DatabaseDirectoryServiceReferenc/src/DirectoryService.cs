namespace Database.DirectoryServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="", ConfigurationName="DirectoryServiceReference.DirectoryService")]
    public interface DirectoryService {
        
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<string>))]
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:DirectoryService/GetFiles", ReplyAction="urn:DirectoryService/GetFilesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<object>))]
        System.IAsyncResult BeginGetFiles(System.Collections.ObjectModel.ObservableCollection<object> files, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<string> EndGetFiles(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:DirectoryService/GetMap", ReplyAction="urn:DirectoryService/GetMapResponse")]
        System.IAsyncResult BeginGetMap(string fileName, System.AsyncCallback callback, object asyncState);
        
        string EndGetMap(System.IAsyncResult result);
    }
}
