namespace Formsy.Core.Resources {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed partial class ClientStrings : global::System.Configuration.ApplicationSettingsBase {
        
        private static ClientStrings defaultInstance = ((ClientStrings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ClientStrings())));
        
        public static ClientStrings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("field")]
        public string FieldClass {
            get {
                return ((string)(this["FieldClass"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("fieldset")]
        public string FieldSetClass {
            get {
                return ((string)(this["FieldSetClass"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("FormsyEntryId")]
        public string FormsyEntryId {
            get {
                return ((string)(this["FormsyEntryId"]));
            }
        }
    }
}
