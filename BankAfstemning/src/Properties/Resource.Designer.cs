namespace BankAfstemning.Properties {
    /// <summary>
    ///   En stærkt indtastet ressourceklasse til søgning efter lokaliserede strenge osv.
    /// </summary>
    // Denne klasse er autogenereret af klassen StronglyTypedResourceBuilder
    // via et værktøj som ResGen eller Visual Studio.
    // For at tilføje eller fjerne et medlem skal du redigere .ResX-filen og derefter genkøre ResGen
    // med parameteren /str eller genopbygge dit VS-projekt.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   Returnerer den cachelagrede ResourceManager-instans, der anvendes af denne klasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BankAfstemning.Properties.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overskriver den aktuelle trådens CurrentCulture-egenskab for alle
        ///   ressourcesøgninger ved hjælp af denne stærkt indtastede ressourceklasse.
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
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Finder bank transaktioner: {0} af {1} bestilte({2} Frafiltreret).
        /// </summary>
        internal static string AccountExtSum {
            get {
                return ResourceManager.GetString("AccountExtSum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Bankkonto {0}; KontoNr.: {1}, findes allerede i databasen!.
        /// </summary>
        internal static string BankAccountList_SaveAccounts_Bankkonto_regnr___0___KontoNr___1__findes_allerede_i_databasen {
            get {
                return ResourceManager.GetString("BankAccountList_SaveAccounts_Bankkonto_regnr___0___KontoNr___1__findes_allerede_i_databasen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Fejl ved opret af Bankkonto.
        /// </summary>
        internal static string BankAccountList_SaveAccounts_Fejl_ved_opret_af_bankkonto {
            get {
                return ResourceManager.GetString("BankAccountList_SaveAccounts_Fejl_ved_opret_af_bankkonto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Finder {0} bank transaktioner af {1} bestilte, {2} på de valgte konti({3} frafiltreret).
        /// </summary>
        internal static string BankSum {
            get {
                return ResourceManager.GetString("BankSum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Bank.
        /// </summary>
        internal static string BankTransactionList_BtFieldNear_Bank {
            get {
                return ResourceManager.GetString("BankTransactionList_BtFieldNear_Bank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Dublet.
        /// </summary>
        internal static string BankTransactionList_BtFieldNear_dublet {
            get {
                return ResourceManager.GetString("BankTransactionList_BtFieldNear_dublet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Fejl ved gem af post : .
        /// </summary>
        internal static string BankTransactionList_SaveTransactions_Fejl_ved_gem_af_post__ {
            get {
                return ResourceManager.GetString("BankTransactionList_SaveTransactions_Fejl_ved_gem_af_post__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner 50001.
        /// </summary>
        internal static string BookKeep_placement {
            get {
                return ResourceManager.GetString("BookKeep_placement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Diff..
        /// </summary>
        internal static string BookKeepDiff {
            get {
                return ResourceManager.GetString("BookKeepDiff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Beløb under korr..
        /// </summary>
        internal static string BookKeepKorrSum {
            get {
                return ResourceManager.GetString("BookKeepKorrSum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Bogholderi beløb.
        /// </summary>
        internal static string BookKeepSum {
            get {
                return ResourceManager.GetString("BookKeepSum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Beregnes....
        /// </summary>
        internal static string DuplicateCalc_Beregnes {
            get {
                return ResourceManager.GetString("DuplicateCalc_Beregnes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner {Banken: beløb=}.
        /// </summary>
        internal static string EnumSearchMatchType_Belob {
            get {
                return ResourceManager.GetString("EnumSearchMatchType_Belob", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner {Banken: Dato=, beløbSum=}.
        /// </summary>
        internal static string EnumSearchMatchType_DatoSum {
            get {
                return ResourceManager.GetString("EnumSearchMatchType_DatoSum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner {Banken: Delbar med, beløbSum=}.
        /// </summary>
        internal static string EnumSearchMatchType_Delbar {
            get {
                return ResourceManager.GetString("EnumSearchMatchType_Delbar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner {Banken: delelig med, beløbSum=}.
        /// </summary>
        internal static string EnumSearchMatchType_Delelig {
            get {
                return ResourceManager.GetString("EnumSearchMatchType_Delelig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Ingen.
        /// </summary>
        internal static string EnumSearchMatchType_Ingen {
            get {
                return ResourceManager.GetString("EnumSearchMatchType_Ingen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner {Den andre: modulus 9=}.
        /// </summary>
        internal static string EnumSearchMatchType_Modulus9 {
            get {
                return ResourceManager.GetString("EnumSearchMatchType_Modulus9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Bogholderi.
        /// </summary>
        internal static string ExternalTransactionList_BtFieldNear_Bogholderi {
            get {
                return ResourceManager.GetString("ExternalTransactionList_BtFieldNear_Bogholderi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Konto.
        /// </summary>
        internal static string Finansenhed_commennt {
            get {
                return ResourceManager.GetString("Finansenhed_commennt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Konto.
        /// </summary>
        internal static string Finansenhed_kontoTitle {
            get {
                return ResourceManager.GetString("Finansenhed_kontoTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Seneste post;.
        /// </summary>
        internal static string Newest_post {
            get {
                return ResourceManager.GetString("Newest_post", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Det samlede antal ubehandlet bogholderi poster på de valgte konti som mangler i banken.
        /// </summary>
        internal static string NotInBank {
            get {
                return ResourceManager.GetString("NotInBank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Det samlede antal ubehandlet bogholderi (eksterne) poster på de valgte konti som mangler i banken.
        /// </summary>
        internal static string NotInBankExt {
            get {
                return ResourceManager.GetString("NotInBankExt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Det samlede antal ubogført bank poster på de valgte konti..
        /// </summary>
        internal static string NotPosted {
            get {
                return ResourceManager.GetString("NotPosted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Det samlede antal ubogført bank poster på de valgte konti..
        /// </summary>
        internal static string NotPostedExt {
            get {
                return ResourceManager.GetString("NotPostedExt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Omposter&lt;Fil: {0}&gt;.
        /// </summary>
        internal static string Omposter_bilag {
            get {
                return ResourceManager.GetString("Omposter_bilag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Korsel&lt;Fil: {0}&gt;.
        /// </summary>
        internal static string Omposter_Korsel {
            get {
                return ResourceManager.GetString("Omposter_Korsel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Post&lt;Dato: {0} Beløb: {1} Tekst: {2}&gt;.
        /// </summary>
        internal static string Omposter_Post {
            get {
                return ResourceManager.GetString("Omposter_Post", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Transaktion&lt;Dato: {0} Beløb: {1} Tekst: {2}&gt;.
        /// </summary>
        internal static string Omposter_Transaktion {
            get {
                return ResourceManager.GetString("Omposter_Transaktion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Transaktioner: .
        /// </summary>
        internal static string Postcount {
            get {
                return ResourceManager.GetString("Postcount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Henter transaktioner for bruger konti....
        /// </summary>
        internal static string ReadFiles_Henter_transaktioner_for_bruger_konto {
            get {
                return ResourceManager.GetString("ReadFiles_Henter_transaktioner_for_bruger_konto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Henter bankkonto....
        /// </summary>
        internal static string Reading_bankaccounts {
            get {
                return ResourceManager.GetString("Reading_bankaccounts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Finder en lokaliseret streng, der ligner Læser filer...
        /// </summary>
        internal static string Reading_files {
            get {
                return ResourceManager.GetString("Reading_files", resourceCulture);
            }
        }
    }
}
