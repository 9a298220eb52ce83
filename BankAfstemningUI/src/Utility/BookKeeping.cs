using System;
using System.Data.SqlClient;
using BankAfstemning;
using BankAfstemning.Integration;
using KonvBririZaToolbox.Db;
using KonvBririZaToolbox.Tabeller.Kladde;

namespace BankAfstemningUI.Utility
{
    public static class BookKeeping
    {
        private const string NoteAccountSql =
            "select n.Dato, n.Bemaerkning, ck.FinSelskabNr, ck.Art from Note n (NOLOCK) " +
            "join CheckKonto ck (NOLOCK) on ck.CheckKontoId = n.RecordID " +
            "where n.NoteID = @noteId and n.Tabelnavn = 'CHECKKONTO'";

        /// <summary>
        /// Books an approved reconciliation in the user's journal: one line of amount 0 on the cash
        /// account that the report note is stored on, dated and named as the note, with the note (the
        /// report) as its voucher. Nothing is booked without a note (id 0) or when the note is not
        /// stored on a cash account.
        /// </summary>
        public static void CreateBogforing(int noteId)
        {
            if (noteId <= 0)
                return;
            var connectionString = SystemData.Instance.ValdafenDb.Connectionstring;
            DateTime dato;
            string tekst, art;
            int finselskabNr;
            using (var conn = new SqlConnection(connectionString))
            using (var cmd = new SqlCommand(NoteAccountSql, conn))
            {
                cmd.Parameters.AddWithValue("@noteId", noteId);
                conn.Open();
                using (var reader = cmd.ExecuteReader())
                {
                    if (!reader.Read())
                        return;
                    dato = reader.SafeGet("Dato", DateTime.Today);
                    tekst = reader.SafeGet("Bemaerkning", "");
                    finselskabNr = reader.SafeGet<int>("FinSelskabNr");
                    art = reader.SafeGet<string>("Art");
                }
            }

            var kladdehoved = new GemKladdehoved(connectionString, SystemData.Instance.UserSettings.KladdehovedId ?? 0);
            var maxLinjeNr = kladdehoved.GetMaxLinjeNr();
            var linje = kladdehoved.OpretFinansKladdelin();
            linje.KladdeLinId = BoligHelper.GetNextId("Kladdelin");
            linje.LinieNr = maxLinjeNr + 1;
            linje.BilagsNr = string.IsNullOrEmpty(SystemData.Instance.SystemSetting.BilagsAlias) ? "*" : SystemData.Instance.SystemSetting.BilagsAlias;
            linje.Tekst = tekst.Length > 40 ? tekst.Substring(0, 40) : tekst;
            linje.BogforBelob = 0;
            linje.FinselskabNr = finselskabNr;
            linje.Art = art;
            linje.BogforingsDato = dato;
            linje.Noter.Add(noteId);
            kladdehoved.Save();
        }
    }
}
