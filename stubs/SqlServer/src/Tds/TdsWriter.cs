// Stand-in for SQL Server (stubs/SqlServer): writes the TDS tokens of a server response
// (LOGINACK, ENVCHANGE, COLMETADATA, ROW, DONE, ERROR, INFO, RETURNSTATUS, RETURNVALUE).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SqlServer.Engine;

namespace SqlServer.Tds {
    public sealed class TdsWriter : IResultSink {
        public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;
        public const ushort CmdSelect = 0xC1, CmdInsert = 0xC3, CmdDelete = 0xC4, CmdUpdate = 0xC5;

        // SQL_Latin1_General_CP1_CI_AS
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        readonly MemoryStream _ms = new MemoryStream();

        /// <summary>Inside an RPC, statements end with DONEINPROC and the call with DONEPROC.</summary>
        public bool InProc { get; set; }

        public byte[] ToArray() => _ms.ToArray();
        public int Length => (int)_ms.Length;

        public void Byte(byte b) => _ms.WriteByte(b);
        public void UShort(int v) { Byte((byte)v); Byte((byte)(v >> 8)); }
        public void Int(int v) => Raw(BitConverter.GetBytes(v));
        public void Long(long v) => Raw(BitConverter.GetBytes(v));
        public void Raw(byte[] b) => _ms.Write(b, 0, b.Length);

        void BVarChar(string s) {
            s = s ?? "";
            Byte((byte)s.Length);
            Raw(Encoding.Unicode.GetBytes(s));
        }

        void UsVarChar(string s) {
            s = s ?? "";
            UShort(s.Length);
            Raw(Encoding.Unicode.GetBytes(s));
        }

        /// <summary>Writes a token whose body starts with a two-byte length.</summary>
        void Sized(byte token, Action<TdsWriter> body) {
            var inner = new TdsWriter();
            body(inner);
            byte[] b = inner.ToArray();
            Byte(token);
            UShort(b.Length);
            Raw(b);
        }

        public void EnvChange(byte type, string newValue, string oldValue) {
            Sized(0xE3, w => {
                w.Byte(type);
                w.BVarChar(newValue);
                w.BVarChar(oldValue);
            });
        }

        public void EnvCollation() {
            Sized(0xE3, w => {
                w.Byte(7);
                w.Byte((byte)Collation.Length);
                w.Raw(Collation);
                w.Byte(0);
            });
        }

