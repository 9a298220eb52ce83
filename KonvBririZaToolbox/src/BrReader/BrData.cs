/*
 * Treats a list of TuObjektMappe objects as one archive: settings are looked up across the maps
 * and changed in the first map, and the whole list can be serialized to bytes. Lookups go through
 * the maps in order and stop at the first one whose DataList has the key. ToBytes writes a
 * signature integer, then each map's type, Id, Caption, stream length and stream bytes, in list
 * order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace KonvBririZaToolbox.BrReader
{
    public class BrData : System.Collections.Generic.List<TuObjektMappe>
    {
        /// <summary>
        /// Only the first map is changed; on an empty list nothing happens.
        /// </summary>
        public void ChangeValue(string key, string value)
        {
            if (this.Count > 0)
            {
                this[0].ChangeValue(key, value);
            }
        }

        /// <summary>
        /// The key is matched case-insensitively and the first map that has it wins. An empty list
        /// returns string.Empty, not defaultvalue.
        /// </summary>
        public string GetValue(string key, string defaultvalue)
        {

            if (this.Count > 0)
            {
                bool found = false;
                int tel = 0;
                KeyValuePair<string, string> keyvalue = new KeyValuePair<string, string>();

                while (!found)
                {
                    // FirstOrDefault on KeyValuePair gives a pair with a null Key when nothing
                    // matches, which is why the next line tests Key rather than checking for null.
                    keyvalue = this[tel++].DataList.FirstOrDefault(k => k.Key.ToLower().Equals(key.ToLower()));
                    // The loop ends after the last map even without a match, so tel never indexes
                    // past the list.
                    if (tel >= this.Count || !string.IsNullOrWhiteSpace(keyvalue.Key)) found = true;
                }

                // Stored flags are mapped to booleans, for example "J" becomes "true" and "N"
                // becomes "false". A missing key or an empty value gives defaultvalue, and any
                // other value is returned unchanged.
                if (keyvalue.Value == "J") return "true";
                else if (keyvalue.Value == "N") return "false";
                else if (string.IsNullOrEmpty(keyvalue.Value))  return defaultvalue; 
                else return keyvalue.Value;

            }
            else return string.Empty;

        }

        public byte[] ToBytes()
        {
            MemoryStream bw = new MemoryStream();

            ValdafenDelphiSysStream.StreamWriteInteger(bw, System.Convert.ToInt32(ValdafenDelphiSysArkiv.ArkivSignature1));

            foreach (TuObjektMappe omap in this)
            {
                ValdafenDelphiSysStream.StreamWriteInteger(bw, System.Convert.ToInt32(omap.ObjektType));
                ValdafenDelphiSysStream.StreamWriteStr(bw, omap.Id);
                ValdafenDelphiSysStream.StreamWriteStr(bw, omap.Caption);

                // The length is written before the bytes so a reader knows how many bytes belong
                // to this map; a zero length is followed by no bytes.
                ValdafenDelphiSysStream.StreamWriteInteger(bw, System.Convert.ToInt32(omap.ObjektStream.Length));
                if (omap.ObjektStream.Length > 0)
                {
                    // CopyTo starts at the current position, so the stream is rewound first. Its
                    // second argument is a buffer size, not a count, and the Length > 0 check
                    // keeps that size positive.
                    omap.ObjektStream.Position = 0;
                    omap.ObjektStream.CopyTo(bw, System.Convert.ToInt32(omap.ObjektStream.Length));
                }
            }
            // Rewound so ReadFully reads everything written from the start.
            bw.Position = 0;
            return DelphiStreamUtil.ReadFully(bw, bw.Length);

        }
    }
}
