/*
 * Keeps archive entries as pairs of entry Id and TuObjektMappe, in stream order, and reads them
 * from the layout DelphiStreamUtil.ReadArchive also parses. Because this is a list rather than a
 * dictionary, two entries with the same Id are both kept, and a lookup by key finds the first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace KonvBririZaToolbox.BrReader
{
    public class ForrstatData : List<KeyValuePair<string, TuObjektMappe>>
    {
        

        /// <summary>
        /// Appends to the existing contents without clearing them, so loading twice into one
        /// instance adds every entry twice; an empty stream adds nothing.
        /// </summary>
        public void LoadFromStream(System.IO.Stream arkivStream)
        {
            if (arkivStream.Length == 0)
            {
                return;
            }
            arkivStream.Position = 0;
            var i = ValdafenDelphiSysStream.StreamReadInteger(arkivStream);
            if (i != ValdafenDelphiSysArkiv.ArkivSignature1 && i != ValdafenDelphiSysArkiv.ArkivSignature2)
                throw new Exception(ValdafenDelphiSysArkiv.Constants.SIkkeEnArkivStream);
            while (arkivStream.Position < arkivStream.Length)
            {
                var arkivMappings = new TuObjektMappe
                {
                    ObjektType = (ObjektTyper)ValdafenDelphiSysStream.StreamReadInteger(arkivStream),
                    Id = ValdafenDelphiSysStream.StreamReadStr(arkivStream),
                    Caption = ValdafenDelphiSysStream.StreamReadStr(arkivStream)
                };
                int fsize = ValdafenDelphiSysStream.StreamReadInteger(arkivStream);

                // A size larger than the whole stream is rejected before the buffer is allocated.
                if (fsize > arkivStream.Length)
                    throw new IOException(string.Format(ValdafenDelphiSysArkiv.Constants.SSkulleLaeseMenArkivStreamSizeErK,
                        fsize, arkivStream.Length));
                arkivMappings.ObjektStream = new MemoryStream();
                if (fsize > 0)
                {
                    var buffer = new byte[fsize];
                    arkivStream.Read(buffer, 0, fsize);
                    arkivMappings.ObjektStream.Write(buffer, 0, fsize);
                }

                arkivMappings.ObjektStream.Position = 0;
                arkivMappings.Data = ValdafenDelphiSysStream.StreamReadFullStr(arkivMappings.ObjektStream);
                var forrStrean = new ForrStreamReader();
                Add(new KeyValuePair<string, TuObjektMappe>(arkivMappings.Id, arkivMappings));

            }
            
        }


        public void SaveToStream(System.IO.Stream arkivStream)
        {
        }

        /// <summary>
        /// Returns a new stream holding the signature and then type, Id and Caption for each entry.
        /// Its position is left at the end, so a caller must reset it before reading.
        /// </summary>
        public Stream Save()
        {
            Stream arkivStream= new MemoryStream();
            arkivStream.SetLength(0);
            ValdafenDelphiSysStream.StreamWriteInteger(arkivStream, Convert.ToInt32(ValdafenDelphiSysArkiv.ArkivSignature1));
            foreach (var kvp in this)
            {
                ValdafenDelphiSysStream.StreamWriteInteger(arkivStream, Convert.ToInt32(kvp.Value.ObjektType));
                ValdafenDelphiSysStream.StreamWriteStr(arkivStream, kvp.Value.Id);
                ValdafenDelphiSysStream.StreamWriteStr(arkivStream, kvp.Value.Caption);
            }
            return arkivStream;
        }

        public void ChangeValue(string gruppe, string property, string newvalue)
        {
            // FirstOrDefault returns a default pair with null key and value when no entry's key
            // equals gruppe.
            var data = this.FirstOrDefault(d => d.Key.Equals(gruppe));
        }
    }
}
