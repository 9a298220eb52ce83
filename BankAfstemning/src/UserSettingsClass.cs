using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BankAfstemning.Models;
using KonvBririZaToolbox.Db;

namespace BankAfstemning
{
    /// <summary>
    /// Per-user preferences persisted as XML in the DsUser table; property defaults apply to any
    /// element the stored XML lacks, and the dynamic key/value extras round-trip through
    /// DynamicData.
    /// </summary>
    public class UserSettingsClass
    {
        private bool _dokBackup;

        #region user settings.

        //DokBackupType.
        //0 = none
        //1 = regular.
        //2 = csv.
        /// <summary>
        /// Tag sikkerhedskopi af vedhæftede dokumenter.
        /// </summary>
        public bool DokBackup
        {
            get
            {
                return _dokBackup;
            }
            set
            {
                _dokBackup = value;
                // Only seeds DokBackupType when it has never been set, so a stored type of 2 (csv)
                // is not overwritten when DokBackup is deserialized or assigned later; true maps
                // to 1, false to 0.
                if (!DokBackupType.HasValue)
                    DokBackupType = _dokBackup ? 1 : 0;
            }
        }

        /// <summary>
        /// Tag sikkerhedskopi af vedhæftede dokumenter.
        /// </summary>
        public int? DokBackupType { get; set; }

        /// <summary>
        /// Sti til dokumenter
        /// </summary>
        public string DokBackupPath { get; set; }

        /// <summary>
        /// Standard datoer i afstemningsformen.
        /// </summary>
        public string FraDato { get; set; }
        /// <summary>
        /// Standard datoer i afstemningsformen.
        /// </summary>
        public string TilDato { get; set; }

        /// <summary>
        /// Statistik datoer
        /// </summary>
        public string FraDatoStat { get; set; }

        /// <summary>
        /// Standard til dato for statistik.
        /// </summary>
        public string TilDatoStat { get; set; } = "d";

        /// <summary>
        /// Beskeder der ikke vises mere.
        /// </summary>
        public int LastNotificationId { get; set; }

        /// <summary>
        /// Vindue indstillinger for hovedvindue.
        /// </summary>
        public int Left { get; set; }
        /// <summary>
        /// Vindue indstillinger for hovedvindue.
        /// </summary>
        public int Top { get; set; }
        /// <summary>
        /// Vindue indstillinger for hovedvindue.
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// Vindue indstillinger for hovedvindue.
        /// </summary>
        public int Height { get; set; }
        /// <summary>
        /// Vindue indstillinger for hovedvindue.
        /// </summary>
        public int AccWidth { get; set; }
        /// <summary>
        /// Vindue indstillinger for hovedvindue.
        /// </summary>
        public int BankTransWidth { get; set; }
        /// <summary>
        /// Vindue indstillinger for hovedvindue.
        /// </summary>
        public int AccRepWidth { get; set; }

        /// <summary>
        /// Dankladde linje i en.
        /// </summary>
        public bool DankladdelinIEn { get; set; } = true;

        /// <summary>
        /// Skul kontonavn feltet.
        /// </summary>
        public bool VisBolig { get; set; } = true;

        /// <summary>
        /// Stil om HB skal finde nye poster automatisk ved kontovalg.
        /// </summary>
        public bool AutoSelectAccount { get; set; } = true;
        public bool AutoSelectRapAccount { get; set; } = true;

        /// <summary>
        /// Auto gem layout.
        /// </summary>
        public bool AutoSaveLayout { get; set; } = true;

        /// <summary>
        /// Gemmer billeder eller vedhæftede dokumenter i notat.
        /// </summary>
        public bool EkstraDataAsNote { get; set; }

        /// <summary>
        /// Forsøg kun at matche kontonren hvis man har opgivet et regex udtryk.
        /// </summary>
        public bool BankaccountFirst { get; set; }

        /// <summary>
        /// Rename style.
        /// </summary>
        public string RenameStyle { get; set; } = "";

        /// <summary>
        /// Default kladdehoved.
        /// </summary>
        public int? KladdehovedId { get; set; }

        /// <summary>
        /// Valgte ingen regnskabskonto i dropdown menuen
        /// </summary>
        public bool IngenValgte { get; set; }

