// Stand-in for SQL Server (stubs/SqlServer): reads the parts of a TDS message that a client sends
// (LOGIN7, RPC parameters, the column metadata and rows of a bulk load).
using System;
using System.Text;
using SqlServer.Engine;

namespace SqlServer.Tds {
    /// <summary>The type of a value as the client describes it (TYPE_INFO).</summary>
    public sealed class TdsTypeInfo {
        public byte Type;
        public int MaxLength;
        public byte Precision;
        public byte Scale;
        public bool Plp;
        public SqlType SqlType;
    }

    public sealed class TdsReader {
        readonly byte[] _buf;
        public int Pos;

        public TdsReader(byte[] buf, int pos = 0) {
            _buf = buf;
            Pos = pos;
        }

        public bool AtEnd => Pos >= _buf.Length;
        public byte Byte() => _buf[Pos++];
        public ushort UShort() { ushort v = BitConverter.ToUInt16(_buf, Pos); Pos += 2; return v; }
        public int Int() { int v = BitConverter.ToInt32(_buf, Pos); Pos += 4; return v; }
        public uint UInt() { uint v = BitConverter.ToUInt32(_buf, Pos); Pos += 4; return v; }
        public long Long() { long v = BitConverter.ToInt64(_buf, Pos); Pos += 8; return v; }
        public ulong ULong() { ulong v = BitConverter.ToUInt64(_buf, Pos); Pos += 8; return v; }

        public byte[] Bytes(int n) {
            var b = new byte[n];
            Buffer.BlockCopy(_buf, Pos, b, 0, n);
            Pos += n;
            return b;
        }

        public string Unicode(int chars) {
            string s = Encoding.Unicode.GetString(_buf, Pos, chars * 2);
            Pos += chars * 2;
            return s;
        }

        public string BVarChar() => Unicode(Byte());
        public string UsVarChar() => Unicode(UShort());

        /// <summary>Skips ALL_HEADERS at the start of a SQL batch or RPC request.</summary>
        public void SkipAllHeaders() {
            if (_buf.Length - Pos < 4) return;
            int total = BitConverter.ToInt32(_buf, Pos);
            if (total >= 4 && total <= _buf.Length - Pos) Pos += total;
        }

        public TdsTypeInfo TypeInfo(bool inColMetadata) {
            var t = new TdsTypeInfo { Type = Byte() };
            switch (t.Type) {
                case 0x1F: t.SqlType = SqlType.Unknown; break;
                case 0x30: t.MaxLength = 1; t.SqlType = new SqlType(TypeKind.TinyInt); break;
                case 0x32: t.MaxLength = 1; t.SqlType = SqlType.Bit; break;
                case 0x34: t.MaxLength = 2; t.SqlType = new SqlType(TypeKind.SmallInt); break;
                case 0x38: t.MaxLength = 4; t.SqlType = SqlType.Int; break;
                case 0x7F: t.MaxLength = 8; t.SqlType = SqlType.BigInt; break;
                case 0x3A: t.MaxLength = 4; t.SqlType = SqlType.DateTime; break;
                case 0x3D: t.MaxLength = 8; t.SqlType = SqlType.DateTime; break;
                case 0x3B: t.MaxLength = 4; t.SqlType = new SqlType(TypeKind.Real); break;
                case 0x3E: t.MaxLength = 8; t.SqlType = SqlType.Float; break;
                case 0x3C: t.MaxLength = 8; t.SqlType = new SqlType(TypeKind.Money); break;
                case 0x7A: t.MaxLength = 4; t.SqlType = new SqlType(TypeKind.Money); break;
                case 0x24: t.MaxLength = Byte(); t.SqlType = SqlType.Guid; break;
                case 0x26:
                    t.MaxLength = Byte();
                    t.SqlType = t.MaxLength == 1 ? new SqlType(TypeKind.TinyInt) : t.MaxLength == 2 ? new SqlType(TypeKind.SmallInt) : t.MaxLength == 8 ? SqlType.BigInt : SqlType.Int;
                    break;
                case 0x68: t.MaxLength = Byte(); t.SqlType = SqlType.Bit; break;
                case 0x6D: t.MaxLength = Byte(); t.SqlType = t.MaxLength == 4 ? new SqlType(TypeKind.Real) : SqlType.Float; break;
                case 0x6E: t.MaxLength = Byte(); t.SqlType = new SqlType(TypeKind.Money); break;
                case 0x6F: t.MaxLength = Byte(); t.SqlType = SqlType.DateTime; break;
                case 0x6A:
                case 0x6C:
                    t.MaxLength = Byte();
                    t.Precision = Byte();
                    t.Scale = Byte();
                    t.SqlType = SqlType.Decimal(t.Precision, t.Scale);
                    break;
                case 0x28: t.SqlType = new SqlType(TypeKind.Date); break;
                case 0x29:
                case 0x2A:
                case 0x2B: t.Scale = Byte(); t.SqlType = SqlType.DateTime; break;
                case 0xA5:
                case 0xAD:
                    t.MaxLength = UShort();
                    t.Plp = t.MaxLength == 0xFFFF;
                    t.SqlType = new SqlType(t.Type == 0xA5 ? TypeKind.VarBinary : TypeKind.Binary, t.Plp ? -1 : t.MaxLength);
                    break;
                case 0xA7:
                case 0xAF:
                case 0xE7:
                case 0xEF:
                    t.MaxLength = UShort();
                    Bytes(5);
                    t.Plp = t.MaxLength == 0xFFFF;
                    bool unicode = t.Type == 0xE7 || t.Type == 0xEF;
                    int chars = t.Plp ? -1 : unicode ? t.MaxLength / 2 : t.MaxLength;
                    t.SqlType = new SqlType(unicode ? TypeKind.NVarChar : TypeKind.VarChar, chars);
                    break;
                case 0x23:
                case 0x63:
                case 0x22:
                    t.MaxLength = Int();
                    if (t.Type != 0x22) Bytes(5);
                    if (inColMetadata) {
                        int parts = Byte();
                        for (int i = 0; i < parts; i++) UsVarChar();
                    }
                    t.SqlType = t.Type == 0x22 ? SqlType.VarBinaryMax : new SqlType(t.Type == 0x63 ? TypeKind.NText : TypeKind.Text, -1);
                    break;
                case 0xF1:
                    if (Byte() != 0) {
                        BVarChar();
                        BVarChar();
                        UsVarChar();
                    }
                    t.Plp = true;
                    t.SqlType = new SqlType(TypeKind.Xml, -1);
                    break;
                // Types not listed here raise an error, where SQL Server accepts them. These
                // include sql_variant, user-defined CLR types and table-valued parameters.
                default:
                    throw TSqlError.NotSupported("the TDS data type 0x" + t.Type.ToString("X2"));
            }
            return t;
        }

