/*
 * Stores one note against up to three kinds of record, chosen by system settings: the external
 * account (CHECKKONTO), its finance unit (FINSELSKAB) and its property (EJENDOM). The
 * four-argument SaveNoteInBririZa collects SaveNote targets, reserves a block of consecutive NOTE
 * ids through BoligHelper.GetNextId, gives each target its own Note with id, table name and record
 * id, and then bulk-inserts them all through SaveNotes. The single-argument overload skips
 * targeting and id assignment and inserts the note exactly as given.
 */
using BankAfstemning.Integration;
using BulkExecute;
using KonvBririZaToolbox.Note;
using KonvBririZaToolbox.Numrator;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BankAfstemning.Noter
{
    public class NoteWriter
    {

        /// <summary>
        /// Saves the note in bririza.
        /// </summary>
        /// <param name="note">The note.</param>
        /// <param name="numrator">The numrator.</param>
        /// <param name="externalAccount">The external account.</param>
        /// <param name="result">The result.</param>
        public static int SaveNoteInBririZa(Note note, Numrator numrator, Models.ExternalAccount externalAccount, int result)
        {
            // The order of additions decides which target gets the first id and the caller's own
            // Note instance.
            var noterToSave = new List<SaveNote>();
            if (SystemData.Instance.SystemSetting.GemPaaLikvidKonto)
            {
                var save = new SaveNote();
                save.NoteRef = note;
                save.RefTable = "CHECKKONTO";
                // The account target refers to the external account's AccountId.
                save.RefId = externalAccount.AccountId;
                noterToSave.Add(save);
            }

            if (SystemData.Instance.SystemSetting.GemPaaFinansenhed)
            {
                var save = new SaveNote();
                save.NoteRef = note;
                save.RefTable = "FINSELSKAB";
                save.RefId = externalAccount.FinselskabId;
                noterToSave.Add(save);
            }

            if (SystemData.Instance.SystemSetting.GemPaaEjendom)
            {
                // With all three settings on and EjendomId 0, only two notes result, CHECKKONTO
                // and FINSELSKAB, because the fallback below is skipped.
                var ejendomId = externalAccount.EjendomId;
                var finId = externalAccount.FinselskabId;


                // A property with no id falls back to the finance unit, unless the finance unit
                // is already targeted.
                if (ejendomId <= 0 && !SystemData.Instance.SystemSetting.GemPaaFinansenhed)
                {
                    var save = new SaveNote();
                    save.NoteRef = note;
                    save.RefTable = "FINSELSKAB";
                    save.RefId = finId;
                    noterToSave.Add(save);
                }
                else if (ejendomId > 0)
                {
                    var save = new SaveNote();
                    save.NoteRef = note;
                    save.RefTable = "EJENDOM";
                    save.RefId = ejendomId;
                    noterToSave.Add(save);
                }
            }

            // When no setting adds a target, no id is reserved and the incoming result is returned
            // unchanged.
            if (noterToSave.Count > 0)
            {
                
                // Reserves Count ids in one call and treats the returned value as the first of a
                // consecutive block, e.g. 3 targets and 500 give ids 500, 501 and 502.
                result = BoligHelper.GetNextId("NOTE", noterToSave.Count);

                var i = 0;
                foreach (var saveitem in noterToSave)
                {
                    // The first target keeps the caller's Note, which is therefore changed in
                    // place; each later target gets a field-by-field copy so every row can carry
                    // its own id and reference.
                    if (i > 0)
                    {
                        saveitem.NoteRef = Clone(note);
                    }

                    // Post-increment: the first target gets result + 0.
                    saveitem.NoteRef.NoteId = result + i++;
                    saveitem.NoteRef.TabelNavn = saveitem.RefTable;
                    saveitem.NoteRef.RecordId = saveitem.RefId;
                }

                SaveNotes(noterToSave.Select(n => n.NoteRef).ToList());
            }

            // The first reserved id, which is also the caller's note's new NoteId when any target
            // was added.
            return result;
        }

        /// <summary>
        /// Clones the specified note.
        /// </summary>
        /// <param name="note">The note.</param>
        /// <returns></returns>
        private static Note Clone(Note note)
        {
            // Copies every field mapped in SaveNotes; NoteId, TabelNavn and RecordId are copied
            // too but are overwritten by the caller straight afterwards.
            var result = new Note();
            result.NoteId = note.NoteId;
            result.TabelNavn = note.TabelNavn;
            result.RecordId = note.RecordId;
            result.Dato = note.Dato;
            result.BrugerInit = note.BrugerInit;
            result.NoteType = note.NoteType;
            result.NoteRTF = note.NoteRTF;
            result.NoteFoersteLinie = note.NoteFoersteLinie;
            result.OLEObjectJN = note.OLEObjectJN;
            result.Skrivebeskyttet = note.Skrivebeskyttet;
            result.ScanId = note.ScanId;
            result.Bemaerkning = note.Bemaerkning;
            result.Beskrivelse = note.Beskrivelse;
            result.Type = note.Type;
            result.Filnavn = note.Filnavn;
            result.MIMEType = note.MIMEType;
            result.FilExt = note.FilExt;
            result.AttachmentJN = note.AttachmentJN;
            result.OprettetDato = note.OprettetDato;
            result.OprettetAf = note.OprettetAf;
            result.RettetDato = note.RettetDato;
            result.RettetAf = note.RettetAf;

            return result;
        }

        /// <summary>
        /// Saves the notes.
        /// </summary>
        /// <param name="noterToSave">The noter to save.</param>
        private static void SaveNotes(List<Note> noterToSave)
        {
            // Each FieldMap pairs a Note property with its Note table column, so a property added
            // to Note is stored only if it is mapped here and also copied in Clone.
            var transactionBulk = new BulkInsertToSql<Models.BankTransaction>()
            {
                TableName = "Note",
                UseExists = false,
                InsertKeyfield = true,
                ConnectionString = SystemData.Instance.ValdafenDb.Connectionstring,
                Mappings = new FieldMappings()
                 {
                     new FieldMap(){ClassFieldname =  "NoteId",DbFieldName = "NoteID"},
                     new FieldMap(){ClassFieldname =  "TabelNavn",DbFieldName = "Tabelnavn"},
                     new FieldMap(){ClassFieldname =  "RecordId",DbFieldName = "RecordID"},
                     new FieldMap(){ClassFieldname =  "Dato",DbFieldName = "Dato"},
                     new FieldMap(){ClassFieldname =  "BrugerInit",DbFieldName = "BrugerInit"},
                     new FieldMap(){ClassFieldname =  "NoteType",DbFieldName = "NoteType"},

                     new FieldMap(){ClassFieldname =  "NoteRTF",DbFieldName = "NoteRTF"},
                     new FieldMap(){ClassFieldname =  "NoteFoersteLinie",DbFieldName = "NoteFoersteLinie"},
                     new FieldMap(){ClassFieldname =  "OLEObjectJN",DbFieldName = "OLEObjectJN"},
                     new FieldMap(){ClassFieldname =  "Skrivebeskyttet",DbFieldName = "Skrivebeskyttet"},
                     new FieldMap(){ClassFieldname =  "ScanId",DbFieldName = "ScanId"},
                     new FieldMap(){ClassFieldname =  "Bemaerkning",DbFieldName = "Bemaerkning"},

                     new FieldMap(){ClassFieldname =  "Beskrivelse",DbFieldName = "Beskrivelse"},
                     new FieldMap(){ClassFieldname =  "Type",DbFieldName = "Type"},
                     new FieldMap(){ClassFieldname =  "Filnavn",DbFieldName = "Filnavn"},
                     new FieldMap(){ClassFieldname =  "MIMEType",DbFieldName = "MIMEType"},
                     new FieldMap(){ClassFieldname =  "FilExt",DbFieldName = "FilExt"},
                     new FieldMap(){ClassFieldname =  "AttachmentJN",DbFieldName = "AttachmentJN"},

                    new FieldMap(){ClassFieldname =  "OprettetDato",DbFieldName = "OprettetDato"},
                    new FieldMap(){ClassFieldname =  "OprettetAf",DbFieldName = "OprettetAf"},
                    new FieldMap(){ClassFieldname =  "RettetDato",DbFieldName = "RettetDato"},
                    new FieldMap(){ClassFieldname =  "RettetAf",DbFieldName = "RettetAf"}
                }
            };


            // Builds the rows from the notes using the same mappings that the bulk insert uses.
            var dataTable = noterToSave.ToDataTable(transactionBulk.Mappings, true, new List<string>() { "OLEObjectJN", "Skrivebeskyttet", "AttachmentJN" });

            transactionBulk.BulkInsert(dataTable);
        }

        /// <summary>
        /// Saves the note in bririza.
        /// </summary>
        /// <param name="note">The note.</param>
        public static void SaveNoteInBririZa(Note note)
        {
            // Inserts the note unchanged: NoteId, TabelNavn and RecordId must already be set,
            // since no id is reserved here.
            SaveNotes(new List<Note> { note });
        }
    }
}