        /// <summary>
        /// Dock vinduet
        /// </summary>
        public int DockWidth { get; set; }
        /// <summary>
        /// Dock vinduet
        /// </summary>
        public bool DockAutoHide { get; set; }
        /// <summary>
        /// Dock ContactVinduet
        /// </summary>
        public int ContactDockWidth { get; set; }

        /// <summary>
        /// Dock DetaljerVinduet
        /// </summary>
        public int DetailDockHeight { get; set; }
        

        /// <summary>
        /// Dock ContactVinduet
        /// </summary>
        public bool ContactDockAutoHide { get; set; }
        /// <summary>
        /// Dock DetaljerVinduet
        /// </summary>
        public bool DetailsDockAutoHide { get; set; }

		public int StatHeight { get; set; } = 320;

        /// <summary>
        /// Sti til dokumenter (ekstern linje i afstemning).
        /// </summary>
        public string DokPath { get; set; }

        /// <summary>
        /// Skal datoerne være ens (skulle automatisk opdateres)
        /// </summary>
        public bool DateSync { get; set; }

        /// <summary>
        /// Sprog
        /// </summary>
        public string Language { get; set; } = "da";
        
        /// <summary>
        /// Valideringen skal fortages.
        /// </summary>
        public bool ValidatePrimo { get; set; }

        /// <summary>
        /// Valideringen skal fortages.
        /// </summary>
        public bool ValidatePrior { get; set; }
        
        /// <summary>
        /// Valideringen skal fortages.
        /// </summary>
        public bool ValidateUltimo { get; set; } = true;

    
        public bool AutoOnDateChanged { get; set; }

        /// <summary>
        /// Skjul afstemmte  poster.
        /// </summary>
        public bool SkjulAfstemte { get; set; }

        /// <summary>
        /// Vis i tribe view.
        /// </summary>
        public bool ShowContacts { get; set; } = true;
        /// <summary>
        /// Vis i tribe view.
        /// </summary>

        public bool ShowFaq { get; set; } = true;
        /// <summary>
        /// Vis i tribe view.
        /// </summary>

        public bool ShowTags { get; set; } = true;

        /// <summary>
        /// Advar hvis nye versioner er tilgængelige.
        /// </summary>
        public bool NotifyOnNewVesion { get; set; }

        #region window width/height/left/top
        /// <summary>
        /// Omdoebpås vinduet.
        /// </summary>
        public int AddFileLeft { get; set; }
        /// <summary>
        /// Omdoebpås vinduet.
        /// </summary>
        public int AddFileTop { get; set; }
        /// <summary>
        /// Omdoebpås vinduet.
        /// </summary>
        public int AddFileWidth { get; set; }
        /// <summary>
        /// Omdoebpås vinduet.
        /// </summary>
        public int AddFileHeight { get; set; }
        /// <summary>
        /// Omdoebpås vinduet.
        /// </summary>
        public int EditAccountLeft { get; set; }
        /// <summary>
        /// Omdoebpås vinduet.
        /// </summary>
        public int EditAccountTop { get; set; }
        /// <summary>
        /// Omdoebpås vinduet.
        /// </summary>
        public int EditAccountWidth { get; set; }
        /// <summary>
        /// Omdoebpås vinduet.
        /// </summary>
        public int EditAccountHeight { get; set; }
        #endregion

        /// <summary>
        /// Always select duplicate alert from the first time, even thou it isn't covering our defined settings.
        /// </summary>
        public bool VisAltidDubletMatch { get; set; }

        /// <summary>
        /// Visualiser knappen til at se dublet kandidater.
        /// </summary>
        public bool VisDubletKnap { get; set; }

        /// <summary>
        /// Show and enable selection checkbox
        /// </summary>
        public bool VisValgCheckBox { get; set; }

        /// <summary>
        /// Når man ændre layout. 
        /// </summary>
        public string LayoutName { get; set; }

        /// <summary>
        /// Layout.
        /// </summary>
        public string Layout { get; set; } = "Basic";

        /// <summary>
        /// Dynamiske indstillinger (navn=værdi|...).
        /// </summary>
        public string DynamicData
        {
            get
            {
                // Serialized form of the dynamic list, e.g. keys a=1 and b=x give "a=1|b=x|" with
                // a trailing separator.
                return GetDynamicData();
            }
            set
            {
                // Setting this replaces every dynamic setting; assigning null or whitespace leaves
                // the list empty.
                FixDynamicData(value);
            }
        }