        /// <summary>Reads one value of the given type, as the value SQLite keeps.</summary>
        public object Value(TdsTypeInfo t) {
            switch (t.Type) {
                case 0x1F: return DBNull.Value;
                case 0x30: case 0x32: case 0x34: case 0x38: case 0x7F:
                case 0x3A: case 0x3D: case 0x3B: case 0x3E: case 0x3C: case 0x7A:
                    return Fixed(t.Type, t.MaxLength);
                case 0x24: case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: {
                    int len = Byte();
                    if (len == 0) return DBNull.Value;
                    byte fixedType = t.Type == 0x26 ? (len == 1 ? (byte)0x30 : len == 2 ? (byte)0x34 : len == 4 ? (byte)0x38 : (byte)0x7F)
                        : t.Type == 0x68 ? (byte)0x32
                        : t.Type == 0x6D ? (len == 4 ? (byte)0x3B : (byte)0x3E)
                        : t.Type == 0x6E ? (len == 4 ? (byte)0x7A : (byte)0x3C)
                        : t.Type == 0x6F ? (len == 4 ? (byte)0x3A : (byte)0x3D)
                        : (byte)0x24;
                    if (fixedType == 0x24) return new Guid(Bytes(16)).ToString().ToUpperInvariant();
                    return Fixed(fixedType, len);
                }
                case 0x6A:
                case 0x6C: {
                    int len = Byte();
                    if (len == 0) return DBNull.Value;
                    bool positive = Byte() == 1;
                    var mag = Bytes(len - 1);
                    var ints = new int[4];
                    for (int i = 0; i < mag.Length && i < 12; i++) ints[i / 4] |= mag[i] << (8 * (i % 4));
                    var d = new decimal(ints[0], ints[1], ints[2], !positive, t.Scale);
                    // Decimal and numeric parameters are kept as double, so digits beyond double
                    // precision are lost, while SQL Server keeps the exact value.
                    return (double)d;
                }
                case 0x28: {
                    int len = Byte();
                    if (len == 0) return DBNull.Value;
                    return SqlType.ToStorage(new DateTime(1, 1, 1).AddDays(Days3()));
                }
                case 0x29:
                case 0x2A:
                case 0x2B: {
                    int len = Byte();
                    if (len == 0) return DBNull.Value;
                    int timeLen = t.Scale <= 2 ? 3 : t.Scale <= 4 ? 4 : 5;
                    ulong ticks = 0;
                    for (int i = 0; i < timeLen; i++) ticks |= (ulong)Byte() << (8 * i);
                    for (int i = t.Scale; i < 7; i++) ticks *= 10;
                    var time = TimeSpan.FromTicks((long)ticks);
                    // A time value is stored as its TimeSpan text, not as a time value as in SQL
                    // Server.
                    if (t.Type == 0x29) return time.ToString();
                    var date = new DateTime(1, 1, 1).AddDays(Days3()).Add(time);
                    // For datetimeoffset, the offset is added to the UTC date and time and then
                    // dropped. The stored value is local time without its offset, while SQL Server
                    // keeps the offset.
                    if (t.Type == 0x2B) {
                        short offset = (short)UShort();
                        date = date.AddMinutes(offset);
                    }
                    return SqlType.ToStorage(date);
                }
                case 0xA5: case 0xAD: case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xF1: {
                    byte[] data;
                    if (t.Plp) {
                        data = Plp();
                    } else {
                        int len = UShort();
                        data = len == 0xFFFF ? null : Bytes(len);
                    }
                    return Decode(t, data);
                }
                case 0x23:
                case 0x63:
                case 0x22: {
                    int len = Int();
                    return len < 0 ? DBNull.Value : Decode(t, Bytes(len));
                }
                default:
                    throw TSqlError.NotSupported("the TDS data type 0x" + t.Type.ToString("X2"));
            }
        }

