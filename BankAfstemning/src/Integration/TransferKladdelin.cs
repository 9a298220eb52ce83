/*
 * Turns bank transactions, external transactions and existing finance postings into lines of a
 * journal ("kladde") identified by kladdehovedId. It then saves the journal and writes each
 * assigned journal-line id back to DSBankTransaction. Every entry point loads a GemKladdehoved and
 * numbers its new lines after the journal's current maximum line number. For bank transactions,
 * CreateKladdelin filters lines with ShouldIgnoreLine and picks the first matching booking rule
 * with GetRegel. HandleBogforLine then fills the line, attaches notes made from files or extra
 * data, and lets CreateModPost add the counter entry, either on the same line or on a second line.
 * The ExternalAccount given to the constructor supplies the finance company number and Art used as
 * counter account and as placeholder values, so any method that reads it needs a constructor that
 * sets it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using BankAfstemning.BankafstemningEnum;
using BankAfstemning.Formel;
using BankAfstemning.Models;
using BankAfstemning.Noter;
using BankAfstemning.Properties;
using BankAfstemning.Utility;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using KonvToolbox;
using KonvBririZaToolbox;
using KonvBririZaToolbox.Db;
using KonvBririZaToolbox.Kode;
using KonvBririZaToolbox.Numrator;
using KonvBririZaToolbox.Note;
using KonvBririZaToolbox.Tabeller.Kladde;
using TransactionFormulaField = BankAfstemning.Formel.TransactionFormulaField;

namespace BankAfstemning.Integration
{
    /// <summary>
    /// Note ids come from the Numrator; journal-line ids come from BoligHelper.GetNextId.
    /// </summary>
    public class TransferKladdelin
    {
        /// <summary>
        /// Supplies the connection string for every query and save, plus the user and system
        /// settings read while building lines.
        /// </summary>
        private readonly SystemData _systemData;
        /// <summary>
        /// Issues the NoteId for every note created by CreateComment, CreatePlainTextNote and
        /// CreateNote.
        /// </summary>
        private readonly Numrator _numrator;
        /// <summary>
        /// Chooses between the automatic and the manual rule set in GetRegel.
        /// </summary>
        private readonly bool _automatic;
        /// <summary>
        /// Counter account for bank lines; its FinSelskabNr and Art also fill the {f} and {k}
        /// placeholders in rules and file renames.
        /// </summary>
        private readonly ExternalAccount _externalAccount;
        /// <summary>
        /// Read only when a bank transaction is converted into formula fields for rule matching.
        /// </summary>
        private readonly BankAccount _bankAccount;


        /// <summary>
        /// Leaves _bankAccount null and _automatic false.
        /// </summary>
        public TransferKladdelin(SystemData systemData, ExternalAccount externalAccount)
        {
            _systemData = systemData;
            _externalAccount = externalAccount;
            _numrator = new Numrator(_systemData.ValdafenDb.Connectionstring);
        }

        /// <summary>
        /// Leaves _externalAccount null, so only the members that never read it can be used: both
        /// DoFinans overloads, CreateComment and GetPlacement.
        /// </summary>
        public TransferKladdelin(SystemData systemData)
        {
            _systemData = systemData;
            _numrator = new Numrator(_systemData.ValdafenDb.Connectionstring);
        }

        public TransferKladdelin(SystemData systemData, ExternalAccount externalAccount, BankAccount bankAccount, bool automatic = false)
        {
            _systemData = systemData;
            _externalAccount = externalAccount;
            _bankAccount = bankAccount;
            _automatic = automatic;
            _numrator = new Numrator(_systemData.ValdafenDb.Connectionstring);
        }

        /// <summary>
        /// Reads every posting that shares a transaction id (transAction true) or a run id
        /// (Korselid) with posting finposid. Auto-created rows and intermediate-account rows are
        /// left out, and the result is ordered by Finposid. With no match the list is empty.
        /// </summary>
        private List<JournalFinpos> FindFinPos(int finposid, bool transAction)
        {
            var poster = new List<JournalFinpos>();

            try
            {
            using (var conn = new SqlConnection(_systemData.ValdafenDb.Connectionstring))
            {
                var sb = new StringBuilder();
                    sb.AppendLine("select Finselskabnr, art , tekst, bogforingsdato, belob, BilagsNr");
                // The chosen key column is aliased SporId, so ReadJournalFinpos reads either kind
                // of id from the same field.
                var identifier = transAction ? "TransaktionId" : "Korselid";
                    sb.AppendLine($", {identifier} as SporId");
                sb.AppendLine(" from finpos f (NOLOCK)");
                // Example: transAction true and finposid 10 give "where TransaktionId in (select
                // TransaktionId ... where finposid = 10)", which returns the whole group posting
                // 10 belongs to.
                sb.AppendLine($"where {identifier} in (select {identifier} from finpos fp (NOLOCK) where finposid = {finposid})");
                    sb.AppendLine("and f.AutoOprettetJN = 'N'");
                    sb.AppendLine("and f.MellemRegnJN = 'N'");
                    sb.AppendLine("order by Finposid ");
                SqlCommand cmd = BaSqlCommand.GetSqlCommand(sb.ToString(), conn);
                conn.Open();

                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                      while (reader.Read()) poster.Add(ReadJournalFinpos(reader));
                        conn.Close();
                }
                }
            }
            catch (Exception e)
            {
                // The error is logged to the console and rethrown, so callers still see the
                // failure.
                Console.WriteLine(e);
                throw;
            }
            return poster;
        }

        /// <summary>
        /// Maps one row of FindFinPos's result, using the column names and aliases chosen in that
        /// query.
        /// </summary>
        private static JournalFinpos ReadJournalFinpos(SqlDataReader reader)
        {
            return new JournalFinpos
            {
                FinselskabNr = reader.SafeGet<int>("FinselskabNr"),
                Art = reader.SafeGet<string>("art"),
                Tekst = reader.SafeGet<string>("tekst"),
                Dato = reader.SafeGet<DateTime>("bogforingsdato"),
                Belob = reader.SafeGet<decimal>("belob"),
                SporId = reader.SafeGet<int>("SporId"),
                BilagsNr = reader.SafeGet<string>("BilagsNr"),
            };
        }

        /// <summary>
        /// Appends exactly one line with the amount as given and no counter entry. It is posted on
        /// the account ea names rather than on _externalAccount.
        /// </summary>
        public void DoFinans(double belob, DateTime dato, ExternalAccount ea, int kladdehovedId, string bilagsalias, string kladdetekst)
        {
            var kl = new GemKladdehoved(_systemData.ValdafenDb.Connectionstring, kladdehovedId);

            var maxLinjeNr = kl.GetMaxLinjeNr();
            var linieNr = 0;

            var fl = kl.OpretFinansKladdelin();

            fl.KladdeLinId = BoligHelper.GetNextId("Kladdelin");
            linieNr++;
            // The voucher number is "*" unless a non-empty alias is passed.
            var bilag = "*";
            if (!string.IsNullOrEmpty(bilagsalias)) bilag = bilagsalias;
            fl.BilagsNr = bilag;

            fl.LinieNr = maxLinjeNr + linieNr;
            fl.Tekst = kladdetekst;
            fl.BogforBelob = belob;

            fl.FinselskabNr = ea.FinSelskabNr.GetValueOrDefault();
            fl.Art = ea.Art;

            // The journal text is limited to 40 characters; this cap is applied everywhere a
            // line's text is set in this class.
            if (fl.Tekst.Length > 40) fl.Tekst = fl.Tekst.Substring(0, 40);
            fl.BogforingsDato = dato;


            kl.Save();
        }

        /// <summary>
        /// Reverses a group of postings: each posting found by FindFinPos gets a line with its
        /// amount negated, on its own company, Art and date, so the group is cancelled out.
        /// Example: postings +100 and -100 become lines -100 and +100, numbered maximum + 1 and
        /// maximum + 2.
        /// </summary>
        public void DoFinans(int finposid, int kladdehovedId, string bilagsalias, bool transAction, string comment)
        {
            var kl = new GemKladdehoved(_systemData.ValdafenDb.Connectionstring, kladdehovedId);

            var maxLinjeNr = kl.GetMaxLinjeNr();

            var poster = FindFinPos(finposid, transAction);
            // The comment note is created and saved once, before the lines, and the same note id
            // is attached to every line.
            Note comm = CreateComment(SystemData.Instance.ActiveUser, comment, GetOmposteringsNote(transAction ? OmposteringsType.Transaktion : OmposteringsType.Korsel, poster));

            var linieNr = 0;
            foreach (var p in poster)
            {
                var fl = kl.OpretFinansKladdelin();

                fl.KladdeLinId = BoligHelper.GetNextId("Kladdelin");
                linieNr++;
                var bilag = "*";
                if (!string.IsNullOrEmpty(bilagsalias)) bilag = bilagsalias;
                // Only the first line carries the alias or "*"; each following line gets "-".
                if (linieNr != 1) bilag = "-";
                fl.BilagsNr = bilag;

                // CreateComment returns null when no suitable note type exists; the lines are then
                // written without a comment.
                if (comm != null)
                    fl.Kommentarer.Add(comm.NoteId);
                fl.LinieNr = maxLinjeNr + linieNr;
                fl.Tekst = p.Tekst;
                fl.BogforBelob = -Convert.ToDouble(p.Belob);
                fl.FinselskabNr = p.FinselskabNr;
                fl.Art = p.Art;

                if (fl.Tekst.Length > 40) fl.Tekst = fl.Tekst.Substring(0, 40);
                fl.BogforingsDato = p.Dato;
            }
            kl.Save();
        }

        /// <summary>
        /// Builds the description from the first transaction only, or returns "" for an empty list.
        /// Its BilagsNr, TransactionId and Date fill the finposid-style template, and the other two
        /// ids are passed as -1.
        /// </summary>
        private string GetOmposteringsNote(OmposteringsType omposteringsType, List<ExternalTransaction> poster)
        {
            if (!poster.Any())
            {
            return "";
        }
            var ba = poster[0];
            return GetOmposteringsNote(omposteringsType, ba.BilagsNr, ba.TransactionId, -1, -1, ba.Date);
        }

        /// <summary>
        /// Picks a resource template by posting type and formats it with the voucher number, the id
        /// belonging to that type and the date as dd-MM-yyyy. Postering and Workflow share a
        /// template. A missing resource gives an empty format string, so the result is "".
        /// </summary>
        private string GetOmposteringsNote(OmposteringsType omposteringsType, string? bilagsNr, int finposid, int transactionId, int korselsId, DateTime bogforingsDato)
        {
            switch (omposteringsType)
            {
                case OmposteringsType.Postering:
                case OmposteringsType.Workflow:
                    return String.Format(Resource.ResourceManager.GetString("Omposter_Post") ?? "", bilagsNr, finposid, bogforingsDato.ToString("dd-MM-yyyy"));

                case OmposteringsType.Transaktion:
                    return String.Format(Resource.ResourceManager.GetString("Omposter_Transaktion") ?? "", bilagsNr, transactionId, bogforingsDato.ToString("dd-MM-yyyy"));

                case OmposteringsType.Korsel:
                    return String.Format(Resource.ResourceManager.GetString("Omposter_Korsel") ?? "", bilagsNr, korselsId, bogforingsDato.ToString("dd-MM-yyyy"));
            }

            // Any other enum value gets the generic "Omposter_bilag" text, without formatting.
            return Resource.ResourceManager.GetString("Omposter_bilag") ?? "";
        }

        private string GetOmposteringsNote(OmposteringsType omposteringsType, List<JournalFinpos> poster)
        {
            if (poster.Any())
            {
                var ba = poster[0];
                // SporId holds either a transaction id or a run id depending on how FindFinPos was
                // called, so it goes into the matching slot and the other slot gets -1.
                return GetOmposteringsNote(omposteringsType, ba.BilagsNr, -1, omposteringsType == OmposteringsType.Transaktion ? ba.SporId : -1,
                    omposteringsType == OmposteringsType.Transaktion ? -1 : ba.SporId, ba.Dato);
            }

            return "";
        }


        /// <summary>
        /// Books external transactions on the external account, one line per transaction, all
        /// sharing one comment note. An empty list returns before the journal is loaded or any note
        /// is created.
        /// </summary>
        public void CreateKladdelinWithComment(List<ExternalTransaction> transactions, int kladdehovedId, string kladdetekst, string comment)
        {
            if (transactions.Count == 0) return;
            var kl = new GemKladdehoved(_systemData.ValdafenDb.Connectionstring, kladdehovedId);

            var maxLinjeNr = kl.GetMaxLinjeNr(); //Max liniens nr
            var i = 0;                           //Tæller for antal kladdelinier
            Note comm = CreateComment(SystemData.Instance.ActiveUser, comment,  GetOmposteringsNote(OmposteringsType.Postering, transactions));
            foreach (var bt in transactions)
            {
                var fl = kl.OpretFinansKladdelin();

                // The second argument is 1 when a line carries its own counter account and 2
                // otherwise.
                fl.KladdeLinId = BoligHelper.GetNextId("Kladdelin", _systemData.UserSettings.DankladdelinIEn ? 1 : 2);
                bt.KladdeLinId = fl.KladdeLinId;
                // The id is stored on the transaction and it is marked dirty, so UpdateKladdeLinId
                // writes it back after the save.
                bt.Taint();

                //Linie for det interne finanskonto
                i++; 
                var bilag = "*"; //Sættes til stjerne medmindre settings fortæller noget andet

                // A system-wide voucher alias replaces "*" for every line.
                if (!string.IsNullOrEmpty(SystemData.Instance.SystemSetting.BilagsAlias)) bilag = SystemData.Instance.SystemSetting.BilagsAlias;
                fl.BilagsNr = bilag;

                fl.LinieNr = maxLinjeNr + i;
                fl.Tekst = bt.Text;
                fl.BogforBelob = Convert.ToDouble(bt.Amount);
                fl.FinselskabNr = _externalAccount.FinSelskabNr.GetValueOrDefault();

                if (comm != null) fl.Kommentarer.Add(comm.NoteId);

                // A non-empty kladdetekst replaces the transaction text on every line before the
                // 40-character cap.
                if (!string.IsNullOrEmpty(kladdetekst)) fl.Tekst = kladdetekst;
                if (fl.Tekst.Length > 40) fl.Tekst = fl.Tekst.Substring(0, 40);
                fl.BogforingsDato = bt.Date;

                //Linie for hvis vi bogfører modtager samtidig
                if (_systemData.UserSettings.DankladdelinIEn)
                {
                    // In one-line mode the counter account is written as "company-Art" on the same
                    // line, for example "12-5000".
                    fl.ModKontoStreng = _externalAccount.FinSelskabNr + "-" + _externalAccount.Art;
                    fl.ModKontoTekst = fl.Tekst;
                }
                else
                {
                    // Otherwise the same single line is posted with the opposite sign directly on
                    // the external account's Art and company.
                    fl.BogforBelob = -fl.BogforBelob;
                    fl.Art = _externalAccount.Art;
                    fl.FinselskabNr = _externalAccount.FinSelskabNr.GetValueOrDefault();
                }
            }

            // The ids are written back only after the journal is saved.
            kl.Save();  //Gem kladden
            UpdateKladdeLinId(transactions);
        }

        /// <summary>
        /// A line that already has a journal line is always skipped, even with force. Without
        /// force, mapped, reversed (IsTilbageFoert) and ignored lines are skipped too.
        /// </summary>
        private bool ShouldIgnoreLine(BankTransaction bt, bool force)
        {
            //ignore if already bookkept
            if (bt.KladdeLinId > 0)     
                return true;

            //if not force we should ignore
            if (!force)
            {
                if (bt.IsMapped || bt.IsTilbageFoert || bt.Ignore)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false for an empty list or when any step throws, and true once the journal is
        /// saved and the ids are written back. With bookKeepAll every line that isn't ignored is
        /// booked; otherwise only lines that match a booking rule.
        /// </summary>
        public bool CreateKladdelin(List<BankTransaction> bankTransactions, int kladdehovedId, bool bookKeepAll, int noteType, string kladdetekst, bool force, bool daniEnLinje, bool bankAccountfirst, bool ekstraDataAsNote)
        {
            if (bankTransactions.Count == 0) return false;
            var booked = new List<BankTransaction>();
            try
            {

                var kh = new GemKladdehoved(_systemData.ValdafenDb.Connectionstring, kladdehovedId);

                var nextLine = kh.GetMaxLinjeNr();
                var i = 0;
                // Shared across the whole batch, so a file attached to several transactions
                // becomes only one note.
                var allAttachments = new List<FileAttachment>();

                foreach (var bankTransaction in bankTransactions)
                {
                    if (ShouldIgnoreLine(bankTransaction, force))
                        continue;

                    var rgl = FormulaHelper.BankTransactionToTransactionFormulaField(bankTransaction, _bankAccount, _externalAccount);
                    // The rule is also looked up when bookKeepAll is set, because a matching rule
                    // still decides the account, voucher number and text.
                    var regel = GetRegel(rgl);

                    var doBookkeep = bookKeepAll;

                    if (!doBookkeep)
                       doBookkeep = regel != null;

                    if (doBookkeep) //This line should be bookkeept
                    {
                        booked.Add(bankTransaction);
                        // i carries the running line count between transactions, so line numbers
                        // stay consecutive across the batch.
                        i = HandleBogforLine(noteType, kladdetekst, kh, bankTransaction, i, nextLine, regel, rgl, allAttachments, daniEnLinje, bankAccountfirst, ekstraDataAsNote);
                    }
                }

                kh.Save(); //Gem kladden
                // Clearing the list once the save has succeeded means a later failure in
                // UpdateKladdeLinId leaves the assigned ids in place.
                booked.Clear();
                // The whole list is passed, but only transactions marked dirty during this run are
                // written.
                UpdateKladdeLinId(bankTransactions);
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                // On failure the in-memory ids of the booked transactions go back to 0, so
                // ShouldIgnoreLine treats them as unbooked again.
                booked.ForEach(bt => bt.KladdeLinId = 0);
                return false;
            }
        }

        /// <summary>
        /// Example: null, "" or "\"\"\n" return true, so such extra data produces no note.
        /// </summary>
        private static bool IsOnlyWhitespaceNewlinesAndQuotes(string input)
        {
            if (string.IsNullOrWhiteSpace(input)) return true;
            return input.All(c => char.IsWhiteSpace(c) || c == '"');
        }

        private int HandleBogforLine(
            int noteType,
            string kladdetekst,
            GemKladdehoved kh,
            BankTransaction bt,
            int i, int nextLine,
            BogfoerRegel regel,
            TransactionFormulaField rgl,
            List<FileAttachment> allAttachments,
            bool daniEnLinje,
            bool bankAccountfirst,
            bool ekstraDataAsNote)
        {
            //Linie for det interne finanskonto
            var fl = kh.OpretFinansKladdelin();

            // In two-line mode two ids are requested, and CreateModPost gives the second line this
            // id + 1.
            fl.KladdeLinId = BoligHelper.GetNextId("Kladdelin", daniEnLinje ? 1 : 2);
            bt.KladdeLinId = fl.KladdeLinId;
            bt.Taint();

            //If the bankTransaction has Dokuments set noteType and add to kladdeline
            Note? extraNote = null;
            // Attachment notes are created before the line texts, so their ids are ready when
            // CreateModPost copies them to the second line.
            if (bt.AttachedFiles.Any())
            {
                HandleAttachedFiles(bt, fl, noteType, allAttachments);
            }

            if (ekstraDataAsNote)
            {
                var ed = bt.ExtraData;
                if (!IsOnlyWhitespaceNewlinesAndQuotes(ed))
                {
                    // The note is saved at once and its id kept, so the counter line can carry it
                    // too.
                    extraNote = CreatePlainTextNote(ed, _systemData.ActiveUser, noteType);
                    NoteWriter.SaveNoteInBririZa(extraNote);
                    fl.Noter.Add(extraNote.NoteId);
                }
            }
            
          
            //Linie for det interne finanskonto
            i++;                                 //Tæller for antal kladdelinier
            var bilag = "*";                     //Sættes til stjerne medmindre settings fortæller noget andet
            var kladdeLinTekst = bt.Text;
            // Without a rule setting Art, the rule side of the entry keeps an empty Art, and its
            // company stays the external account's.
            var kladdeLinArt = "";
            if (!string.IsNullOrEmpty(SystemData.Instance.SystemSetting.BilagsAlias)) bilag = SystemData.Instance.SystemSetting.BilagsAlias;

            fl.LinieNr = nextLine + i;

            var kladdeLinFinansenhed = _externalAccount.FinSelskabNr.GetValueOrDefault();

            // Rule values override the voucher number, company, Art and text; the rule text is
            // then still replaced by a non-empty kladdetekst in HandleTekst.
            if (regel != null) bilag = HandleRegel(regel, bilag, rgl, bt, ref kladdeLinFinansenhed, ref kladdeLinArt, ref kladdeLinTekst);

            kladdeLinTekst = HandleTekst(kladdetekst, kladdeLinTekst);
            fl.BilagsNr = bilag;
            fl.BogforingsDato = bt.Date;

            HandleFirstLine(bt, fl, kladdeLinTekst, kladdeLinFinansenhed, kladdeLinArt, bankAccountfirst);

            // -1 is only a placeholder; in one-line mode CreateModPost never uses the line number.
            int? lineNr = -1;
            if (!daniEnLinje)
            {
            i++;               //Tæller for antal kladdelinier
                lineNr = nextLine + i;
            }

            CreateModPost(kh, fl, bt, lineNr.GetValueOrDefault(), bankAccountfirst, kladdeLinFinansenhed, kladdeLinArt, daniEnLinje, extraNote);

            return i;
        }

        /// <summary>
        /// Decides which side goes on the first line. Example, amount 250: with bankAccountfirst
        /// the line is +250 on the external account; otherwise it is -250 on the rule's company and
        /// Art, and CreateModPost posts the other side.
        /// </summary>
        private void HandleFirstLine(BankTransaction bt, FinansGemKladdelin fl, string kladdeLinTekst, int kladdeLinFinansenhed, string kladdeLinArt, bool bankAccountfirst)
        {
            if (bankAccountfirst)
            {
                fl.BogforBelob = Convert.ToDouble(bt.Amount);
                fl.FinselskabNr = Convert.ToInt32(_externalAccount.FinSelskabNr);
                fl.Art = _externalAccount.Art;
                fl.Tekst = kladdeLinTekst;
            }
            else
            {
                fl.BogforBelob = -Convert.ToDouble(bt.Amount);
                fl.Tekst = kladdeLinTekst;
                fl.FinselskabNr = kladdeLinFinansenhed;
                fl.Art = kladdeLinArt;
            }
        }

        private static string HandleTekst(string kladdetekst, string kladdeLinTekst)
        {
            if (!string.IsNullOrEmpty(kladdetekst)) kladdeLinTekst = kladdetekst;
            if (kladdeLinTekst.Length > 40) kladdeLinTekst = kladdeLinTekst.Substring(0, 40);
            return kladdeLinTekst;
        }

        /// <summary>
        /// Each rule field that is set overrides its value. The ref parameters carry the company,
        /// Art and text back to HandleBogforLine, and the voucher number is returned.
        /// </summary>
        private string HandleRegel(BogfoerRegel regel, string bilagsAlias, TransactionFormulaField rgl, BankTransaction bt, ref int kladdeLinFinansenhed, ref string kladdeLinArt, ref string kladdeLinTekst)
        {
            if (!string.IsNullOrEmpty(regel.BilagsAlias)) bilagsAlias = regel.BilagsAlias;
            if (regel.Finselskabnr != null) kladdeLinFinansenhed = TranslateFinansEnhed(regel);
            if (!string.IsNullOrEmpty(regel.Art)) kladdeLinArt = TransLateArt(regel);
            if (!string.IsNullOrEmpty(regel.BogforTekst)) kladdeLinTekst = TranslateText(regel, rgl, bt);
            return bilagsAlias;
        }


        /// <summary>
        /// Files are deduplicated by file name across the batch. The first occurrence creates and
        /// saves a note and then moves or deletes the file; later occurrences reuse that note id.
        /// Every attachment's id is added to the line's notes.
        /// </summary>
        private void HandleAttachedFiles(BankTransaction bt, FinansGemKladdelin fl, int noteType, List<FileAttachment> allAttachments)
        {
            if (!bt.AttachedFiles.Any())
            {
                return;
            }

            foreach (var fileAttachment in bt.AttachedFiles)
            {
                var attachedNote = allAttachments.Find(n => n.FileName.Equals(fileAttachment.FileName));
                if (attachedNote == null)
                {
                    var note = CreateNote(fileAttachment, _systemData.ActiveUser, noteType);
                    NoteWriter.SaveNoteInBririZa(note);
                    attachedNote = new FileAttachment(fileAttachment.FileName) { CreatedId = note.NoteId };
                    allAttachments.Add(attachedNote);
                    fileAttachment.CreatedId = note.NoteId;
                    // Backup runs only when the note is first created; the file has already been
                    // read into the note by then and may be gone afterwards.
                    HandleDocBackUp(bt, fileAttachment);
                }
                else
                {
                    fileAttachment.CreatedId = attachedNote.CreatedId;
                }

                fl.Noter.Add(fileAttachment.CreatedId);
            }
        }

        /// <summary>
        /// DokBackupType 1 moves the file to the backup path, 2 deletes it, and any other value
        /// leaves it in place.
        /// </summary>
        private void HandleDocBackUp(BankTransaction bt, FileAttachment note)
        {
            if (SystemData.Instance.UserSettings.DokBackupType == 1) //moving file to backup
            {
                var renameStyleStart = "";
                var renameStyleEnd = "";
                var renameStyle  = SystemData.Instance.UserSettings.RenameStyle;
                if (!string.IsNullOrEmpty(renameStyle))
                {
                    // A style starting with "_" is used as a suffix and one ending with "_" as a
                    // prefix; a style like "_x_" is used as both.
                    if (renameStyle.StartsWith("_")) renameStyleEnd = renameStyle;
                    if (renameStyle.EndsWith("_")) renameStyleStart = renameStyle;
                }

                var filename = note.FileName;

                var backUpPath = SystemData.Instance.UserSettings.DokBackupPath;

                // Example: style "{f}_" with company 12 gives prefix "12_"; {t} inserts the
                // transaction text and {k} the external account's Art.
                var prefix = renameStyleStart.Replace("{t}", bt.Text).Replace("{f}", _externalAccount.FinSelskabNr.ToString()).Replace("{k}", _externalAccount.Art);
                var postFix = renameStyleEnd.Replace("{t}", bt.Text).Replace("{f}", _externalAccount.FinSelskabNr.ToString()).Replace("{k}", _externalAccount.Art);
                FileHandler.MoveFileToLocation(filename, backUpPath, prefix, postFix, false); // move file to doc backup
            }

            if (SystemData.Instance.UserSettings.DokBackupType == 2) //deleting file
            {
                File.Delete(note.FileName);
            }
        }

        /// <summary>
        /// Replaces {f} with the external account's company number and parses the result; text that
        /// is not a whole number gives 0. Example: "1{f}" with company 2 gives 12.
        /// </summary>
        private int TranslateFinansEnhed(BogfoerRegel regel)
        {
            if (regel.Finselskabnr != null)
            {
                var fe = regel.Finselskabnr;
                if (fe.Contains("{f}"))
                {
                    fe = fe.Replace("{f}", _externalAccount.FinSelskabNr.ToString());
                }
                int.TryParse(fe, out var i);
                return i;
            }
            return 0;
        }

        /// <summary>
        /// Replaces {k} first, then the first {alias:NAME} token. Every copy of that same token
        /// gets the Art found for NAME in the external account's company, or "" when none is found.
        /// Example: "{alias:BANK}" becomes the Art whose Alias is BANK.
        /// </summary>
        private string TransLateArt(BogfoerRegel regel)
        {
            var art = regel.Art.Value;
            if (art.Contains("{k}"))
            {
                art = art.Replace("{k}", _externalAccount.Art);
            }

            if (art.Contains("{alias:"))
            {
                var tot = art.IndexOf("{alias:", System.StringComparison.Ordinal);

                if (tot >= 0)
                {
                    var sub = art.Substring(tot + ("{alias:").Length);
                    tot = sub.IndexOf("}", System.StringComparison.Ordinal);
                    if (tot >= 0)
                    {
                        sub = sub.Substring(0, tot);
                        var ktoNr = FindKtoFromAlias(sub, _externalAccount);
                        art = art.Replace("{alias:" + sub + "}", ktoNr);
                    }
                }
            }

            return art;
        }

        /// <summary>
        /// Supported placeholders are {t} bank text, {n} the formula field's Provider, {b} account
        /// name, {f} company number and {k} Art. Each one is checked against the rule's original
        /// text but replaced in the running result.
        /// </summary>
        private string TranslateText(BogfoerRegel regel, TransactionFormulaField transactionFormulaField, BankTransaction bankTransaction)
        {
            if (!string.IsNullOrEmpty(regel.BogforTekst))
            {
                var rglText = regel.BogforTekst.Value;

                if (regel.BogforTekst.Value.Contains("{t}"))
                {
                    rglText = rglText.Replace("{t}", bankTransaction.Text);
                }

                if (regel.BogforTekst.Value.Contains("{n}"))
                {
                    rglText = rglText.Replace("{n}", transactionFormulaField.Provider);
                }

                if (regel.BogforTekst.Value.Contains("{b}"))
                {
                    rglText = rglText.Replace("{b}", _externalAccount.Name);
                }
                if (regel.BogforTekst.Value.Contains("{f}"))
                {
                    rglText = rglText.Replace("{f}", _externalAccount.FinSelskabNr.ToString());
                }
                if (regel.BogforTekst.Value.Contains("{k}"))
                {
                    rglText = rglText.Replace("{k}", _externalAccount.Art);
                }
                return rglText;
            }
            return string.Empty;
        }

        /// <summary>
        /// Adds the counter side of the entry; reversed is the caller's bankAccountfirst flag, so
        /// this side is always the one HandleFirstLine did not post.
        /// </summary>
        private void CreateModPost(
            GemKladdehoved gemKladdehoved,
            FinansGemKladdelin lin,
            BankTransaction bt,
            int nextLineNumber,
            bool reversed,
            int kladdeLinFinansenhed,
            string kladdeLinArt,
            bool danKladdeliniEn,
            Note? extraNote)
        {
            //Linie til pengeinstituttet
            if (danKladdeliniEn)
            {
                //Sæt info på samme linie
                if (reversed)
                    lin.ModKontoStreng = kladdeLinFinansenhed + "-" + kladdeLinArt;
                else
                    lin.ModKontoStreng = _externalAccount.FinSelskabNr + "-" + _externalAccount.Art;

                lin.ModKontoTekst = lin.Tekst;
            }
            else
            {
                // In two-line mode a separate line is created with the same date and text and
                // voucher "-". It also gets the same attachment and extra-data note ids, so both
                // lines carry the documents.
                var fl = gemKladdehoved.OpretFinansKladdelin();
                // Depends on HandleBogforLine having requested two ids for this pair.
                fl.KladdeLinId = lin.KladdeLinId + 1;

                if (bt.AttachedFiles.Any())
                {
                    foreach (var file in bt.AttachedFiles)
                    {
                        fl.Noter.Add(file.CreatedId);
                    }
                }

                if (extraNote != null)
                {
                    fl.Noter.Add(extraNote.NoteId);
                }

                fl.BogforingsDato = lin.BogforingsDato;
                fl.BilagsNr = "-";

                //Sæt info på en anden linie
                fl.LinieNr = nextLineNumber;
                fl.Tekst = lin.Tekst;

                if (reversed)
                {
                    fl.Art = kladdeLinArt;
                    fl.FinselskabNr = kladdeLinFinansenhed;
                    fl.BogforBelob = -Convert.ToDouble(bt.Amount);
                }
                else
                {
                    fl.Art = _externalAccount.Art;
                    fl.FinselskabNr = _externalAccount.FinSelskabNr.GetValueOrDefault();
                    fl.BogforBelob = Convert.ToDouble(bt.Amount);
                }
            }
        }

        /// <summary>
        /// Writes KladdeLinId for every dirty transaction, reusing one command and replacing its
        /// parameters per row. Only after all updates succeed does AcceptChanges clear the dirty
        /// marks; on an error the exception is rethrown and the marks stay.
        /// </summary>
        private void UpdateKladdeLinId(List<ExternalTransaction> transactions)
        {
            try
            {
                using (var conn = new SqlConnection(_systemData.ValdafenDb.Connectionstring))
                {
                    conn.Open();
                    
                    using (SqlCommand cmd = new SqlCommand("UPDATE DSBankTransaction SET KladdeLinId = @kladdelinId WHERE DSBankTransactionId = @DSBankTransactionId", conn))
                    {
                        foreach (var bt in transactions.Where(t => t.IsDirty).ToList())
                        {
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@DSBankTransactionId", bt.TransactionId);
                            cmd.Parameters.AddWithValue("@kladdelinId", bt.KladdeLinId);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    conn.Close();
                }
                transactions.ForEach(bt => { bt.AcceptChanges(); });
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Same write-back as the overload above, for bank transactions.
        /// </summary>
        private void UpdateKladdeLinId(List<BankTransaction> bankTransactionsList)
        {
            try
            {
                using (var conn = new SqlConnection(_systemData.ValdafenDb.Connectionstring))
                {
                    conn.Open();

                    using (SqlCommand cmd = new SqlCommand("UPDATE DSBankTransaction SET KladdeLinId = @kladdelinId WHERE DSBankTransactionId = @DSBankTransactionId", conn))
                    {
                        foreach (var bt in bankTransactionsList.Where(t => t.IsDirty).ToList())
                        {
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@DSBankTransactionId", bt.TransactionId);
                            cmd.Parameters.AddWithValue("@kladdelinId", bt.KladdeLinId);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    conn.Close();
                }
                bankTransactionsList.ForEach(bt => { bt.AcceptChanges(); });
            }
            catch (Exception e)
            {
            Console.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Returns the first rule, by ascending Prioritet, whose pattern is true for these formula
        /// values, or null when none matches. Null is also returned when the rule setting is empty
        /// or cannot be deserialized. The rules are read from the XML setting again on every call.
        /// </summary>
        private BogfoerRegel? GetRegel(TransactionFormulaField formulaValues)
        {
            //check if we should do anything
            var data = _automatic ? _systemData.SystemSetting.BogforAutoRegler : _systemData.SystemSetting.BogforRegler;
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }

            var regels = SerializerHelper.LoadXmlString<List<BogfoerRegel>>(data);
            if (regels == null)
                return null;

            foreach (var regel in regels.OrderBy(p => p.Prioritet))
            {
                // Placeholders in the pattern are rewritten for TransactionFormulaField, then
                // parsed as a DevExpress criteria expression and evaluated against the object's
                // properties.
                var crit = CriteriaOperator.Parse(ColInfoHelper.ReplacePattern<TransactionFormulaField>(regel.Pattern));
                var rgeval = new ExpressionEvaluator(TypeDescriptor.GetProperties(formulaValues), crit);
                if (Convert.ToBoolean(rgeval.Evaluate(formulaValues)))
                    return regel;
            }
            return null;
        }

        /// <summary>
        /// Creates and saves a comment note immediately, using the first note type code in group
        /// 14. With no such code it returns null and saves nothing. The comment is stored as
        /// Windows-1252 bytes, and the reposting description becomes Beskrivelse.
        /// </summary>
        public Note? CreateComment(User user, string comment, string omposteringsNote)
        {
            var kodelist = SystemData.Instance.BoligKodeList.GetKoderByKodeTabelAndGruppe("NoteType", 14);
            if (!kodelist.Any()) return null;

            var noteencoding = EncodingUtil.GetEncoding(1252);
            var extranote = new Note
            {
                NoteId = _numrator.GetNextId("Note"),
                TabelNavn = "Note",
                Dato = DateTime.Today,
                BrugerInit = user.UserInit,
                NoteType = kodelist[0].KodeId,
                OprettetDato = DateTime.Today,
                RettetDato = DateTime.Today,
                NoteRTF = noteencoding.GetBytes(comment),
                Beskrivelse = omposteringsNote,
                OprettetAf = user.UserInit,
                RettetAf = user.UserInit,
                Type = 1
            };
            NoteWriter.SaveNoteInBririZa(extranote);
            return extranote;
        }

        /// <summary>
        /// Wraps bank extra data as a text note named data.txt in Windows-1252. The note is not
        /// saved here; HandleBogforLine saves it.
        /// </summary>
        private Note? CreatePlainTextNote(string data, User user, int noteType)
        {
            var noteencoding = EncodingUtil.GetEncoding(1252);
            var extranote = new Note
            {
                Filnavn = "data.txt",
                NoteId = _numrator.GetNextId("Note"),
                TabelNavn = "Note",
                Dato = DateTime.Today,
                BrugerInit = user.UserInit,
                NoteType = noteType,
                OprettetDato = DateTime.Today,
                RettetDato = DateTime.Today,
                NoteRTF = noteencoding.GetBytes(data),
                Beskrivelse = "Ekstradata fra bank",
                OprettetAf = user.UserInit,
                RettetAf = user.UserInit,
                Type = 1
            };
            return extranote;
        }

        /// <summary>
        /// Reads the whole file into the note and throws InvalidOperationException when the file
        /// name is null. The note is not saved here; HandleAttachedFiles saves it.
        /// </summary>
        private Note? CreateNote(FileAttachment btAttachedFile, User user, int noteType)
        {
            var note = new Note
            {
                Filnavn = Path.GetFileName(btAttachedFile.FileName),
                NoteId = _numrator.GetNextId("Note"),
                TabelNavn = "Note",
                Dato = DateTime.Today,
                BrugerInit = user.UserInit,
                NoteType = noteType,
                OprettetDato = DateTime.Today,
                RettetDato = DateTime.Today,
                NoteRTF = File.ReadAllBytes(btAttachedFile.FileName ?? throw new InvalidOperationException()),
                OprettetAf = user.UserInit,
                RettetAf = user.UserInit,
                Type = 5
            };
            return note;
        }

        /// <summary>
        /// Returns the Art of the first account with this alias in the external account's company,
        /// or "" when there is none.
        /// </summary>
        private string FindKtoFromAlias(string alias, ExternalAccount ea)
        {
            var dt = _systemData.ValdafenDb.GetDataTable($"select Art from FinKtoPlanArter (NOLOCK) where Finselskabnr = {ea.FinSelskabNr} and Alias = {SqlHelper.ConvertToSqlString(alias)}");
            if (dt?.Rows.Count > 0) return dt.Rows[0][0].ToString();
            return string.Empty;
        }

        /// <summary>
        /// Reports where already booked transactions were placed. Ids above 0 are joined, for
        /// example "5,9", and rows without an id are skipped; when none remain, an empty message
        /// list is returned without a query.
        /// </summary>
        public UserMessages GetPlacement(List<BankTransaction> rows)
        {
            var msg = new UserMessages();
            try
            {
                var kladdeLinIds = string.Join(",", rows.Where(p => p.KladdeLinId > 0).Select(r => r.KladdeLinId.ToString()));

                if (string.IsNullOrWhiteSpace(kladdeLinIds)) return msg;
                using (var conn = new SqlConnection(_systemData.ValdafenDb.Connectionstring))
                {
                    var sb = new StringBuilder();
                    sb.AppendLine("select h.KladdeNavn, l.Tekst, l.Bogforingsdato, l.Belob, h.EjetAf from kladdelin l (NOLOCK)");
                    sb.AppendLine("  join kladdehoved h (NOLOCK) on (h.KladdeHovedId = l.KladdeHovedId)");
                    sb.AppendLine("where l.kladdelinid in (" + kladdeLinIds + ")");
                    SqlCommand cmd = BaSqlCommand.GetSqlCommand(sb.ToString(), conn);
                    conn.Open();

                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var belob = reader.SafeGet<decimal>("Belob");
                            var navn = reader.SafeGet<string>("KladdeNavn", "");
                            var ejet = reader.SafeGet<string>("EjetAf", "");
                            var tekst = reader.SafeGet<string>("Tekst", "");
                            var date = reader.SafeGet<DateTime>("Bogforingsdato");

                            var msgstring = Resource.ResourceManager.GetString("BookKeep_placement") ?? "";
                            // One information message per journal line, showing its date, text and
                            // amount, with the template filled with the journal name and its
                            // owner.
                            msg.AddInformation($"{date.ToShortDateString()} {tekst}  {belob}", string.Format(msgstring, navn, ejet), -1);
                        }

                        conn.Close();
                    }
                }
            }
            catch (Exception e)
            {
            Console.WriteLine(e);
                throw;
            }
            return msg;
        }
    }
}
