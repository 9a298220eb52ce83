/*
 * Helpers for the archive byte format. ReadFully copies a stream into a byte array, and
 * ReadArchive parses an archive into a BrData of TuObjektMappe entries. An archive starts with one
 * of two accepted signature integers. Entries follow until the end of the stream, each made of
 * type, Id, Caption, payload size and payload bytes, all read through ValdafenDelphiSysStream.
 */
using System;
using System.IO;

namespace KonvBririZaToolbox.BrReader
{
    public static class DelphiStreamUtil
    {
        /// <summary>
        /// Rewinds the stream and reads chunks into a buffer of length bytes until Read returns 0,
        /// so a short Read does not end the copy early. Length only sizes the buffer, and a length
        /// of 0 yields an empty array.
        /// </summary>
        public static byte[] ReadFully(Stream stream, long length)
        {
                stream.Position = 0;
            byte[] buffer = new byte[length];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }

                return ms.ToArray();
            }
        }

        public static BrData ReadArchive(Stream arkivStream)
        {
            var arkivStreamData = new BrData();
            // An empty stream gives an empty BrData without the signature being checked.
            if (arkivStream.Length == 0)
                return arkivStreamData;
            arkivStream.Position = 0;
            var i = ValdafenDelphiSysStream.StreamReadInteger(arkivStream);
            if(i != ValdafenDelphiSysArkiv.ArkivSignature1 && i != ValdafenDelphiSysArkiv.ArkivSignature2)
                throw new Exception(ValdafenDelphiSysArkiv.Constants.SIkkeEnArkivStream);
            while (arkivStream.Position < arkivStream.Length)
            {
                var arkivMappings = new TuObjektMappe
                {
                    ObjektType = (ObjektTyper) ValdafenDelphiSysStream.StreamReadInteger(arkivStream),
                    Id = ValdafenDelphiSysStream.StreamReadStr(arkivStream),
                    Caption = ValdafenDelphiSysStream.StreamReadStr(arkivStream)
                };
                int fsize = ValdafenDelphiSysStream.StreamReadInteger(arkivStream);

                // A size larger than the whole stream is rejected before the buffer is allocated.
                if (fsize > arkivStream.Length)
                    throw new IOException(string.Format(ValdafenDelphiSysArkiv.Constants.SSkulleLaeseMenArkivStreamSizeErK, fsize, arkivStream.Length));
                arkivMappings.ObjektStream = new MemoryStream();
                if (fsize > 0)
                {
                    var buffer = new byte[fsize];
                    arkivStream.Read(buffer, 0, fsize);
                    arkivMappings.ObjektStream.Write(buffer, 0, fsize);
                }

                // The payload stream is rewound so StreamReadFullStr reads it from the start;
                // ObjektStream still keeps the raw bytes for writing back.
                arkivMappings.ObjektStream.Position = 0;
                arkivMappings.Data = ValdafenDelphiSysStream.StreamReadFullStr(arkivMappings.ObjektStream);
                
                arkivStreamData.Add(arkivMappings);
            }
            return arkivStreamData;
        }
    }
}
