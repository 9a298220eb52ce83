/*
 * Reads a note's stored content from the Note table and returns either text or a path to a file it
 * writes under the data folder. GetNote picks the folder and calls NoteByIdSql, which runs the
 * query from GetNoteExportSql, reads the BLOB columns with ReadBlob and switches on the note's
 * Type. Stored bytes may be zlib-wrapped: StreamIsCompressed checks the two-byte header,
 * DeCompressStream skips it and inflates the rest with DeflateStream, and FetchCorrectStream and
 * FetchCorrectByteArray pass uncompressed data through unchanged. Type 10 notes are XML rendered
 * to HTML with a stylesheet from the joined XMLTyper row, decoded and encoded as Windows-1252.
 */
using BulkExecute;
using KonvToolbox;
using KonvBririZaToolbox.Note;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Xsl;

namespace BankAfstemning.Noter
{
    public class NoteReader
    {


        /// <summary>
        /// Gets the note.
        /// </summary>
        /// <param name="noteId">The note identifier.</param>
        /// <returns></returns>
        public static string GetNote(int noteId)
        {
            // Any failure, whether from the data path lookup, the database or writing the file,
            // ends in an empty string, so callers cannot tell a missing note from an error.
            try
            {
                // The returned value is either a file path inside this folder or inline text,
                // depending on the note type.
                var path = PathHelper.DataPath("Bankafstemning");
                return NoteByIdSql(noteId, path);
            }
            catch { }

            return "";
        }

        /// <summary>
        /// Writes the stream to file.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="path">The path.</param>
        public static void WriteStreamToFile(Stream data, string path)
        {
            // A blank path makes this a no-op; nothing is decompressed or written.
            if (string.IsNullOrWhiteSpace(path))
                return;
            // Holds the inflated content, or the input stream itself when it has no zlib header.
            var compressedStream = DeCompressStream(data);
            using (var fileToWrite = File.Create(path))
            {
                // Copies from the first byte, whatever position the previous step left behind;
                // File.Create above overwrites any existing file.
                compressedStream.Seek(0, SeekOrigin.Begin);
                compressedStream.CopyTo(fileToWrite);
            }
        }

