/*
 * Starts and updates a move-out guide for a tenant. StartGuide has ForrStat create a guide copy
 * dated one day after the move-out date and loads the resulting status by id. It then clears
 * copied field values and guide-phase completion, writes the move-out columns straight to the
 * Lejer table, and copies letter numbers from the business-rule definition before calling Save.
 * UpdateGuide loads an existing status, rewrites only the Lejer columns and saves. Both return an
 * InfoMessages collection and catch exceptions into it instead of throwing. UpdateLetter
 * separately stamps one of eight letter-sent dates on the Lejer row and reports success as a bool.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using KonvBririZaToolbox.BrReader;
using KonvBririZaToolbox.Db;
using KonvBririZaToolbox.Generel;
using KonvBririZaToolbox.Kode;
using StackToolbox;
using UsdDato;

namespace KonvBririZaToolbox.ForretningsgangStatus
{

    public class FraflytningsGuideClass
    {
        /// <summary>
        /// Connection settings kept from the constructor; StartGuide, UpdateGuide and UpdateLetter
        /// each build a fresh BririZaDatabase from them on every call.
        /// </summary>
        private readonly string _server;
        private readonly string _database;
        private readonly string _username;
        private readonly string _password;
        private readonly bool _integrated;
        /// <summary>
        /// Property names in OtStrenge folders that ResetFields leaves alone while it sets every
        /// other value in those folders to "0".
        /// </summary>
        private readonly List<string> _ignoreList = new List<string>
            {"StatusSLVersion"};
        /// <summary>
        /// Property names in the "LejerL" folder that ResetFields returns to their defaults through
        /// SetToDefault.
        /// </summary>
        private readonly List<string> _resetList = new List<string>
        {"LejerAdresseID", "Jur2AdresseID", "SamleverAdresseID", "IfErindringIdKontraktRetur", "IfErindringIdLejerBetaling"};
        /// <summary>
        /// Format slots: {0} tenant id, {1} a SQL date literal or the word null, {2} the letter
        /// number, so letter 3 targets column FraflytBrev3AfsendtDato.
        /// </summary>
        private const string LejerUpdateDateSql = "Update Lejer Set FraflytBrev{2}AfsendtDato = {1} where lejerid = {0} ";
        private const string LjerUpdateSql1 = "Update Lejer Set FraflytOpsagtDato= @FraflytOpsagtDato, FraflytFrigorDato = @FraflytFrigorDato, FraflytFrigorDatoNy = @FraflytFrigorDato, FraflytFrigorAarsag = @FraflytFrigorAarsag, FraflytOpsigAarsag = @FraflytOpsigAarsag, FraflytOpsigVarsel = @FraflytOpsigVarsel, FraflytIstandPeriode = @FraflytIstandPeriode, LejerStatus = (select top 1 kodeid from kode (NOLOCK) where kodetabel = 'Lejerstatus' and kodetabelgruppe = 4) where lejerid = @lejerid ";
        private const string LjerUpdateSql = "Update Lejer Set {0} where lejerid = @lejerid ";

        public FraflytningsGuideClass(string server, string database, string username, string password, bool isIntegrated)
        {
            _server = server;
            _database = database;
            _username = username;
            _password = password;
            _integrated = isIntegrated;
        }

        /// <summary>
        /// Validation errors and the missing-date error return early with messages and no guide
        /// copy; otherwise the returned success message carries the id of the new status.
        /// </summary>
        public InfoMessages StartGuide(Fraflytningsdata data)
        {
            var infomessages = new InfoMessages();
            // Validate only rejects a LejerId of 0; on failure it has already added its message
            // and no database object is created.
            if (Validate(infomessages, data))
            {
                try
                {
                    var db = new BririZaDatabase(_server, _database, _username, _password, _integrated);
                    var forrStatus = new BrReader.ForrStat(db.Server, db.Database, db.UserName,
                        db.Password);

                    // The guide copy's date is derived from the move-out date, so without it
                    // nothing is created.
                    if (data.FraflytningDato == null)
                    {
                        infomessages.AddError("Create Error fraflytningsdato skal udfyldes", "Lejer oprettelse");
                    }
                    else
                    {
                        // The copy is dated one day after the move-out date, so a move-out on the
                        // 14th gives a copy dated the 15th.
                        var id = forrStatus.CreateFraflytGuideCopy(data.LejerId, data.FraflytningDato.Value.AddDays(1),
                            data.BrugerInit, null, false);
                        var forretningsgangStatus =
                            new ForretningsgangStatus(db.Server, db.Database, db.UserName, db.Password);
                        forretningsgangStatus.LoadById(id);
                        // The resets must run before UpdateData and UpdateForrStatFromforrDef, or
                        // they would wipe the values those calls write; the status object only
                        // reaches the database at Save, but the Lejer update inside UpdateData
                        // executes immediately.
                        ResetFields(forretningsgangStatus);
                        ResetGuideStatus(forretningsgangStatus);
                        UpdateData(db, forretningsgangStatus, data, true);
                        UpdateForrStatFromforrDef(db, forretningsgangStatus, data.FraflytningDato);

                        forretningsgangStatus.Save();
                        infomessages.AddSucces("Start fraflytningsguide", "", id);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including one after the Lejer SQL has already run, ends here;
                    // the Lejer row keeps what was written.
                    infomessages.AddError("Create Error", WinApiHelper.FlattenException(ex));
                }
            }
            return infomessages;
        }

        public InfoMessages UpdateGuide(int forrStatId, Fraflytningsdata data)
        {
            var infomessages = new InfoMessages();

            // Zero and negative ids are rejected before any database object is created.
            if (forrStatId <= 0)
            {
                infomessages.AddError("Input validation error", "forrStatId cannot be empty");
            }
            else
            {
                try
                {
                    var db = new BririZaDatabase(_server, _database, _username, _password, _integrated);
                    var forretningsgangStatus =
                        new ForretningsgangStatus(db.Server, db.Database, db.UserName, db.Password);
                    forretningsgangStatus.LoadById(forrStatId);

                    // This uses the server settings passed to the constructor.
                    UpdateData(db, forretningsgangStatus, data, false);

                    forretningsgangStatus.Save();
                    infomessages.AddSucces("Update fraflytningsguide", "", forrStatId);
                }
                catch (Exception ex)
                {
                    infomessages.AddError("Create Error", WinApiHelper.FlattenException(ex));
                }
            }
            return infomessages;
        }

        /// <summary>
        /// Returns false and adds an error only when LejerId is 0; every other field is left for
        /// the callers to check.
        /// </summary>
        private bool Validate(InfoMessages infomessages, Fraflytningsdata data)
        {
            if (data.LejerId == 0)
            {
                infomessages.AddError("Input validation error", "Lejerid and Lejerkey cannot be empty");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false for letter numbers outside 1–8 or on any exception, and true once the
        /// statement has executed, even if no row matched.
        /// </summary>
        public bool UpdateLetter(int lejerid, int letterno, DateTime? date)
        {
            try
            {
                if (letterno < 1 || letterno > 8)
                    return false;
                // A null date becomes the literal null and clears the column; any other date is
                // turned into a SQL string by SqlHelper and placed directly into the statement
                // text.
                var strDate = date == null ? "null" : SqlHelper.ConvertToSqlString(date);
                // This uses the server settings passed to the constructor.
                BririZaDatabase database = new BririZaDatabase(_server, _database, _username, _password, _integrated);
                using (var conn = database.DbConnection)
                {
                    var strsql = string.Format(LejerUpdateDateSql, lejerid, strDate, letterno);
                    using (var cmd = new SqlCommand(strsql, conn))
                    {
                        // The finally closes the connection even when the execute throws; the
                        // exception then reaches the outer catch and the method returns false.
                        conn.Open();
                        try
                        {
                            cmd.ExecuteNonQuery();
                        }
                        finally
                        {
                            conn.Close();
                        }
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Loads the business-rule definition for the status's ForrDefId and uses its first entry;
        /// an empty result makes the index throw, which the public callers catch into their
        /// messages.
        /// </summary>
        private void UpdateData(BririZaDatabase db, ForretningsgangStatus forretningsgangStatus, Fraflytningsdata data, bool reset)
        {
            var reader = new BrReader.BrReader(db.Server, db.Database, db.UserName, db.Password);
            List<BrData> brDataList = reader.LoadById(forretningsgangStatus.ForrDefId);
            BrData brData = brDataList[0];

            UpdateLejer(db, brData, forretningsgangStatus, data);

            // Only StartGuide passes reset true: the jur-1 address id becomes "0" and the e-mail
            // and name fields become empty, each added to LejerL if it is not there.
            if (reset)
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "FraflytJur1AdresseID", "0", Brconsts.BrTypeInteger);
            if (reset)
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "FraflytJur1EMail", "", Brconsts.BrTypeString8);
            if (reset)
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "FraflytJur1Navn1", "", Brconsts.BrTypeString8);
            if (reset)
                ChangeForrstatValue(forretningsgangStatus, "LejerL", "FraflytJur1Navn2", "", Brconsts.BrTypeString8);

            // GemData is removed outright rather than emptied.
            if (reset)
                RemoveForrstatValue(forretningsgangStatus, "LejerL", "GemData");
        }

        /// <summary>
        /// Builds BririZaDatabase without the constructor's settings, unlike the public entry
        /// points.
        /// </summary>
        private void UpdateData(ForretningsgangStatus forretningsgangStatus, Fraflytningsdata data, bool reset)
        {
            var db = new BririZaDatabase();
            UpdateData(db, forretningsgangStatus, data, reset);
        }

        private void UpdateForrStatFromforrDef(ForretningsgangStatus forretningsgangStatus, DateTime? fraflytDato)
        {
            var db = new BririZaDatabase();
            UpdateForrStatFromforrDef(db, forretningsgangStatus, fraflytDato);
        }

        /// <summary>
        /// Copies each letter number from the definition into LejerL under a new name, using "0"
        /// when the definition has no value; fields missing from the status are added by
        /// ChangeOrAddValue.
        /// </summary>
        private void UpdateForrStatFromforrDef(BririZaDatabase db, ForretningsgangStatus forretningsgangStatus, DateTime? fraflytDato)
        {
            var reader = new BrReader.BrReader(db.Server, db.Database, db.UserName, db.Password);
            List<BrData> brDataList = reader.LoadById(forretningsgangStatus.ForrDefId);
            BrData brData = brDataList[0];

            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev1Nr", "Brev1BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev2Nr", "Brev2BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev3Nr", "Brev3BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev4Nr", "Brev4BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev5Nr", "Brev5BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev6Nr", "Brev6BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev7Nr", "Brev7BrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev8Nr", "Brev8BrevNr", "0", Brconsts.BrTypeInteger);
            // Source and target names differ here: BrevOpsigelseNr is filled from
            // FraflytOpgBrevNr.
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "BrevOpsigelseNr", "FraflytOpgBrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "BrevSynNr", "BrevSynBrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "BrevIstandNr", "BrevIstandBrevNr", "0", Brconsts.BrTypeInteger);
            ChangeOrAddValue(forretningsgangStatus, brData, "LejerL", "Brev8Nr", "Brev8BrevNr", "0", Brconsts.BrTypeInteger);

            // Both flags are set to "False" so the new guide starts with address update and
            // posting not done.
            ChangeForrstatValue(forretningsgangStatus, "LejerL", "FraflytAdresseOpdateret", "False", Brconsts.BrTypeBooleanFalse);
            ChangeForrstatValue(forretningsgangStatus, "LejerL", "FraflytBogfort", "False", Brconsts.BrTypeBooleanFalse);
        }

        /// <summary>
        /// Walks every folder and, for component folders whose class name is "tguidefase" in any
        /// case, sets Done to false and removes DoneUserInit and DoneDateTime so the phases look
        /// unstarted.
        /// </summary>
        private void ResetGuideStatus(ForretningsgangStatus forretningsgangStatus)
        {
            foreach (TuObjektMappe value in forretningsgangStatus)
            {
                if (value.ObjektType == ObjektTyper.OtKomponent)
                {
                    if (value.ForrStatDataList.ClassName.ToLower().Equals("tguidefase"))
                    {
                        DataItem dataItem = forretningsgangStatus.GetProperty(value.Id, "Done");
                        if (dataItem != null) dataItem.PropValue = false;

                        DataItem dataItem2 = forretningsgangStatus.GetProperty(value.Id, "DoneUserInit");
                        if (dataItem2 != null) value.ForrStatDataList.Remove(dataItem2);

                        DataItem dataItem3 = forretningsgangStatus.GetProperty(value.Id, "DoneDateTime");
                        if (dataItem3 != null) value.ForrStatDataList.Remove(dataItem3);
                    }
                }
            }
        }

        private void RemoveForrstatValue(ForretningsgangStatus forretningsgangStatus, string mappeid, string field)
        {
            forretningsgangStatus.RemoveValue(mappeid, field);
        }

        /// <summary>
        /// ChangeValue returns false when the field is not in the folder; only then is a new
        /// DataItem added, with the type code stored as a byte.
        /// </summary>
        private void ChangeForrstatValue(ForretningsgangStatus forretningsgangStatus, string mappeid, string field, string valuestr, Brconsts valuetype)
        {
            if (!forretningsgangStatus.ChangeValue(mappeid, field, valuestr, valuetype))
            {
                DataItem newdataItem = new DataItem { PropName = field, PropType = (byte)valuetype, PropValue = valuestr };
                forretningsgangStatus.AddValue(mappeid, newdataItem);
            }
        }

        /// <summary>
        /// Same change-or-add pattern, but the change uses the ChangeValue overload without a type,
        /// so valuetype matters only when a new item is added.
        /// </summary>
        private void ChangeForrstatValueDateTime(ForretningsgangStatus forretningsgangStatus, string mappeid, string field, string valuestr, Brconsts valuetype)
        {
            if (!forretningsgangStatus.ChangeValue(mappeid, field, valuestr))
            {
                DataItem newdataItem = new DataItem { PropName = field, PropType = (byte)valuetype, PropValue = valuestr };
                forretningsgangStatus.AddValue(mappeid, newdataItem);
            }
        }

        /// <summary>
        /// Clears state copied into the new guide: reset-list fields in "LejerL" go to their
        /// defaults, and every non-ignored value in OtStrenge folders becomes the string "0".
        /// </summary>
        private void ResetFields(ForretningsgangStatus forretningsgangStatus)
        {
            foreach (TuObjektMappe value in forretningsgangStatus)
            {
                if (value.Id == "LejerL")
                {
                    foreach (DataItem dataItem in value.ForrStatDataList)
                    {
                        if (_resetList.Contains(dataItem.PropName))
                        {
                            dataItem.SetToDefault();
                        }
                    }
                }
                // This check is independent of the "LejerL" check above, so a folder matching both
                // is processed by both loops.
                if (value.ObjektType == ObjektTyper.OtStrenge)
                {
                    foreach (DataItem dataItem in value.ForrStatDataList)
                    {
                        if (!_ignoreList.Contains(dataItem.PropName))
                        {
                            dataItem.PropValue = "0";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads fromName from the definition, falling back to fromDefault, and writes it to toName
        /// in the given folder, adding the item if ChangeValue finds nothing to change.
        /// </summary>
        private static void ChangeOrAddValue(ForretningsgangStatus forretningsgangStatus, BrData brData, string mappeid, string toName, string fromName, string fromDefault, Brconsts toType)
        {
            if (!forretningsgangStatus.ChangeValue(mappeid, toName, brData.GetValue(fromName, fromDefault), toType))
            {
                DataItem newdataItem = new DataItem { PropName = toName, PropType = (byte)toType, PropValue = brData.GetValue(fromName, fromDefault) };
                // Only on add: a false-typed value of "J" is stored with type code 9, and a
                // true-typed value of "N" with type code 8; changed items keep the type given to
                // ChangeValue.
                if (toType == Brconsts.BrTypeBooleanFalse)
                {
                    if (newdataItem.PropValue.ToString() == "J")
                        newdataItem.PropType = 9;
                }
                if (toType == Brconsts.BrTypeBooleanTrue)
                {
                    if (newdataItem.PropValue.ToString() == "N")
                        newdataItem.PropType = 8;
                }
                forretningsgangStatus.AddValue(mappeid, newdataItem);
            }
        }

        /// <summary>
        /// Returns the given date, or today's date when none is given.
        /// </summary>
        private DateTime BeregnFrigorDato(DateTime? fraflytDato)
        {
            return (fraflytDato != null) ?
                (DateTime)fraflytDato : DateTime.Today;
        }

        /// <summary>
        /// Builds the SET list only from fields that have values, with a comma before each clause
        /// after the first. With only FraflytningDato set the list is the three
        /// FraflytFrigorDato/FraflytFrigorDatoNy/FraflytDatoAftalt assignments followed by the
        /// LejerStatus assignment.
        /// </summary>
        private void UpdateLejer(BririZaDatabase db, BrData brData, ForretningsgangStatus forretningsgangStatus, Fraflytningsdata data)
        {
            var strBuilder = new StringBuilder("");
            if (data.OpsigelsesDato != null)
                strBuilder.Append("FraflytOpsagtDato = @FraflytOpsagtDato");
            if (data.FraflytningDato != null)
            {
                if (strBuilder.Length > 0) strBuilder.Append(",");
                // One @FraflytFrigorDato parameter feeds all three date columns.
                strBuilder.Append("FraflytFrigorDato = @FraflytFrigorDato, FraflytFrigorDatoNy = @FraflytFrigorDato");
                strBuilder.Append(",FraflytDatoAftalt = @FraflytFrigorDato");
            }

            // FraFlytDatoOnsket is written only when the Lejer table has that column, so databases
            // without it still accept the statement; the same flag later decides whether the
            // parameter is added.
            var fraFlytDatoOnsketExists = BririZaDatabase.Exists(db.DbConnection,
                "SELECT * FROM INFORMATION_SCHEMA.COLUMNS  where table_Name = 'LEJER' and column_name = 'FraFlytDatoOnsket'", true);

            if (fraFlytDatoOnsketExists)
            {
                if (data.FraFlytDatoOnsket != null)
                {
                    if (strBuilder.Length > 0) strBuilder.Append(",");
                    strBuilder.Append("FraFlytDatoOnsket = @FraFlytDatoOnsket");
                }
            }
            if (data.FraflytningsAarsag != null)
            {
                if (strBuilder.Length > 0) strBuilder.Append(",");
                strBuilder.Append("FraflytFrigorAarsag = @FraflytFrigorAarsag");
            }
            if (data.IstandPeriode != null)
            {
                if (strBuilder.Length > 0) strBuilder.Append(",");
                strBuilder.Append("FraflytIstandPeriode = @FraflytIstandPeriode");
            }
            if (data.OpsigelsesAarsag != null)
            {
                if (strBuilder.Length > 0) strBuilder.Append(",");
                strBuilder.Append("FraflytOpsigAarsag = @FraflytOpsigAarsag");
            }
            if (data.OpsigelsesVarsel != null)
            {
                if (strBuilder.Length > 0) strBuilder.Append(",");
                strBuilder.Append("FraflytOpsigVarsel = @FraflytOpsigVarsel");
            }
            // LejerStatus is always set, so the list is never empty and the following length check
            // always passes.
            if (strBuilder.Length > 0) strBuilder.Append(",");
            strBuilder.Append("LejerStatus = (select top 1 kodeid from kode (NOLOCK) where kodetabel = 'Lejerstatus' and kodetabelgruppe = 4) ");
            if (strBuilder.Length > 0)
            {
                using (var conn = db.DbConnection)
                {
                    var strsql = string.Format(LjerUpdateSql, strBuilder);
                    using (var cmd = new SqlCommand(strsql, conn))
                    {
                        // The row is chosen by the status's RecordId rather than by data.LejerId.
                        cmd.Parameters.Add("@lejerid", System.Data.SqlDbType.Int).Value = forretningsgangStatus.RecordId;
                        // Parameters are added under the same null checks as their SET clauses, so
                        // every placeholder in the statement has a matching parameter.
                        if (data.FraflytningDato != null)
                            cmd.Parameters.Add("@FraflytFrigorDato", System.Data.SqlDbType.DateTime).Value =
                                data.FraflytningDato;
                        if (data.OpsigelsesDato != null)
                            cmd.Parameters.Add("@FraflytOpsagtDato", System.Data.SqlDbType.DateTime).Value =
                                data.OpsigelsesDato;
                        if (data.FraflytningsAarsag != null)
                            cmd.Parameters.Add("@FraflytFrigorAarsag", System.Data.SqlDbType.Int).Value =
                                data.FraflytningsAarsag;
                        if (data.IstandPeriode != null)
                            cmd.Parameters.Add("@FraflytIstandPeriode", System.Data.SqlDbType.Int).Value =
                                data.IstandPeriode;
                        if (data.OpsigelsesAarsag != null)
                            cmd.Parameters.Add("@FraflytOpsigAarsag", System.Data.SqlDbType.Int).Value =
                                data.OpsigelsesAarsag;
                        if (data.OpsigelsesVarsel != null)
                            cmd.Parameters.Add("@FraflytOpsigVarsel", System.Data.SqlDbType.Int).Value =
                                data.OpsigelsesVarsel;

                        if (fraFlytDatoOnsketExists)
                        {
                            if (data.FraFlytDatoOnsket != null)
                                cmd.Parameters.Add("@FraFlytDatoOnsket", System.Data.SqlDbType.DateTime).Value =
                                    data.FraFlytDatoOnsket;
                        }


                        conn.Open();
                        try
                        {
                            cmd.ExecuteNonQuery();
                        }
                        finally
                        {
                            conn.Close();
                        }
                    }
                }
            }
        }

        private void UpdateLejer(BrData brData, ForretningsgangStatus forretningsgangStatus, Fraflytningsdata data)
        {
            var db = new BririZaDatabase();
            UpdateLejer(db, brData, forretningsgangStatus, data);
        }

        /// <summary>
        /// Picks the Lobedage of an earlier tenant on the same lease, meaning a lower LejerNr,
        /// taking the highest such number first, unless the given tenant's status is the group-7
        /// LEJERSTATUS code; no row gives 0.
        /// </summary>
        private int? GetFraflytterLobeDage(int lejerId)
        {
            var strsql = new StringBuilder();
            strsql.AppendLine("select P.Lobedage from Lejer P (NOLOCK)");
            strsql.AppendLine("  join Lejer L (NOLOCK) on (P.SelskabNr = L.SelskabNr and P.EjendomNr = L.EjendomNr and P.LejemaalNr = L.LejemaalNr ");
            strsql.AppendLine($"  and P.LejerNr < L.LejerNr and L.LejerID = {lejerId})");
            strsql.AppendLine(" where L.LejerStatus <> (select top 1 kodeid from kode k (NOLOCK) where kodetabel = 'LEJERSTATUS' and kodetabelgruppe = 7)");
            strsql.AppendLine(" order by P.LejerNr Desc");
            var obj = GetValueFromSql(strsql.ToString());
            return obj;
        }

        /// <summary>
        /// Reads the Lobedage of the property the tenant belongs to, matched on SelskabNr and
        /// EjendomNr.
        /// </summary>
        private int? GetEjendomLobeDage(int lejerId)
        {
            var strsql = new StringBuilder();
            strsql.AppendLine("select  E.Lobedage from   Ejendom E (NOLOCK)");
            strsql.AppendLine($"  join Lejer L (NOLOCK) on (E.SelskabNr = L.SelskabNr and E.EjendomNr = L.EjendomNr and L.LejerID = {lejerId})");
            var obj = GetValueFromSql(strsql.ToString());
            return obj;
        }

        /// <summary>
        /// Returns the first column of the first row as an int, or 0 when there is no row or the
        /// value is NULL.
        /// </summary>
        private int GetValueFromSql(string sql)
        {
            int lobeDage = 0;
            BririZaDatabase database = new BririZaDatabase();
            using (var conn = database.DbConnection)
            {
                using (var cmd = new SqlCommand(sql, conn))
                {
                    conn.Open();
                    try
                    {
                        var reader = cmd.ExecuteReader();
                        if (reader.Read())
                        {
                            if (!reader.IsDBNull(0))
                                lobeDage = reader.GetInt32(0);
                        }
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            return lobeDage;
        }

        private DateTime? GetDateTimeFieldValue(string fieldname)
        {
            return null;
        }

        /// <summary>
        /// Loads the code list through the default database's connection string and looks up one
        /// code by its id.
        /// </summary>
        private Kode.Kode GetKodeFromId(int id)
        {
            var database = new BririZaDatabase();
            var allKoderList = new Kode.Koder(database.Connectionstring);
            return allKoderList.GetKoderByKodeId(id);
        }
        /// <summary>
        /// Computes a due date from the first rule that applies: the tenant's move-in Lobedage code
        /// when moving is requested and that id is positive, then the one-off Lobedage code, then
        /// the earliest-due code; with none of these, dato is returned unchanged.
        /// </summary>
        private DateTime BeregnEngangsForfald(DateTime dato, bool rykForfaldTilLejerLobedage, string lobedageForEngangsPoster,
            string tidligsteForfaldEngangsPoster, int indflytLobedage)
        {
            if (rykForfaldTilLejerLobedage)
            {
                if (indflytLobedage > 0)
                {
                    var kode = GetKodeFromId(indflytLobedage);
                    var usd = new DateFunctions();
                    // The code's TagTekst is passed to DateFunctions.RelativeDate to move the
                    // date.
                    return usd.RelativeDate(dato, kode.TagTekst);
                }
            }

            if (!string.IsNullOrEmpty(lobedageForEngangsPoster))
            {
                // Convert.ToInt32 throws on non-numeric text; a value of 0 or less skips this
                // rule.
                var lobeDage = Convert.ToInt32(lobedageForEngangsPoster);
                if (lobeDage > 0)
                {
                    var kode = GetKodeFromId(lobeDage);
                    var usd = new DateFunctions();
                    return usd.RelativeDate(dato, kode.TagTekst);
                }
            }

            if (!string.IsNullOrEmpty(tidligsteForfaldEngangsPoster))
            {
                var tidliegsteLobeDage = Convert.ToInt32(tidligsteForfaldEngangsPoster);
                if (tidliegsteLobeDage > 0)
                {
                    var kode = GetKodeFromId(tidliegsteLobeDage);
                    var usd = new DateFunctions();
                    var minFristDato = usd.RelativeDate(dato, kode.TagTekst);
                    // The earliest-due rule never moves a date earlier: if dato is after the
                    // computed minimum, dato wins, otherwise the minimum is used.
                    return dato > minFristDato ? dato : minFristDato;
                }
            }
            return dato;
        }
    }
}
