/*
 * Holds one typed property: a name, a one-byte type code and a boxed value, together with methods
 * that turn UI or stored text into the value type the code selects. Codes 0x08 and 0x09 carry the
 * boolean itself, so every setter rewrites PropType to 9 for true and 8 for false. Text for an
 * unrecognized code is kept as a string and the code becomes 0x14. Conversion failures from
 * Convert reach the caller as exceptions; for example, "300" under the byte code throws
 * OverflowException.
 */
using System;
using System.Globalization;

namespace KonvBririZaToolbox.BrReader
{
    public class DataItem
    {
        public string PropName { get; set; }
        public byte PropType { get; set; }

        public object PropValue { get; set; }

        /// <summary>
        /// Resets PropValue to a neutral value for the current code; unrecognized codes keep their
        /// value. Dates reset to the OLE automation zero date produced by FromOADate(0.0).
        /// </summary>
        public void SetToDefault()
        {
            switch (PropType)
            {
                case 0x02: // Byte
                    PropValue = -1;
                    break;
                case 0x03: // ShortInt
                    PropValue = (short) 0;
                    break;
                case 0x04: // Integer
                    PropValue = 0;
                    break;
                case 0x05: // Date
                case 0x11: // DateTime
                    PropValue = DateTime.FromOADate(0.0);
                    break;
                case 0x06: // str (ShortString)
                    PropValue = "";
                    break;
                case 0x07: // LString
                    PropValue = "";
                    break;
                case 0x08: // boolfalse
                    PropValue = false;
                    break;
                // Resetting a true boolean to false also means switching the code to 0x08, since
                // the code encodes the value.
                case 0x09: // booltrue
                    PropValue = false;
                    PropType = 0x08;
                    break;
                case 0x14: // UnicodeWString
                    PropValue = "";
                    break;
                case 0x0C: // WString
                    PropValue = "";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets the type code first, then parses value for it. Dates are parsed with the current UI
        /// culture, so the same text can give different dates under different UI language settings.
        /// </summary>
        public void GetValueFromTypeUi(byte propType, string value)
        {
            PropType = propType;
            switch (propType)
            {

                case 0x02: // Byte
                    PropValue = Convert.ToByte(value);
                    break;
                case 0x03: // ShortInt
                    PropValue = Convert.ToInt16(value);
                    break;
                case 0x04: // Integer
                    PropValue = Convert.ToInt32(value);
                    break;
                case 0x05: // Date
                case 0x11: // DateTime
                    PropValue = Convert.ToDateTime(value, System.Globalization.CultureInfo.CurrentUICulture);
                    break;
                case 0x06: // str (ShortString)
                    PropValue = value;
                    break;
                case 0x07: // LString
                    PropValue = value;
                    break;
                case 0x08: // boolfalse
                // Convert.ToBoolean accepts only "True" or "False" in any letter case; text such
                // as "1" throws FormatException.
                case 0x09:
                        if (Convert.ToBoolean(value))
                        {
                            PropType = 9;
                            PropValue = Convert.ToBoolean(value);
                        }
                        else
                        {
                            PropType = 8;
                            PropValue = Convert.ToBoolean(value);
                        }
                    
                    break;
                case 0x14: // UnicodeWString
                    PropValue = value;
                    break;
                case 0x0C: // WString
                    PropValue = value;
                    break;
                default:
                    PropType = 0x14;
                    PropValue = value;
                    break;
            }
        }

        /// <summary>
        /// Same parsing as the overload above, but it keeps the existing PropType, so the code must
        /// be set beforehand; for 0x08 and 0x09 the code still follows the parsed value.
        /// </summary>
        public void GetValueFromTypeUi(string value)
        {

            switch (PropType)
            {

                case 0x02: // Byte
                    PropValue = Convert.ToByte(value);
                    break;
                case 0x03: // ShortInt
                    PropValue = Convert.ToInt16(value);
                    break;
                case 0x04: // Integer
                    PropValue = Convert.ToInt32(value);
                    break;
                case 0x05: // Date
                case 0x11: // DateTime
                    PropValue = Convert.ToDateTime(value, System.Globalization.CultureInfo.CurrentUICulture);
                    break;
                case 0x06: // str (ShortString)
                    PropValue = value;
                    break;
                case 0x07: // LString
                    PropValue = value;
                    break;
                case 0x08: // boolfalse
                case 0x09:
                    if (Convert.ToBoolean(value))
                    {
                        PropType = 9;
                        PropValue = Convert.ToBoolean(value);
                    }
                    else
                    {
                        PropType = 8;
                        PropValue = Convert.ToBoolean(value);
                    }

                    break;
                case 0x14: // UnicodeWString
                    PropValue = value;
                    break;
                case 0x0C: // WString
                    PropValue = value;
                    break;
                default:
                    PropType = 0x14;
                    PropValue = value;
                    break;
            }
        }

        /// <summary>
        /// Matches the single-argument GetValueFromTypeUi, except that dates are parsed with the
        /// current culture instead of the current UI culture; this matters when the two differ.
        /// </summary>
        public void SetValueFromType(string value)
        {
            switch (PropType)
            {
                case 0x02: // Byte
                    PropValue = Convert.ToByte(value);
                    break;
                case 0x03: // ShortInt
                    PropValue = Convert.ToInt16(value);
                    break;
                case 0x04: // Integer
                    PropValue = Convert.ToInt32(value);
                    break;
                case 0x05: // Date
                case 0x11: // DateTime
                    PropValue = Convert.ToDateTime(value);
                    break;
                case 0x06: // str (ShortString)
                    PropValue = value;
                    break;
                case 0x07: // LString
                    PropValue = value;
                    break;
                case 0x08: // boolfalse
                case 0x09:
                    if (Convert.ToBoolean(value))
                    {
                        PropType = 9;
                        PropValue = Convert.ToBoolean(value);
                    }
                    else
                    {
                        PropType = 8;
                        PropValue = Convert.ToBoolean(value);
                    }

                    break;
                case 0x14: // UnicodeWString
                    PropValue = value;
                    break;
                case 0x0C: // WString
                    PropValue = value;
                    break;
                default:
                    PropType = 0x14;
                    PropValue = value;
                    break;
            }
        }
    }
}
