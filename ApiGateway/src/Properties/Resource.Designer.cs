namespace ApiGateway.Properties {
    /// <summary>
    ///   En stærkt indtastet ressourceklasse til søgning efter lokaliserede strenge osv.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resource() {
        }
        
        /// <summary>
        ///   Returnerer den cachelagrede ResourceManager-instans, der anvendes af denne klasse.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ApiGateway.Properties.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der minder om {0} (Nyeste post {1}).
        /// </summary>
        internal static string ViiaApi_GetTransactions__0___Nyeste_post__1__ {
            get {
                return ResourceManager.GetString("ViiaApi_GetTransactions__0___Nyeste_post__1__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der minder om Henter bankkonti for bruger {0}....
        /// </summary>
        internal static string ViiaApi_SyncronizeAllDataFromViia_Henter_bankkonti_for_bruger__0____ {
            get {
                return ResourceManager.GetString("ViiaApi_SyncronizeAllDataFromViia_Henter_bankkonti_for_bruger__0____", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der minder om Henter transaktioner for bruger {0}, konto {1} ({2} as {3})....
        /// </summary>
        internal static string ViiaApi_SyncronizeAllDataFromViia_Henter_transaktioner_for_bruger__0___konto__1____2__as__3_____ {
            get {
                return ResourceManager.GetString("ViiaApi_SyncronizeAllDataFromViia_Henter_transaktioner_for_bruger__0___konto__1____2__as__3_____", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der minder om Henter bankkonti....
        /// </summary>
        internal static string ViiaApi_SyncronizeDataFromViia_Henter_bankkonti___ {
            get {
                return ResourceManager.GetString("ViiaApi_SyncronizeDataFromViia_Henter_bankkonti___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der minder om Henter brugere....
        /// </summary>
        internal static string ViiaApi_SyncronizeDataFromViia_Henter_brugere___ {
            get {
                return ResourceManager.GetString("ViiaApi_SyncronizeDataFromViia_Henter_brugere___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der minder om Henter transaktioner for bruger/konto {0} ({1} as {2})....
        /// </summary>
        internal static string ViiaApi_SyncronizeDataFromViia_Henter_transaktioner_for_bruger_konto__0____1__as__2_____ {
            get {
                return ResourceManager.GetString("ViiaApi_SyncronizeDataFromViia_Henter_transaktioner_for_bruger_konto__0____1__as__2_____", resourceCulture);
            }
        }
    }
}
