namespace Detector_Tools.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator"+
        "", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool eraseTrueLocks {
            get {
                return ((bool)(this["eraseTrueLocks"]));
            }
            set {
                this["eraseTrueLocks"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool eraseRedLights {
            get {
                return ((bool)(this["eraseRedLights"]));
            }
            set {
                this["eraseRedLights"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool eraseRedLightsDB {
            get {
                return ((bool)(this["eraseRedLightsDB"]));
            }
            set {
                this["eraseRedLightsDB"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool eraseSpeedCameras {
            get {
                return ((bool)(this["eraseSpeedCameras"]));
            }
            set {
                this["eraseSpeedCameras"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool eraseSpeedCamerasDB {
            get {
                return ((bool)(this["eraseSpeedCamerasDB"]));
            }
            set {
                this["eraseSpeedCamerasDB"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool eraseSpeedTraps {
            get {
                return ((bool)(this["eraseSpeedTraps"]));
            }
            set {
                this["eraseSpeedTraps"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool eraseSpeedTrapsDB {
            get {
                return ((bool)(this["eraseSpeedTrapsDB"]));
            }
            set {
                this["eraseSpeedTrapsDB"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool eraseOthers {
            get {
                return ((bool)(this["eraseOthers"]));
            }
            set {
                this["eraseOthers"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool savePreferences {
            get {
                return ((bool)(this["savePreferences"]));
            }
            set {
                this["savePreferences"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255")]
        public byte LastDeviceType {
            get {
                return ((byte)(this["LastDeviceType"]));
            }
            set {
                this["LastDeviceType"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool eraseAverageSpeedCamerasDB {
            get {
                return ((bool)(this["eraseAverageSpeedCamerasDB"]));
            }
            set {
                this["eraseAverageSpeedCamerasDB"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfString xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <string>new</string>
</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection DBUpdate {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["DBUpdate"]));
            }
            set {
                this["DBUpdate"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("USER_PLACEHOLDER")]
        public string WSCredsUser {
            get {
                return ((string)(this["WSCredsUser"]));
            }
            set {
                this["WSCredsUser"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PASSWORD_PLACEHOLDER")]
        public string WSCredsPword {
            get {
                return ((string)(this["WSCredsPword"]));
            }
            set {
                this["WSCredsPword"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost/DetectorToolsWS/DTInterim.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string Detector_Tools_DT_WS_DTInterim {
            get {
                return ((string)(this["Detector_Tools_DT_WS_DTInterim"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost/DetectorToolsWS/DTUpdates.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string Detector_Tools_UpdatesWS_DTUpdates {
            get {
                return ((string)(this["Detector_Tools_UpdatesWS_DTUpdates"]));
            }
        }
    }
}