        /// <summary>
        /// Vertikalt layout
        /// </summary>
        public bool VerticalLayout { get; set; }


        /// <summary>
        /// Valgt ved klik i bankkonto
        /// </summary>
        public bool ValgtVedLinjeKlik { get; set; }
        /// <summary>
        /// Åbn dokumenter i intern browser
        /// </summary>
        public bool UseInternalBrowser { get; set; }

        /// <summary>
        /// Auto show seach panel
        /// </summary>
        public bool AutoShowSearch { get; set; }

        /// <summary>
        /// Vis detaljer i ac rap med bilag.
        /// </summary>
        public bool ShowDetails { get; set; }

        /// <summary>
        /// Beskeder vindue bredde.
        /// </summary>
        public int MessagesWidth { get; set; } = 450;

        /// <summary>
        /// Vis kontoliste statistik (sumniveau).
        /// </summary>
        public bool VisKontoStatistik { get; set; }

        /// <summary>
        /// Tlægger godkendelser uden note
        /// </summary>
        public bool GodkendUdenNote { get; set; }

        /// <summary>
        /// Antal konti per side.
        /// </summary>
        public int MaxAntalSearch { get; set; } = 50;

        /// <summary>
        /// Alarm vinduets bredde.
        /// </summary>
        public int AlarmWidth { get; set; } = 400;

        #endregion

        #region dynamic settings
        /// <summary>
        /// Kept as a list rather than a dictionary so insertion order is preserved when written
        /// back; the Add/Remove methods keep keys unique, but parsing does not.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> _settings = new List<KeyValuePair<string, string>>();

        private void FixDynamicData(string data)
        {
            _settings.Clear();
            // Rows are split on '|' and each row on '=', so neither character may appear in a key
            // or value; for "k=a=b" only "a" is kept as the value.
            if (!string.IsNullOrWhiteSpace(data))
            {
                foreach (var row in data.Split('|'))
                {
                    // Empty rows, such as the one after the trailing '|', are skipped.
                    if (!string.IsNullOrWhiteSpace(row))
                    {
                        string[] keyvalue = row.Split('=');
                        // A row with no '=' is dropped; duplicate keys in the input are all kept,
                        // and lookups return the first.
                        if (keyvalue.Length >= 2)
                        {
                            _settings.Add(new KeyValuePair<string, string>(keyvalue[0], keyvalue[1]));
                        }
                    }
                }
            }
        }

        private string GetDynamicData()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var keyValuePair in _settings)
            {
                sb.Append(keyValuePair.Key);
                sb.Append("=");
                sb.Append(keyValuePair.Value);
                sb.Append("|");
            }
            return sb.ToString();
        }

        public void Save(BririZaDatabase valdafenDb, User user)
        {
            new UserSettingsLoader(valdafenDb).Save(this, user);
        }
        public bool HasDynamicSetting(string name)
        {
            // Key matching is ordinal and case-sensitive.
            return (_settings.Exists(c => c.Key.Equals(name)));
        }

        public T GetDynamicSetting<T>(string name)
        {
            // Any conversion failure is swallowed and yields default(T), so a missing key and an
            // unparsable value look the same to the caller, e.g. "abc" read as int gives 0.
            try
            {
                if ((_settings.Exists(c => c.Key.Equals(name))))
                {
                    var x = _settings.First(c => c.Key.Equals(name));
                    // Convert.ChangeType uses the current culture, so a decimal stored as "1,5"
                    // parses differently depending on the machine's culture settings.
                    return (T)Convert.ChangeType(x.Value, typeof(T));
                }
            }
            catch { }
            return default(T);
        }

        public void AddDynamicSetting(string name, string value)
        {
            // Replacing a key moves it to the end of the list, changing the order written by
            // GetDynamicData.
            if ((_settings.Exists(c => c.Key.Equals(name))))
            {
                var x = _settings.First(c => c.Key.Equals(name));
                _settings.Remove(x);
            }
            var y = new KeyValuePair<string, string>(name, value);
            _settings.Add(y);
        }

        public void RemoveDynamicSetting(string name)
        {
            // Removes only the first entry with this key; duplicates that came from parsed data
            // remain.
            if ((_settings.Exists(c => c.Key.Equals(name))))
            {
                var y = _settings.First(c => c.Key.Equals(name));
                _settings.Remove(y);
            }
        }
        #endregion
    }
}