        /// <summary>A value in a bulk-load ROW: text, ntext and image carry a text pointer first.</summary>
        public object RowValue(TdsTypeInfo t) {
            if (t.Type == 0x6A || t.Type == 0x6C) {
                // SqlClient's bulk copy writes the metadata length but always 16 bytes of magnitude.
                int len = Byte();
                if (len == 0) return DBNull.Value;
                bool positive = Byte() == 1;
                int lo = Int(), mid = Int(), hi = Int();
                Int();
                // Bulk-loaded decimals also end as double, not as the exact decimal SQL Server
                // stores.
                return (double)new decimal(lo, mid, hi, !positive, t.Scale);
            }
            if (t.Type == 0x23 || t.Type == 0x63 || t.Type == 0x22) {
                int ptrLen = Byte();
                if (ptrLen == 0) return DBNull.Value;
                Bytes(ptrLen + 8);
                return Decode(t, Bytes(Int()));
            }
            return Value(t);
        }

        static object Decode(TdsTypeInfo t, byte[] data) {
            if (data == null) return DBNull.Value;
            switch (t.Type) {
                case 0xE7: case 0xEF: case 0x63: case 0xF1: return Encoding.Unicode.GetString(data);
                case 0xA7: case 0xAF: case 0x23: return SqlType.Latin1.GetString(data);
                default: return data;
            }
        }

        int Days3() => Byte() | (Byte() << 8) | (Byte() << 16);

        byte[] Plp() {
            ulong total = ULong();
            if (total == 0xFFFFFFFFFFFFFFFF) return null;
            var ms = new System.IO.MemoryStream();
            while (true) {
                int chunk = (int)UInt();
                if (chunk == 0) break;
                ms.Write(_buf, Pos, chunk);
                Pos += chunk;
            }
            return ms.ToArray();
        }

        object Fixed(byte type, int len) {
            switch (type) {
                case 0x30: return (long)Byte();
                case 0x32: return Byte() != 0 ? 1L : 0L;
                case 0x34: return (long)(short)UShort();
                case 0x38: return (long)Int();
                case 0x7F: return Long();
                case 0x3B: return (double)(decimal)BitConverter.ToSingle(Bytes(4), 0);
                case 0x3E: return BitConverter.ToDouble(Bytes(8), 0);
                // Money and smallmoney are scaled down by 10000 and kept as double, not as the
                // exact fixed-point value SQL Server keeps.
                case 0x3C: {
                    long hi = Int();
                    long lo = UInt();
                    return (double)((decimal)((hi << 32) | lo) / 10000m);
                }
                case 0x7A: return (double)(Int() / 10000m);
                case 0x3A: {
                    int days = UShort();
                    int minutes = UShort();
                    return SqlType.ToStorage(new DateTime(1900, 1, 1).AddDays(days).AddMinutes(minutes));
                }
                case 0x3D: {
                    int days = Int();
                    uint ticks = UInt();
                    var ms = Math.Round(ticks * 10m / 3m);
                    return SqlType.ToStorage(new DateTime(1900, 1, 1).AddDays(days).AddMilliseconds((double)ms));
                }
            }
            throw TSqlError.NotSupported("the TDS data type 0x" + type.ToString("X2"));
        }
    }
}
