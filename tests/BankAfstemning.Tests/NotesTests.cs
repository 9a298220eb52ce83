/*
 * Checks that NoteWriter stores notes in the Note table against the cash account, its company and,
 * when asked, its property. It also checks that NoteReader gives stored notes back as files, texts
 * or links. The constructor seeds one company, chart art and cash account, builds the external
 * account list for one month and keeps its only account. It also turns on saving on the cash
 * account and on the company in the shared SystemData settings. The tests then save notes, either
 * through a numbering object and the account or as bare notes with fixed ids, and read them back
 * by id; the last test stores attachments by posting bank lines through TransferKladdelin.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using BankAfstemning.Integration;
using BankAfstemning.Models;
using BankAfstemning.Noter;
using KonvBririZaToolbox.Note;
using KonvBririZaToolbox.Numrator;
using Xunit;

namespace BankAfstemning.Tests
{
    /// <summary>
    /// Notes in the ERP's Note table on the cash account Drift (CheckKonto 1) of company 10, and
    /// files attached to bank transactions when they are posted.
    /// </summary>
    public class NotesTests : StandInDatabase
    {
        private readonly ExternalAccount _account;

        public NotesTests()
        {
            // The company's row id is 7 and its number 10; the first test expects FINSELSKAB 7, so
            // the company note refers to the row id.
            Execute(@"insert into Finselskab (FinSelskabId, FinSelskabNr, FinSelskabNavn) values (7, 10, 'Boligselskabet')
                      insert into FinKtoPlanArter (FinKtoPlanArterId, FinSelskabNr, Art, KontoTekst) values (1, 10, '5810', 'Bank')
                      insert into CheckKonto (CheckKontoId, FinSelskabNr, CheckKontoNavn, Art) values (1, 10, 'Drift', '5810')");
            // Single throws unless the seeded rows give exactly one account in the period.
            _account = new ExternalAccountList(Db, null, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31)).Single();
            // A new settings object in each constructor, so the property flag that one test turns
            // on does not carry over to the others.
            SystemData.Instance.SystemSetting = new SystemSettings { GemPaaLikvidKonto = true, GemPaaFinansenhed = true };
        }

        /// <summary>
        /// A type 5 note marked as PDF, with id 0; the id to check comes back from the save.
        /// </summary>
        private static Note ReportNote(byte[] data)
        {
            var note = Note(0, 5, data, "rapport.pdf");
            note.MIMEType = "application/pdf";
            note.FilExt = "pdf";
            return note;
        }

        /// <summary>
        /// Only the id, Type, body (NoteRTF) and file name vary between tests; NoteType stays 3.
        /// </summary>
        private static Note Note(int id, int type, byte[] data, string file = null) => new Note
        {
            NoteId = id, TabelNavn = "Note", Filnavn = file, Dato = DateTime.Today, BrugerInit = "AB", NoteType = 3, OprettetDato = DateTime.Today,
            RettetDato = DateTime.Today, NoteRTF = data, OprettetAf = "AB", RettetAf = "AB", Type = type
        };

        [Fact]
        public void AReportNote_IsSavedOnTheCashAccountAndTheCompany_AndIsReadBackAsItsFile()
        {
            var data = Encoding.ASCII.GetBytes("%PDF-1.4 rapport");

            // One save writes two rows: the returned id on the cash account and id + 1 on the
            // company, as the paired query below shows.
            var id = NoteWriter.SaveNoteInBririZa(ReportNote(data), new Numrator(Server.ConnectionString), _account, 0);

            Assert.Equal("application/pdf pdf", Scalar<string>($"select MIMEType + ' ' + FilExt from Note where NoteID = {id + 1}"));
            // Joins table name and record id of row id and of row id + 1, giving CHECKKONTO
            // 1,FINSELSKAB 7.
            Assert.Equal("CHECKKONTO 1,FINSELSKAB 7", Scalar<string>(
                $"select Tabelnavn + ' ' + cast(RecordID as varchar(9)) + ',' + (select Tabelnavn + ' ' + cast(RecordID as varchar(9)) from Note where NoteID = {id + 1}) from Note where NoteID = {id}"));
            // GetNote writes the company row's body to a file and returns its path; the name is
            // the stored file name with an 'a' in front.
            var file = NoteReader.GetNote(id + 1);
            Assert.Equal("arapport.pdf", Path.GetFileName(file));
            Assert.Equal(data, File.ReadAllBytes(file));
        }

        [Fact]
        public void ANoteForThePropertyOfACompanyWithoutProperties_GoesToTheCompanyOnce()
        {
            // The property flag is on, but the account has no EjendomId yet.
            SystemData.Instance.SystemSetting.GemPaaEjendom = true;

            var id = NoteWriter.SaveNoteInBririZa(ReportNote(new byte[] { 1 }), new Numrator(Server.ConnectionString), _account, 0);

            // Still two rows: with no property nothing extra is written, and the company is not
            // written twice.
            Assert.Equal(new[] { "CHECKKONTO", "FINSELSKAB" }, Notes().Select(n => n.Item2));
            Assert.Equal(id, Notes()[0].Item1);

            // Once a property exists and the account points to it, the same save writes three
            // rows, the last on EJENDOM, giving five in all.
            Execute("insert into Ejendom (EjendomId, FinSelskabNr, EjendomNavn) values (3, 10, 'Parken')");
            _account.EjendomId = 3;
            NoteWriter.SaveNoteInBririZa(ReportNote(new byte[] { 1 }), new Numrator(Server.ConnectionString), _account, 0);
            Assert.Equal(new[] { "CHECKKONTO", "FINSELSKAB", "CHECKKONTO", "FINSELSKAB", "EJENDOM" }, Notes().Select(n => n.Item2));
        }

        private List<Tuple<int, string>> Notes() => KonvBririZaToolbox.Db.BririZaDatabase.GetData(Db.DbConnection,
            "select NoteID, Tabelnavn from Note order by NoteID", r => Tuple.Create(r.GetInt32(0), r.GetString(1)), true);

        [Fact]
        public void StoredNotes_AreUnpacked_LinksGiveTheirText_AndXmlNotesAreShownThroughTheirStylesheet()
        {
            var packed = new MemoryStream();
            // The two bytes go in front of the deflate data, so the stored body is them followed
            // by the compressed word pakket.
            packed.Write(new byte[] { 0x78, 0x9C }, 0, 2);
            using (var deflate = new DeflateStream(packed, CompressionMode.Compress, true))
                deflate.Write(Encoding.ASCII.GetBytes("pakket"), 0, 6);
            // Note 1 (type 7) holds the packed body, note 2 (type 3) is empty and gets a link,
            // note 3 (type 10) holds XML that gets stylesheet version 4.
            NoteWriter.SaveNoteInBririZa(Note(1, 7, packed.ToArray()));
            NoteWriter.SaveNoteInBririZa(Note(2, 3, new byte[0]));
            NoteWriter.SaveNoteInBririZa(Note(3, 10, Encoding.ASCII.GetBytes("<brev><tekst>Hej</tekst></brev>"), "brev.xml"));
            // The link and the stylesheet version are set in the table after saving, as the notes
            // built here carry neither.
            Execute("update Note set Henvisning = 'https://example.invalid/bilag' where NoteID = 2 update Note set XslVersion = 4 where NoteID = 3");
            var xsl = "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:template match='/'><p><xsl:value-of select='brev/tekst'/></p></xsl:template></xsl:stylesheet>";
            using (var conn = new System.Data.SqlClient.SqlConnection(Server.ConnectionString))
            using (var cmd = new System.Data.SqlClient.SqlCommand("insert into XMLTyper (Version, MetaData) values (4, @x)", conn))
            {
                cmd.Parameters.AddWithValue("@x", Encoding.ASCII.GetBytes(xsl));
                conn.Open();
                cmd.ExecuteNonQuery();
            }

            // The unpacked note has no file name, so its file is named from the note id: a1.txt.
            Assert.Equal("a1.txt", Path.GetFileName(NoteReader.GetNote(1)));
            Assert.Equal("pakket", File.ReadAllText(NoteReader.GetNote(1)));
            // A note with a link gives the link text itself, not a file path.
            Assert.Equal("https://example.invalid/bilag", NoteReader.GetNote(2));
            // The XML is run through the version 4 stylesheet, which writes brev/tekst into a p
            // element.
            Assert.Equal("<p>Hej</p>", File.ReadAllText(NoteReader.GetNote(3)));
            // An id with no note gives an empty string.
            Assert.Equal("", NoteReader.GetNote(99));
        }

        [Fact]
        public void AFileAttachedToTwoBankTransactions_IsStoredOnceAsANote_OnBothJournalLines_AndThenDeleted()
        {
            // Journal head 5, dimension code 210 and bank account k1 linked to cash account 1,
            // with two bank lines in the period.
            Execute(@"insert into Kladdehoved (KladdeHovedId, KladdeNavn, EjetAf) values (5, 'Bank', 'AB')
                      insert into Kode (KodeId, KodeTabel, KodeTabelGruppe, KodeTekst) values (210, 'DIMENSION', 21, 'Note')
                      insert into DSBankAccount (DSUserId, Id, Name, LinkedAccountId) values (0, 'k1', 'Drift', 1)
                      insert into DSBankTransaction (DSBankAccountId, Id, [Date], [Text], Amount) values
                      (1, 't1', '2024-03-04', 'Husleje', 100), (1, 't2', '2024-03-05', 'Vand', -40)");
            SystemData.Instance.ActiveUser = new User { UserInit = "AB" };
            SystemData.Instance.UserSettings = new UserSettingsClass { DokBackupType = 2 };
            var bilag = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            File.WriteAllText(bilag, "bilag");
            var banks = new BankAccountList(Db);
            banks.GetBankAccounts(null, null, null, null, true);
            var transactions = new BankTransactionList(Db, 1, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), null, false).ToList();
            // Both lines get an attachment of the same file.
            transactions.ForEach(t => t.AttachedFiles.Add(new FileAttachment(bilag)));

            Assert.True(new TransferKladdelin(SystemData.Instance, _account, banks.Single()).CreateKladdelin(transactions, 5, true, 3, "", true, false, false, false));

            // Read from the note row; the next check shows both attachments carry this id, so the
            // shared file became one note.
            var noteId = Scalar<int>("select NoteID from Note");
            Assert.Equal(new[] { noteId, noteId }, transactions.Select(t => t.AttachedFiles.Single().CreatedId));
            // Counts dimension rows of code 210 holding the note id on the journal lines the two
            // bank lines were posted to: one per line.
            Assert.Equal(2, Scalar<int>($"select count(*) from Kladdelindim d join DSBankTransaction t on t.KladdeLinId = d.KladdeLinId where d.Nr = {noteId} and d.Dimension = 210"));
            Assert.Equal("bilag", File.ReadAllText(NoteReader.GetNote(noteId)));
            // The source file is removed once it is stored.
            Assert.False(File.Exists(bilag));
        }
    }
}
