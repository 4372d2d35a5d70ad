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
            this.Url = global::Detector_Tools.Properties.Settings.Default.Detector_Tools_DT_WS_DTInterim;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        /// <remarks/>
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }

        /// <remarks/>
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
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
            object[] results = this.Invoke("ServiceVersion", new object[0]);
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void ServiceVersionAsync() {
            this.ServiceVersionAsync(null);
        }

        /// <remarks/>
        public void ServiceVersionAsync(object userState) {
            if ((this.ServiceVersionOperationCompleted == null)) {
                this.ServiceVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnServiceVersionOperationCompleted);
            }
            this.InvokeAsync("ServiceVersion", new object[0], this.ServiceVersionOperationCompleted, userState);
        }
        
        private void OnServiceVersionOperationCompleted(object arg) {
            if ((this.ServiceVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ServiceVersionCompleted(this, new ServiceVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DetectorToolsWS/DTInterim.asmx/GetAssembledSoftwareFile", RequestNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", ResponseNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAssembledSoftwareFile(string strDeviceName, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] ref byte[] byteFile) {
            object[] results = this.Invoke("GetAssembledSoftwareFile", new object[] {
                        strDeviceName,
                        byteFile});
            byteFile = ((byte[])(results[1]));
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void GetAssembledSoftwareFileAsync(string strDeviceName, byte[] byteFile) {
            this.GetAssembledSoftwareFileAsync(strDeviceName, byteFile, null);
        }

        /// <remarks/>
        public void GetAssembledSoftwareFileAsync(string strDeviceName, byte[] byteFile, object userState) {
            if ((this.GetAssembledSoftwareFileOperationCompleted == null)) {
                this.GetAssembledSoftwareFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAssembledSoftwareFileOperationCompleted);
            }
            this.InvokeAsync("GetAssembledSoftwareFile", new object[] {
                        strDeviceName,
                        byteFile}, this.GetAssembledSoftwareFileOperationCompleted, userState);
        }
        
        private void OnGetAssembledSoftwareFileOperationCompleted(object arg) {
            if ((this.GetAssembledSoftwareFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAssembledSoftwareFileCompleted(this, new GetAssembledSoftwareFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DetectorToolsWS/DTInterim.asmx/GetGarmevikSoftwareVersions", RequestNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", ResponseNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetGarmevikSoftwareVersions(ref string strCSVVersions) {
            object[] results = this.Invoke("GetGarmevikSoftwareVersions", new object[] {
                        strCSVVersions});
            strCSVVersions = ((string)(results[1]));
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void GetGarmevikSoftwareVersionsAsync(string strCSVVersions) {
            this.GetGarmevikSoftwareVersionsAsync(strCSVVersions, null);
        }

        /// <remarks/>
        public void GetGarmevikSoftwareVersionsAsync(string strCSVVersions, object userState) {
            if ((this.GetGarmevikSoftwareVersionsOperationCompleted == null)) {
                this.GetGarmevikSoftwareVersionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGarmevikSoftwareVersionsOperationCompleted);
            }
            this.InvokeAsync("GetGarmevikSoftwareVersions", new object[] {
                        strCSVVersions}, this.GetGarmevikSoftwareVersionsOperationCompleted, userState);
        }
        
        private void OnGetGarmevikSoftwareVersionsOperationCompleted(object arg) {
            if ((this.GetGarmevikSoftwareVersionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetGarmevikSoftwareVersionsCompleted(this, new GetGarmevikSoftwareVersionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DetectorToolsWS/DTInterim.asmx/GetGarmevikSoftwareFiles", RequestNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", ResponseNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetGarmevikSoftwareFiles(byte bFileType, byte bMajor, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] ref byte[] byteEncFile) {
            object[] results = this.Invoke("GetGarmevikSoftwareFiles", new object[] {
                        bFileType,
                        bMajor,
                        byteEncFile});
            byteEncFile = ((byte[])(results[1]));
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void GetGarmevikSoftwareFilesAsync(byte bFileType, byte bMajor, byte[] byteEncFile) {
            this.GetGarmevikSoftwareFilesAsync(bFileType, bMajor, byteEncFile, null);
        }

        /// <remarks/>
        public void GetGarmevikSoftwareFilesAsync(byte bFileType, byte bMajor, byte[] byteEncFile, object userState) {
            if ((this.GetGarmevikSoftwareFilesOperationCompleted == null)) {
                this.GetGarmevikSoftwareFilesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGarmevikSoftwareFilesOperationCompleted);
            }
            this.InvokeAsync("GetGarmevikSoftwareFiles", new object[] {
                        bFileType,
                        bMajor,
                        byteEncFile}, this.GetGarmevikSoftwareFilesOperationCompleted, userState);
        }
        
        private void OnGetGarmevikSoftwareFilesOperationCompleted(object arg) {
            if ((this.GetGarmevikSoftwareFilesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetGarmevikSoftwareFilesCompleted(this, new GetGarmevikSoftwareFilesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DetectorToolsWS/DTInterim.asmx/GetGarmevikSoftwareDirectory", RequestNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", ResponseNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetGarmevikSoftwareDirectory(byte bFileType, byte bMajor, int nSection, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] ref byte[] baEncData) {
            object[] results = this.Invoke("GetGarmevikSoftwareDirectory", new object[] {
                        bFileType,
                        bMajor,
                        nSection,
                        baEncData});
            baEncData = ((byte[])(results[1]));
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void GetGarmevikSoftwareDirectoryAsync(byte bFileType, byte bMajor, int nSection, byte[] baEncData) {
            this.GetGarmevikSoftwareDirectoryAsync(bFileType, bMajor, nSection, baEncData, null);
        }

        /// <remarks/>
        public void GetGarmevikSoftwareDirectoryAsync(byte bFileType, byte bMajor, int nSection, byte[] baEncData, object userState) {
            if ((this.GetGarmevikSoftwareDirectoryOperationCompleted == null)) {
                this.GetGarmevikSoftwareDirectoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGarmevikSoftwareDirectoryOperationCompleted);
            }
            this.InvokeAsync("GetGarmevikSoftwareDirectory", new object[] {
                        bFileType,
                        bMajor,
                        nSection,
                        baEncData}, this.GetGarmevikSoftwareDirectoryOperationCompleted, userState);
        }
        
        private void OnGetGarmevikSoftwareDirectoryOperationCompleted(object arg) {
            if ((this.GetGarmevikSoftwareDirectoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetGarmevikSoftwareDirectoryCompleted(this, new GetGarmevikSoftwareDirectoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DetectorToolsWS/DTInterim.asmx/GetDatabaseFile", RequestNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", ResponseNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDatabaseFile(int nDBValidationType, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] ref byte[] byteEncFile, ref string strEncCurrentDBDate) {
            object[] results = this.Invoke("GetDatabaseFile", new object[] {
                        nDBValidationType,
                        byteEncFile,
                        strEncCurrentDBDate});
            byteEncFile = ((byte[])(results[1]));
            strEncCurrentDBDate = ((string)(results[2]));
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void GetDatabaseFileAsync(int nDBValidationType, byte[] byteEncFile, string strEncCurrentDBDate) {
            this.GetDatabaseFileAsync(nDBValidationType, byteEncFile, strEncCurrentDBDate, null);
        }

        /// <remarks/>
        public void GetDatabaseFileAsync(int nDBValidationType, byte[] byteEncFile, string strEncCurrentDBDate, object userState) {
            if ((this.GetDatabaseFileOperationCompleted == null)) {
                this.GetDatabaseFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDatabaseFileOperationCompleted);
            }
            this.InvokeAsync("GetDatabaseFile", new object[] {
                        nDBValidationType,
                        byteEncFile,
                        strEncCurrentDBDate}, this.GetDatabaseFileOperationCompleted, userState);
        }
        
        private void OnGetDatabaseFileOperationCompleted(object arg) {
            if ((this.GetDatabaseFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDatabaseFileCompleted(this, new GetDatabaseFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DetectorToolsWS/DTInterim.asmx/GetDatabaseRMQFile", RequestNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", ResponseNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDatabaseRMQFile(int nDBType, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] ref byte[] byteEncFile) {
            object[] results = this.Invoke("GetDatabaseRMQFile", new object[] {
                        nDBType,
                        byteEncFile});
            byteEncFile = ((byte[])(results[1]));
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void GetDatabaseRMQFileAsync(int nDBType, byte[] byteEncFile) {
            this.GetDatabaseRMQFileAsync(nDBType, byteEncFile, null);
        }

        /// <remarks/>
        public void GetDatabaseRMQFileAsync(int nDBType, byte[] byteEncFile, object userState) {
            if ((this.GetDatabaseRMQFileOperationCompleted == null)) {
                this.GetDatabaseRMQFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDatabaseRMQFileOperationCompleted);
            }
            this.InvokeAsync("GetDatabaseRMQFile", new object[] {
                        nDBType,
                        byteEncFile}, this.GetDatabaseRMQFileOperationCompleted, userState);
        }
        
        private void OnGetDatabaseRMQFileOperationCompleted(object arg) {
            if ((this.GetDatabaseRMQFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDatabaseRMQFileCompleted(this, new GetDatabaseRMQFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DetectorToolsWS/DTInterim.asmx/GetDatabaseRMQFileVersion", RequestNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", ResponseNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetDatabaseRMQFileVersion(int nDBType, ref string strEncVersion) {
            object[] results = this.Invoke("GetDatabaseRMQFileVersion", new object[] {
                        nDBType,
                        strEncVersion});
            strEncVersion = ((string)(results[1]));
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void GetDatabaseRMQFileVersionAsync(int nDBType, string strEncVersion) {
            this.GetDatabaseRMQFileVersionAsync(nDBType, strEncVersion, null);
        }

        /// <remarks/>
        public void GetDatabaseRMQFileVersionAsync(int nDBType, string strEncVersion, object userState) {
            if ((this.GetDatabaseRMQFileVersionOperationCompleted == null)) {
                this.GetDatabaseRMQFileVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDatabaseRMQFileVersionOperationCompleted);
            }
            this.InvokeAsync("GetDatabaseRMQFileVersion", new object[] {
                        nDBType,
                        strEncVersion}, this.GetDatabaseRMQFileVersionOperationCompleted, userState);
        }
        
        private void OnGetDatabaseRMQFileVersionOperationCompleted(object arg) {
            if ((this.GetDatabaseRMQFileVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDatabaseRMQFileVersionCompleted(this, new GetDatabaseRMQFileVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DetectorToolsWS/DTInterim.asmx/ValidateSerialNumber", RequestNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", ResponseNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ValidateSerialNumber(string strEncSerialNum, ref int nDBType) {
            object[] results = this.Invoke("ValidateSerialNumber", new object[] {
                        strEncSerialNum,
                        nDBType});
            nDBType = ((int)(results[1]));
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void ValidateSerialNumberAsync(string strEncSerialNum, int nDBType) {
            this.ValidateSerialNumberAsync(strEncSerialNum, nDBType, null);
        }

        /// <remarks/>
        public void ValidateSerialNumberAsync(string strEncSerialNum, int nDBType, object userState) {
            if ((this.ValidateSerialNumberOperationCompleted == null)) {
                this.ValidateSerialNumberOperationCompleted = new System.Threading.SendOrPostCallback(this.OnValidateSerialNumberOperationCompleted);
            }
            this.InvokeAsync("ValidateSerialNumber", new object[] {
                        strEncSerialNum,
                        nDBType}, this.ValidateSerialNumberOperationCompleted, userState);
        }
        
        private void OnValidateSerialNumberOperationCompleted(object arg) {
            if ((this.ValidateSerialNumberCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ValidateSerialNumberCompleted(this, new ValidateSerialNumberCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/DetectorToolsWS/DTInterim.asmx/UpdateVersions", RequestNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", ResponseNamespace="http://localhost/DetectorToolsWS/DTInterim.asmx", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UpdateVersions(string strEncSerialNum, string strEncVersionType, string strEncVersion, ref int nRecords) {
            object[] results = this.Invoke("UpdateVersions", new object[] {
                        strEncSerialNum,
                        strEncVersionType,
                        strEncVersion,
                        nRecords});
            nRecords = ((int)(results[1]));
            return ((string)(results[0]));
        }

        /// <remarks/>
        public void UpdateVersionsAsync(string strEncSerialNum, string strEncVersionType, string strEncVersion, int nRecords) {
            this.UpdateVersionsAsync(strEncSerialNum, strEncVersionType, strEncVersion, nRecords, null);
        }

        /// <remarks/>
        public void UpdateVersionsAsync(string strEncSerialNum, string strEncVersionType, string strEncVersion, int nRecords, object userState) {
            if ((this.UpdateVersionsOperationCompleted == null)) {
                this.UpdateVersionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateVersionsOperationCompleted);
            }
            this.InvokeAsync("UpdateVersions", new object[] {
                        strEncSerialNum,
                        strEncVersionType,
                        strEncVersion,
                        nRecords}, this.UpdateVersionsOperationCompleted, userState);
        }
        
        private void OnUpdateVersionsOperationCompleted(object arg) {
            if ((this.UpdateVersionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateVersionsCompleted(this, new UpdateVersionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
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
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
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
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
        
        /// <remarks/>
        public byte[] byteFile {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[1]));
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
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
        
        /// <remarks/>
        public string strCSVVersions {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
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
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
        
        /// <remarks/>
        public byte[] byteEncFile {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[1]));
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
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
        
        /// <remarks/>
        public byte[] baEncData {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[1]));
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
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
        
        /// <remarks/>
        public byte[] byteEncFile {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[1]));
            }
        }
        
        /// <remarks/>
        public string strEncCurrentDBDate {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[2]));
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
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
        
        /// <remarks/>
        public byte[] byteEncFile {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[1]));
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
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
        
        /// <remarks/>
        public string strEncVersion {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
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
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
        
        /// <remarks/>
        public int nDBType {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[1]));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void UpdateVersionsCompletedEventHandler(object sender, UpdateVersionsCompletedEventArgs e);
}
