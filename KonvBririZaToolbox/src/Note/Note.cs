using System;

namespace KonvBririZaToolbox.Note
{
    /// <summary>
    /// One row of the housing system's Note table: a note or attached file (NoteRTF holds its
    /// bytes), kept on the record that TabelNavn and RecordId name. The JN flags are stored as
    /// 'J'/'N'.
    /// </summary>
    public class Note
    {
        public int NoteId { get; set; }
        public string TabelNavn { get; set; }
        public int RecordId { get; set; }
        public DateTime Dato { get; set; }
        public string BrugerInit { get; set; }
        public int NoteType { get; set; }
        public byte[] NoteRTF { get; set; }
        public string NoteFoersteLinie { get; set; }
        public bool OLEObjectJN { get; set; }
        public bool Skrivebeskyttet { get; set; }
        public string ScanId { get; set; }
        public string Bemaerkning { get; set; }
        public string Beskrivelse { get; set; }
        /// <summary>
        /// 1 text or rtf, 5 a file such as a pdf.
        /// </summary>
        public int Type { get; set; }
        public string Filnavn { get; set; }
        public string MIMEType { get; set; }
        public string FilExt { get; set; }
        public bool AttachmentJN { get; set; }
        public DateTime OprettetDato { get; set; }
        public string OprettetAf { get; set; }
        public DateTime RettetDato { get; set; }
        public string RettetAf { get; set; }
    }
}
