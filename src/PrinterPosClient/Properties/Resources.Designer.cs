namespace PrinterPosClient.Properties {
    /// <summary>
    ///   Classe di risorse fortemente tipizzata per la ricerca di stringhe localizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Restituisce l'istanza di ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PrinterPosClient.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse eseguite utilizzando questa classe di risorse fortemente tipizzata.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ActiveStatusLabel {
            get {
                return ResourceManager.GetString("ActiveStatusLabel", resourceCulture);
            }
        }
        
        internal static string CloudDeviceName {
            get {
                return ResourceManager.GetString("CloudDeviceName", resourceCulture);
            }
        }
        
        internal static string CloudDeviceNameNotFound {
            get {
                return ResourceManager.GetString("CloudDeviceNameNotFound", resourceCulture);
            }
        }
        
        internal static string CloudLoginIssues {
            get {
                return ResourceManager.GetString("CloudLoginIssues", resourceCulture);
            }
        }
        
        internal static string CloudPassword {
            get {
                return ResourceManager.GetString("CloudPassword", resourceCulture);
            }
        }
        
        internal static string CloudUserName {
            get {
                return ResourceManager.GetString("CloudUserName", resourceCulture);
            }
        }
        
        internal static string ExitLabel {
            get {
                return ResourceManager.GetString("ExitLabel", resourceCulture);
            }
        }
        
        internal static string HistoryLabel {
            get {
                return ResourceManager.GetString("HistoryLabel", resourceCulture);
            }
        }
        
        internal static string InactiveStatusLabel {
            get {
                return ResourceManager.GetString("InactiveStatusLabel", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon NotificationIcon {
            get {
                object obj = ResourceManager.GetObject("NotificationIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string PrintCompleteMessageFormat {
            get {
                return ResourceManager.GetString("PrintCompleteMessageFormat", resourceCulture);
            }
        }
        
        internal static string PrintCompleteTitle {
            get {
                return ResourceManager.GetString("PrintCompleteTitle", resourceCulture);
            }
        }
        
        internal static string PrinterNotFoundTitle {
            get {
                return ResourceManager.GetString("PrinterNotFoundTitle", resourceCulture);
            }
        }
        
        internal static string PrinterNotFountMessageFormat {
            get {
                return ResourceManager.GetString("PrinterNotFountMessageFormat", resourceCulture);
            }
        }
        
        internal static string PrintQueueMessageFormat {
            get {
                return ResourceManager.GetString("PrintQueueMessageFormat", resourceCulture);
            }
        }
        
        internal static string PrintQueueTitle {
            get {
                return ResourceManager.GetString("PrintQueueTitle", resourceCulture);
            }
        }
        
        internal static string PrintStartMessageFormat {
            get {
                return ResourceManager.GetString("PrintStartMessageFormat", resourceCulture);
            }
        }
        
        internal static string PrintStartTitle {
            get {
                return ResourceManager.GetString("PrintStartTitle", resourceCulture);
            }
        }
        
        internal static string Queue1Message {
            get {
                return ResourceManager.GetString("Queue1Message", resourceCulture);
            }
        }
        
        internal static string Queue2Message {
            get {
                return ResourceManager.GetString("Queue2Message", resourceCulture);
            }
        }
        
        internal static string SettingsLabel {
            get {
                return ResourceManager.GetString("SettingsLabel", resourceCulture);
            }
        }
        
        internal static string TempRequiredMessage {
            get {
                return ResourceManager.GetString("TempRequiredMessage", resourceCulture);
            }
        }
        
        internal static string UnexpectedErrorMessage {
            get {
                return ResourceManager.GetString("UnexpectedErrorMessage", resourceCulture);
            }
        }
    }
}