        /// <summary>
        /// Streams to byte array.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        private static byte[] StreamToByteArray(Stream input)
        {
            // Copies the rest of the stream from its current position in 16 KB chunks, so callers
            // rewind first.
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Fetches the correct byte array.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns></returns>
        public static byte[] FetchCorrectByteArray(byte[] bytes)
        {
            // Null and empty arrays both yield null rather than an empty array.
            if (bytes == null)
                return null;
            if (bytes.Length == 0)
                return null;
            // Inflates if the bytes carry a zlib header; otherwise the same bytes come back as a
            // new array.
            var stream = FetchCorrectStream(new MemoryStream(bytes));
            stream.Seek(0, SeekOrigin.Begin);
            return StreamToByteArray(stream);
        }

        /// <summary>
        /// De compress to stream.
        /// </summary>
        /// <param name="compressedData">The compressed data.</param>
        /// <param name="stream">The stream.</param>
        private static void DeCompressToStream(byte[] compressedData, Stream stream)
        {
            
            // data becomes a 16 KB (0x4000) working buffer; the caller's stream receives the
            // inflated bytes and is rewound for it.
            byte[] data = null;
            // Null input leaves the output stream untouched.
            if (compressedData == null)
                return ;
            var compressedStream = new MemoryStream(compressedData);
            // skip the compression magic bytes    
            compressedStream.ReadByte();
            // Two header bytes in total are consumed, because DeflateStream reads raw deflate data
            // and does not accept the RFC 1950 header.
            compressedStream.ReadByte();
            try
            {
                Array.Resize(ref data, 0x4000);
                // Reads until Read returns 0, appending each chunk to the caller's stream.
                var decompressionStream = new DeflateStream(compressedStream, CompressionMode.Decompress);
                while (true)
                {
                    int count = decompressionStream.Read(data, 0, 0x4000);
                    if (count <= 0)
                        break;
                    stream.Write(data, 0, count);
                }
                // Make shure the stream is reset!
                stream.Position = 0;

            }
            finally
            {
                // Only the source buffer stream is disposed; the output stream belongs to the
                // caller and stays open.
                compressedStream.Dispose();
            }
        }

        /// <summary>
        /// Denne streamName i henhold til RFC 1950. Check post http://en.wikipedia.org/wiki/ZLIB 
        /// for att den informationen du søker!
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns></returns>
        public static bool StreamIsCompressed(Stream stream)
        {
            // Null or empty streams count as uncompressed.
            if (stream == null)
                return false;
            if (stream.Length <= 0)
                return false;

            bool result;
            var firstTwoBytes = new byte[2];
            // More than two bytes are required, so a stream of exactly two bytes is treated as
            // uncompressed even if they form a header.
            if (stream.Length > 2)
            {
                stream.Position = 0;
                stream.Read(firstTwoBytes, 0, 2);
                // A zlib header starts with 0x78, and the second byte is accepted only if it is
                // 0xDA, 0x9C or 0x01. Both sides are compared as decimal strings, e.g. 0x9C
                // becomes "156" on each side, so the test matches the byte value exactly.
                result = (firstTwoBytes[0] == 0x78) &&
                         (new[] {Convert.ToString(0xDA), Convert.ToString(0x9C),
                                 Convert.ToString(0x01)}).ToList().Contains(firstTwoBytes[1].ToString());
            }
            else
            {
                result = false;
            }
            // Make shure the stream is reset!
            stream.Position = 0;
            return result;

        }

        /// <summary>
        /// Des the compress stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns></returns>
        public static Stream DeCompressStream(Stream stream)
        {
            // Null and empty streams give null, not an empty stream.
            if (stream == null)
                return null;
            if (stream.Length <= 0)
                return null;

            byte[] data = null;
            // Uncompressed input is returned as the very same stream object, not a copy.
            if (!StreamIsCompressed(stream))
                return stream;
            // The whole stream is loaded into memory; a Length beyond int range makes
            // Convert.ToInt32 throw OverflowException.
            Array.Resize(ref data, Convert.ToInt32(stream.Length));
            // Make shure the stream is reset!
            stream.Position = 0;
            // Only one Read call is made; if it returns nothing, an empty stream is returned.
            if (stream.Read(data, 0, data.Length) <= 0)
                return new MemoryStream();
            // A new MemoryStream that DeCompressToStream leaves positioned at 0.
            var result = new MemoryStream();
            DeCompressToStream(data, result);
            return result;
        }

        /// <summary>
        /// Fetches the correct stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public static Stream FetchCorrectStream(Stream stream)
        {
            if (stream == null)
                return null;
            if (stream.Length <= 0)
                return null;

            // Either the inflated copy or the original stream; the checks above already rule out
            // the null case.
            var correctStream = DeCompressStream(stream);
            // Rewinds so readers start at the first byte, which matters when the original stream
            // is passed through.
            correctStream.Seek(0L, SeekOrigin.Begin);
            return correctStream;
        }

        /// <summary>
        /// Fetches the correct stream from byte array.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        public static Stream FetchCorrectStream(byte[] bytes)
        {
            // Null or empty arrays give null, so callers such as NoteByIdSql must check the
            // result.
            if (bytes == null)
                return null;
            if (bytes.Length == 0)
                return null;
            var correctStream = FetchCorrectStream(new MemoryStream(bytes));
            correctStream.Seek(0L, SeekOrigin.Begin);
            return correctStream;

        }

        /// <summary>
        /// Gets the export SQL.
        /// </summary>
        /// <param name="noteId">The note identifier.</param>
        /// <returns></returns>
        public static string GetNoteExportSql(int noteId)
        {
            // NoteByIdSql reads these columns by ordinal with SequentialAccess, so their order
            // must stay: size, data, type, XSL size, XSL data, file name, Henvisning.
            var sb = new StringBuilder();
            sb.AppendLine("SELECT DataLength(NoteRTF) as FileSize,  NoteRtf as data, ");
            sb.AppendLine("				Type AS  [DataType], DataLength(x.MetaData) as XslFileSize,x.MetaData XslMetaData,");
            sb.AppendLine("				case");
            // Filnavn is used when set; otherwise the name is NoteId plus an extension chosen by
            // Type, e.g. note 42 of type 1 gives "42.rtf", and an unlisted type falls back to
            // FilExt or "txt".
            sb.AppendLine("				when coalesce(Filnavn,'') <> '' then Filnavn");
            sb.AppendLine("				else (CAST(Noteid AS VARCHAR(MAX))) + '.' +");
            sb.AppendLine("					CASE Type");
            sb.AppendLine("						WHEN 1 THEN 'rtf'");
            sb.AppendLine("						WHEN 2 THEN 'ole'");
            sb.AppendLine("						WHEN 7 THEN 'txt'");
            sb.AppendLine("						WHEN 10 THEN 'html'");
            sb.AppendLine("						ELSE COALESCE(FilExt, 'txt')");
            sb.AppendLine("					END");
            sb.AppendLine("				END AS filnavn,");
            sb.AppendLine("				Henvisning");
            sb.AppendLine("FROM Note n (NOLOCK)");
            // The LEFT JOIN keeps notes with no matching stylesheet version; their XSL columns are
            // then NULL.
            sb.AppendLine(" left join XMLTyper x (NOLOCK) on (x.Version = n.XslVersion) ");
            // The id is bound as the @noteId parameter, not written into the SQL text.
            sb.AppendLine("Where n.noteid = @noteId ");
            return sb.ToString();
        }

        /// <summary>
        /// Notes the by ID SQL.
        /// </summary>
        /// <param name="noteId">The note identifier.</param>
        /// <param name="filePath">The file path.</param>
        /// <returns></returns>
        public static string NoteByIdSql(int noteId, string filePath)
        {
            // Reads at most one row and returns inline text for type 3, a generated HTML path for
            // type 10 and an extracted file path for any other type.
            using (var conn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
            {

                conn.Open();

                using (SqlCommand cmd = new SqlCommand(GetNoteExportSql(noteId), conn))
                {
                    cmd.Parameters.AddWithValue("@noteId", noteId);

                    // SequentialAccess requires columns to be read once each in ascending ordinal
                    // order, which is why every branch reads only columns after 2.
                    using (SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.SequentialAccess))
                    {
                        if (reader.Read())
                        {
                            // The size only chooses ReadBlob's buffer and its zero check; the real
                            // byte count comes from the stream.
                            long fileSize = reader.GetInt64(0);
                            // Read before the type column, because SequentialAccess forbids going
                            // back to column 1 later.
                            byte[] data = ReadBlob(reader, fileSize, 1);
                            var dataType = reader.GetInt32(2);
                            

                            switch (dataType)
                            {
                                // Type 3 returns the Henvisning column as text and writes nothing
                                // to disk.
                                case 3:
                                    return reader.GetString(6);
                                case 10:
                                    //html som skal sammensættes med xsl
                                    long xmlFilSize = reader.GetInt64(3);
                                    // The stylesheet bytes come from the joined XMLTyper row; a
                                    // NULL column gives an empty array.
                                    byte[] xslFile = ReadBlob(reader, xmlFilSize, 4);
                                    

                                    // The note body may be zlib-compressed; this inflates it, and
                                    // gives null for empty data.
                                    var unzipt = FetchCorrectByteArray(data);

                                    var fileName = reader.GetString(5);
                                    // The output is named "a" + the stored name without extension
                                    // + ".html", e.g. "42.html" becomes "a42.html" in filePath.
                                    var newFileName = System.IO.Path.Combine(filePath, "a" + System.IO.Path.GetFileNameWithoutExtension(fileName) + ".html");
                                    ConvertXmlToHtml(unzipt, xslFile, newFileName);
                                    return newFileName;
                                default:
                                    var returnfileName = reader.GetString(5);

                                    // Only the file-name part of the stored name is kept, with an
                                    // "a" prefix, e.g. "report.pdf" is written as "areport.pdf"
                                    // under filePath.
                                    var newFileName2 = System.IO.Path.Combine(filePath,"a" + System.IO.Path.GetFileName(returnfileName));
                                    var noteStream = FetchCorrectStream(data);
                                    // Null only when the BLOB was NULL or empty, since ReadBlob
                                    // then returns an empty array.
                                    if (noteStream == null)
                                        return "";
                                    WriteStreamToFile(noteStream, newFileName2);
                                    return newFileName2;
                            }



                        }
                    }
                }
            }
            // Reached when no row matches the id.
            return "";

        }

        /// <summary>
        /// Konvertere note ud fra xslt til html.
        /// </summary>
        /// <param name="note">The note.</param>
        /// <param name="xsl">The XSL.</param>
        /// <param name="newFileName">New name of the file.</param>
        private static void ConvertXmlToHtml(byte[] note, byte[] xsl, string newFileName)
        {
            // Registering the code-pages provider makes code page 1252 available on .NET Core and
            // later, where it is not built in.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            // Create the XslCompiledTransform and load the stylesheet.
            XslCompiledTransform xslt = new XslCompiledTransform();
            // The stylesheet bytes are decoded as Windows-1252 text before being parsed as XSLT.
            xslt.Load(XmlReader.Create(new StringReader(Encoding.GetEncoding(1252).GetString(xsl))));
            using (MemoryStream textStream = new MemoryStream(note))
            {
                using ( var reader = XmlReader.Create(new StreamReader(textStream, Encoding.GetEncoding(1252)))) {
                    using (MemoryStream stream2 = new MemoryStream()){
                        XmlWriterSettings settings = new XmlWriterSettings();
                        // Fragment conformance lets the transform emit output that is not a single
                        // well-formed XML document, such as several top-level elements or bare
                        // text.
                        settings.ConformanceLevel = ConformanceLevel.Fragment;
                        settings.Encoding = Encoding.GetEncoding(1252);
                        using (XmlWriter writer = XmlWriter.Create(stream2, settings)){

                            xslt.Transform(reader, null, writer);
                        }
                        // Read only after the XmlWriter's using block has closed it, so all
                        // buffered output has been flushed into stream2.
                        note = stream2.ToArray();
                        // Overwrites any existing file at newFileName.
                        File.WriteAllBytes(newFileName, note);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the BLOB.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="dataSize">Size of the data.</param>
        /// <param name="fieldNo">The field no.</param>
        /// <returns></returns>
        private static byte[] ReadBlob(SqlDataReader reader, long dataSize, int fieldNo)
        {
            // A NULL column or non-positive size gives an empty array, never null.
            if (reader.IsDBNull(fieldNo) || dataSize <= 0)
                return Array.Empty<byte>();

            // Use a stream to read the MEMO field
            using (var blockStream = reader.GetStream(fieldNo))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    int blockFactor;


                    // The buffer grows with the BLOB: under 10 MB uses 8 KB, under 100 MB 32 KB,
                    // otherwise 128 KB; e.g. a 50 MB note is read in 32 KB chunks.
                    if (dataSize < 10485760) // 10mb
                        blockFactor = 8;
                    else if (dataSize < 104857600) // 100mb
                        blockFactor = 32;
                    else
                        blockFactor = 128;
                    // 1024 bytes = 1k
                    var bufferSize = 1024 * blockFactor;

                    var buffer = new byte[bufferSize];
                    int count;
                    // Reads until the stream is exhausted, so the returned length follows the
                    // actual data, not dataSize.
                    while ((count = blockStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        ms.Write(buffer, 0, count);
                    }

                    return ms.ToArray();
                }
            }
        }
    }
}