        /// <summary>
        /// The LOGINACK carries a fixed TDS version, product name and version, whatever TDS version
        /// the client offered, while SQL Server negotiates the TDS version.
        /// </summary>
        public void LoginAck() {
            Sized(0xAD, w => {
                w.Byte(1);
                w.Raw(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                w.BVarChar("Microsoft SQL Server");
                w.Raw(new byte[] { 15, 0, 0x07, 0xD0 });
            });
        }

        public void Message(bool error, int number, byte state, byte severity, string text, string proc, int line) {
            Sized(error ? (byte)0xAA : (byte)0xAB, w => {
                w.Int(number);
                w.Byte(state);
                w.Byte(severity);
                w.UsVarChar(text);
                // Every message names its server SQLSTANDIN, where SQL Server gives its own server
                // name.
                w.BVarChar("SQLSTANDIN");
                w.BVarChar(proc ?? "");
                w.Int(line);
            });
        }

        public void DoneToken(ushort status, ushort curCmd, long count, byte token = 0xFD) {
            Byte(token);
            UShort(status);
            UShort(curCmd);
            Long(count);
        }

        // ---------------------------------------------------------------- IResultSink

        public void Result(ResultSet rs) {
            Byte(0x81);
            UShort(rs.Columns.Count);
            foreach (ResultColumn c in rs.Columns) {
                // Every column gets user type 0 and the same fixed flags, where SQL Server sets
                // nullability and updatability for each column.
                Int(0);
                UShort(0x0009);
                TypeInfo(c.Type);
                BVarChar(c.Name ?? "");
            }
            foreach (object[] row in rs.Rows) {
                Byte(0xD1);
                for (int i = 0; i < rs.Columns.Count; i++) Value(rs.Columns[i].Type, row[i]);
            }
        }

        public void Done(long? count, ushort curCmd) {
            ushort status = (ushort)(DoneMore | (count.HasValue ? DoneCount : 0));
            DoneToken(status, curCmd, count ?? 0, InProc ? (byte)0xFF : (byte)0xFD);
        }

        public void Info(string message, int number) => Message(false, number, 1, 0, message, "", 1);

        public void ReturnStatus(int status) {
            Byte(0x79);
            Int(status);
        }

        public void ReturnValue(int ordinal, string name, SqlType type, object value) {
            Byte(0xAC);
            UShort(ordinal);
            BVarChar(name);
            Byte(0x01);
            Int(0);
            UShort(0x0009);
            TypeInfo(type);
            Value(type, value);
        }

        // ---------------------------------------------------------------- types and values

        static int DecimalLength(int precision) => precision <= 9 ? 5 : precision <= 19 ? 9 : precision <= 28 ? 13 : 17;

        public static bool IsPlp(SqlType t) {
            if (t.IsString) return t.IsMax || t.Length <= 0 || t.Length > 4000;
            if (t.IsBinary) return t.IsMax || t.Length <= 0 || t.Length > 8000;
            return false;
        }

        void TypeInfo(SqlType t) {
            switch (t.Kind) {
                case TypeKind.Bit: Byte(0x68); Byte(1); break;
                case TypeKind.TinyInt: Byte(0x26); Byte(1); break;
                case TypeKind.SmallInt: Byte(0x26); Byte(2); break;
                case TypeKind.Int: Byte(0x26); Byte(4); break;
                case TypeKind.BigInt: Byte(0x26); Byte(8); break;
                case TypeKind.Decimal:
                    Byte(0x6A);
                    Byte((byte)DecimalLength(t.Precision));
                    Byte((byte)t.Precision);
                    Byte((byte)t.Scale);
                    break;
                case TypeKind.Money: Byte(0x6E); Byte(8); break;
                case TypeKind.Float: Byte(0x6D); Byte(8); break;
                case TypeKind.Real: Byte(0x6D); Byte(4); break;
                // Date and time kinds other than date, including values that arrived as datetime2,
                // go out as datetime. They are rounded to its 1/300-second ticks, unlike datetime2
                // in SQL Server.
                case TypeKind.DateTime: Byte(0x6F); Byte(8); break;
                case TypeKind.Date: Byte(0x28); break;
                case TypeKind.UniqueIdentifier: Byte(0x24); Byte(16); break;
                case TypeKind.VarBinary:
                case TypeKind.Binary:
                case TypeKind.Image:
                    Byte(0xA5);
                    UShort(IsPlp(t) ? 0xFFFF : t.Length);
                    break;
                // Varchar, text, ntext and xml all go out as nvarchar or nvarchar(max), encoded as
                // UTF-16 with the one fixed collation. Binary and image go out as varbinary. SQL
                // Server reports each column's own type, so type names and schema information seen
                // by a client differ.
                default:
                    Byte(0xE7);
                    UShort(IsPlp(t) ? 0xFFFF : t.Length * 2);
                    Raw(Collation);
                    break;
            }
        }

        void Value(SqlType t, object v) {
            bool isNull = v == null || v is DBNull;
            switch (t.Kind) {
                case TypeKind.Bit:
                    if (isNull) { Byte(0); break; }
                    Byte(1);
                    Byte((bool)v ? (byte)1 : (byte)0);
                    break;
                case TypeKind.TinyInt:
                case TypeKind.SmallInt:
                case TypeKind.Int:
                case TypeKind.BigInt: {
                    if (isNull) { Byte(0); break; }
                    long l = Convert.ToInt64(v);
                    int size = t.Kind == TypeKind.TinyInt ? 1 : t.Kind == TypeKind.SmallInt ? 2 : t.Kind == TypeKind.Int ? 4 : 8;
                    Byte((byte)size);
                    Raw(BitConverter.GetBytes(l), size);
                    break;
                }
                case TypeKind.Decimal: {
                    if (isNull) { Byte(0); break; }
                    int len = DecimalLength(t.Precision);
                    decimal d = decimal.Round((decimal)v, t.Scale, MidpointRounding.AwayFromZero);
                    // The magnitude is the value times 10^scale, as an unsigned little-endian integer.
                    var units = System.Numerics.BigInteger.Abs(new System.Numerics.BigInteger(d * Pow10(t.Scale)));
                    Byte((byte)len);
                    Byte(d < 0 ? (byte)0 : (byte)1);
                    var mag = new byte[17];
                    byte[] ub = units.ToByteArray();
                    Buffer.BlockCopy(ub, 0, mag, 0, Math.Min(ub.Length, 17));
                    Raw(mag, len - 1);
                    break;
                }
                case TypeKind.Money: {
                    if (isNull) { Byte(0); break; }
                    long units = (long)decimal.Round((decimal)v * 10000m);
                    Byte(8);
                    Int((int)(units >> 32));
                    Int((int)(units & 0xFFFFFFFF));
                    break;
                }
                case TypeKind.Float:
                    if (isNull) { Byte(0); break; }
                    Byte(8);
                    Raw(BitConverter.GetBytes(Convert.ToDouble(v)));
                    break;
                case TypeKind.Real:
                    if (isNull) { Byte(0); break; }
                    Byte(4);
                    Raw(BitConverter.GetBytes(Convert.ToSingle(v)));
                    break;
                case TypeKind.DateTime: {
                    if (isNull) { Byte(0); break; }
                    var d = (DateTime)v;
                    var origin = new DateTime(1900, 1, 1);
                    int days = (int)Math.Floor((d - origin).TotalDays);
                    long ticks = (d - origin.AddDays(days)).Ticks;
                    uint sqlTicks = (uint)Math.Round(ticks * 300m / TimeSpan.TicksPerSecond);
                    Byte(8);
                    Int(days);
                    Int((int)sqlTicks);
                    break;
                }
                case TypeKind.Date: {
                    if (isNull) { Byte(0); break; }
                    int days = (int)(((DateTime)v).Date - new DateTime(1, 1, 1)).TotalDays;
                    Byte(3);
                    Byte((byte)days);
                    Byte((byte)(days >> 8));
                    Byte((byte)(days >> 16));
                    break;
                }
                case TypeKind.UniqueIdentifier:
                    if (isNull) { Byte(0); break; }
                    Byte(16);
                    Raw(((Guid)v).ToByteArray());
                    break;
                default: {
                    byte[] data = isNull ? null : v is byte[] b ? b : Encoding.Unicode.GetBytes(v.ToString());
                    if (IsPlp(t)) {
                        if (data == null) {
                            Long(-1);
                            break;
                        }
                        Long(data.Length);
                        if (data.Length > 0) {
                            Int(data.Length);
                            Raw(data);
                        }
                        Int(0);
                    } else {
                        if (data == null) {
                            UShort(0xFFFF);
                            break;
                        }
                        UShort(data.Length);
                        Raw(data);
                    }
                    break;
                }
            }
        }

        void Raw(byte[] b, int count) => _ms.Write(b, 0, count);

        static decimal Pow10(int n) {
            decimal r = 1m;
            for (int i = 0; i < n; i++) r *= 10m;
            return r;
        }
    }
}
