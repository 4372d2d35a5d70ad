namespace Detector_Tools.DT_WS {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="DTInterimSoap", Namespace="http://localhost/DetectorToolsWS/DTInterim.asmx")]
    public class DTInterim : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private System.Threading.SendOrPostCallback ServiceVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAssembledSoftwareFileOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGarmevikSoftwareVersionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGarmevikSoftwareFilesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGarmevikSoftwareDirectoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDatabaseFileOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDatabaseRMQFileOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDatabaseRMQFileVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback ValidateSerialNumberOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateVersionsOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;

        /// <remarks/>
        public DTInterim() {
        }

        /// <remarks/>
        public new string Url {
            get {
                return null;
            }
            set {
            }
        }

        /// <remarks/>
        public new bool UseDefaultCredentials {
            get {
                return false;
            }
            set {
            }
        }

        /// <remarks/>
        public event ServiceVersionCompletedEventHandler ServiceVersionCompleted;
        
        /// <remarks/>
        public event GetAssembledSoftwareFileCompletedEventHandler GetAssembledSoftwareFileCompleted;
        
        /// <remarks/>
        public event GetGarmevikSoftwareVersionsCompletedEventHandler GetGarmevikSoftwareVersionsCompleted;
        
        /// <remarks/>
        public event GetGarmevikSoftwareFilesCompletedEventHandler GetGarmevikSoftwareFilesCompleted;
        
        /// <remarks/>
        public event GetGarmevikSoftwareDirectoryCompletedEventHandler GetGarmevikSoftwareDirectoryCompleted;
        
        /// <remarks/>
        public event GetDatabaseFileCompletedEventHandler GetDatabaseFileCompleted;
        
        /// <remarks/>
        public event GetDatabaseRMQFileCompletedEventHandler GetDatabaseRMQFileCompleted;
        
        /// <remarks/>
        public event GetDatabaseRMQFileVersionCompletedEventHandler GetDatabaseRMQFileVersionCompleted;
        
        /// <remarks/>
        public event ValidateSerialNumberCompletedEventHandler ValidateSerialNumberCompleted;
        
        /// <remarks/>
        public event UpdateVersionsCompletedEventHandler UpdateVersionsCompleted;

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DetectorToolsWS/DTInterim.asmx/ServiceVersion", RequestNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", ResponseNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ServiceVersion() {
            return null;
        }

        /// <remarks/>
        public void ServiceVersionAsync() {
        }

        /// <remarks/>
        public void ServiceVersionAsync(object userState) {
        }
        
        private void OnServiceVersionOperationCompleted(object arg) {
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DetectorToolsWS/DTInterim.asmx/GetAssembledSoftwareFile", RequestNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", ResponseNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAssembledSoftwareFile(string strDeviceName, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] ref byte[] byteFile) {
            return null;
        }

        /// <remarks/>
        public void GetAssembledSoftwareFileAsync(string strDeviceName, byte[] byteFile) {
        }

        /// <remarks/>
        public void GetAssembledSoftwareFileAsync(string strDeviceName, byte[] byteFile, object userState) {
        }
        
        private void OnGetAssembledSoftwareFileOperationCompleted(object arg) {
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DetectorToolsWS/DTInterim.asmx/GetGarmevikSoftwareVersions", RequestNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", ResponseNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetGarmevikSoftwareVersions(ref string strCSVVersions) {
            return null;
        }

        /// <remarks/>
        public void GetGarmevikSoftwareVersionsAsync(string strCSVVersions) {
        }

        /// <remarks/>
        public void GetGarmevikSoftwareVersionsAsync(string strCSVVersions, object userState) {
        }
        
        private void OnGetGarmevikSoftwareVersionsOperationCompleted(object arg) {
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DetectorToolsWS/DTInterim.asmx/GetGarmevikSoftwareFiles", RequestNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", ResponseNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetGarmevikSoftwareFiles(byte bFileType, byte bMajor, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] ref byte[] byteEncFile) {
            return null;
        }

        /// <remarks/>
        public void GetGarmevikSoftwareFilesAsync(byte bFileType, byte bMajor, byte[] byteEncFile) {
        }

        /// <remarks/>
        public void GetGarmevikSoftwareFilesAsync(byte bFileType, byte bMajor, byte[] byteEncFile, object userState) {
        }
        
        private void OnGetGarmevikSoftwareFilesOperationCompleted(object arg) {
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DetectorToolsWS/DTInterim.asmx/GetGarmevikSoftwareDirectory", RequestNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", ResponseNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetGarmevikSoftwareDirectory(byte bFileType, byte bMajor, int nSection, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] ref byte[] baEncData) {
            return null;
        }

        /// <remarks/>
        public void GetGarmevikSoftwareDirectoryAsync(byte bFileType, byte bMajor, int nSection, byte[] baEncData) {
        }

        /// <remarks/>
        public void GetGarmevikSoftwareDirectoryAsync(byte bFileType, byte bMajor, int nSection, byte[] baEncData, object userState) {
        }
        
        private void OnGetGarmevikSoftwareDirectoryOperationCompleted(object arg) {
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DetectorToolsWS/DTInterim.asmx/GetDatabaseFile", RequestNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", ResponseNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDatabaseFile(int nDBValidationType, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] ref byte[] byteEncFile, ref string strEncCurrentDBDate) {
            return null;
        }

        /// <remarks/>
        public void GetDatabaseFileAsync(int nDBValidationType, byte[] byteEncFile, string strEncCurrentDBDate) {
        }

        /// <remarks/>
        public void GetDatabaseFileAsync(int nDBValidationType, byte[] byteEncFile, string strEncCurrentDBDate, object userState) {
        }
        
        private void OnGetDatabaseFileOperationCompleted(object arg) {
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DetectorToolsWS/DTInterim.asmx/GetDatabaseRMQFile", RequestNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", ResponseNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDatabaseRMQFile(int nDBType, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] ref byte[] byteEncFile) {
            return null;
        }

        /// <remarks/>
        public void GetDatabaseRMQFileAsync(int nDBType, byte[] byteEncFile) {
        }

        /// <remarks/>
        public void GetDatabaseRMQFileAsync(int nDBType, byte[] byteEncFile, object userState) {
        }
        
        private void OnGetDatabaseRMQFileOperationCompleted(object arg) {
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DetectorToolsWS/DTInterim.asmx/GetDatabaseRMQFileVersion", RequestNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", ResponseNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDatabaseRMQFileVersion(int nDBType, ref string strEncVersion) {
            return null;
        }

        /// <remarks/>
        public void GetDatabaseRMQFileVersionAsync(int nDBType, string strEncVersion) {
        }

        /// <remarks/>
        public void GetDatabaseRMQFileVersionAsync(int nDBType, string strEncVersion, object userState) {
        }
        
        private void OnGetDatabaseRMQFileVersionOperationCompleted(object arg) {
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DetectorToolsWS/DTInterim.asmx/ValidateSerialNumber", RequestNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", ResponseNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ValidateSerialNumber(string strEncSerialNum, ref int nDBType) {
            return null;
        }

        /// <remarks/>
        public void ValidateSerialNumberAsync(string strEncSerialNum, int nDBType) {
        }

        /// <remarks/>
        public void ValidateSerialNumberAsync(string strEncSerialNum, int nDBType, object userState) {
        }
        
        private void OnValidateSerialNumberOperationCompleted(object arg) {
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DetectorToolsWS/DTInterim.asmx/UpdateVersions", RequestNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", ResponseNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UpdateVersions(string strEncSerialNum, string strEncVersionType, string strEncVersion, ref int nRecords) {
            return null;
        }

        /// <remarks/>
        public void UpdateVersionsAsync(string strEncSerialNum, string strEncVersionType, string strEncVersion, int nRecords) {
        }

        /// <remarks/>
        public void UpdateVersionsAsync(string strEncSerialNum, string strEncVersionType, string strEncVersion, int nRecords, object userState) {
        }
        
        private void OnUpdateVersionsOperationCompleted(object arg) {
        }

        /// <remarks/>
        public new void CancelAsync(object userState) {
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            return false;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void ServiceVersionCompletedEventHandler(object sender, ServiceVersionCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ServiceVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal ServiceVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(null, false, null) {
        }
        
        /// <remarks/>
        public string Result {
            get {
                return null;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetAssembledSoftwareFileCompletedEventHandler(object sender, GetAssembledSoftwareFileCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetAssembledSoftwareFileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal GetAssembledSoftwareFileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(null, false, null) {
        }
        
        /// <remarks/>
        public string Result {
            get {
                return null;
            }
        }
        
        /// <remarks/>
        public byte[] byteFile {
            get {
                return null;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetGarmevikSoftwareVersionsCompletedEventHandler(object sender, GetGarmevikSoftwareVersionsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetGarmevikSoftwareVersionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal GetGarmevikSoftwareVersionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(null, false, null) {
        }
        
        /// <remarks/>
        public string Result {
            get {
                return null;
            }
        }
        
        /// <remarks/>
        public string strCSVVersions {
            get {
                return null;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetGarmevikSoftwareFilesCompletedEventHandler(object sender, GetGarmevikSoftwareFilesCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetGarmevikSoftwareFilesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal GetGarmevikSoftwareFilesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(null, false, null) {
        }
        
        /// <remarks/>
        public string Result {
            get {
                return null;
            }
        }
        
        /// <remarks/>
        public byte[] byteEncFile {
            get {
                return null;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetGarmevikSoftwareDirectoryCompletedEventHandler(object sender, GetGarmevikSoftwareDirectoryCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetGarmevikSoftwareDirectoryCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal GetGarmevikSoftwareDirectoryCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(null, false, null) {
        }
        
        /// <remarks/>
        public string Result {
            get {
                return null;
            }
        }
        
        /// <remarks/>
        public byte[] baEncData {
            get {
                return null;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetDatabaseFileCompletedEventHandler(object sender, GetDatabaseFileCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetDatabaseFileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal GetDatabaseFileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(null, false, null) {
        }
        
        /// <remarks/>
        public string Result {
            get {
                return null;
            }
        }
        
        /// <remarks/>
        public byte[] byteEncFile {
            get {
                return null;
            }
        }
        
        /// <remarks/>
        public string strEncCurrentDBDate {
            get {
                return null;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetDatabaseRMQFileCompletedEventHandler(object sender, GetDatabaseRMQFileCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetDatabaseRMQFileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal GetDatabaseRMQFileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(null, false, null) {
        }
        
        /// <remarks/>
        public string Result {
            get {
                return null;
            }
        }
        
        /// <remarks/>
        public byte[] byteEncFile {
            get {
                return null;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetDatabaseRMQFileVersionCompletedEventHandler(object sender, GetDatabaseRMQFileVersionCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetDatabaseRMQFileVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal GetDatabaseRMQFileVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(null, false, null) {
        }
        
        /// <remarks/>
        public string Result {
            get {
                return null;
            }
        }
        
        /// <remarks/>
        public string strEncVersion {
            get {
                return null;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void ValidateSerialNumberCompletedEventHandler(object sender, ValidateSerialNumberCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ValidateSerialNumberCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal ValidateSerialNumberCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(null, false, null) {
        }
        
        /// <remarks/>
        public string Result {
            get {
                return null;
            }
        }
        
        /// <remarks/>
        public int nDBType {
            get {
                return 0;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void UpdateVersionsCompletedEventHandler(object sender, UpdateVersionsCompletedEventArgs e);
}
