// Stand-in for SQL Server's network protocol: the TDS 7.4 packets and tokens that
// System.Data.SqlClient exchanges with a server (prelogin, login7, SQL batches, RPC with typed
// parameters, transaction requests, attention; column metadata, rows, DONE, ERROR).
using System.Buffers.Binary;
using System.Numerics;
using System.Text;
using NpgsqlTypes;

namespace SqlServerStandIn;

/// <summary>
/// Reads client TDS messages and writes the reply tokens for a server that runs requests on
/// PostgreSQL. TdsPipe joins incoming packets into one message until a header has status bit 1 set,
/// and cuts reply bytes into packets numbered from 1 for each reply. TdsReader walks the request
/// fields and maps each RPC parameter to an NpgsqlDbType. TdsWriter builds tokens that Take hands
/// to TdsPipe.Send.
/// </summary>
public static class Pkt
{
    public const byte Batch = 1, Rpc = 3, Reply = 4, Attention = 6, TransMgr = 14, Login7 = 16, PreLogin = 18;
}

/// <summary>Reads whole TDS messages and writes replies cut into packets.</summary>
public sealed class TdsPipe
{
    readonly Stream s;
    public int PacketSize = 4096;
    public TdsPipe(Stream s) { this.s = s; }

    public (byte type, byte status, byte[] data)? Read()
    {
        var ms = new MemoryStream();
        var h = new byte[8];
        byte type = 0, status = 0;
        bool first = true;
        while (true)
        {
            if (!Fill(h)) return null;
            if (first) { type = h[0]; status = h[1]; first = false; }
            var body = new byte[BinaryPrimitives.ReadUInt16BigEndian(h.AsSpan(2)) - 8];
            if (!Fill(body)) return null;
            ms.Write(body);
            if ((h[1] & 1) != 0) return (type, status, ms.ToArray());
        }
    }

    bool Fill(byte[] b)
    {
        for (int n = 0; n < b.Length;)
        {
            int r = s.Read(b, n, b.Length - n);
            if (r <= 0) return false;
            n += r;
        }
        return true;
    }

    readonly MemoryStream pending = new();
    int packetId = 1;

    /// <summary>Sends a part of a reply: whole packets now, the rest with the last part (end).</summary>
    public void Send(byte[] data, bool end)
    {
        pending.Write(data);
        int max = PacketSize - 8;
        var buf = pending.GetBuffer();
        int len = (int)pending.Length, off = 0;
        for (; len - off > max || (end && off < len) || (end && len == 0 && off == 0); off += max)
        {
            int n = Math.Min(max, len - off);
            bool last = end && off + n >= len;
            var h = new byte[8] { Pkt.Reply, (byte)(last ? 1 : 0), 0, 0, 0, 0, (byte)packetId++, 0 };
            BinaryPrimitives.WriteUInt16BigEndian(h.AsSpan(2), (ushort)(n + 8));
            s.Write(h);
            s.Write(buf, off, n);
            if (last) break;
        }
        var rest = buf.AsSpan(Math.Min(off, len), len - Math.Min(off, len)).ToArray();
        pending.SetLength(0);
        if (!end) pending.Write(rest);
        else packetId = 1;
        s.Flush();
    }
}

/// <summary>Reads the fields of a request message (little-endian, UCS-2 strings).</summary>
public sealed class TdsReader
{
    readonly byte[] b;
    public int Pos;
    public TdsReader(byte[] b, int pos = 0) { this.b = b; Pos = pos; }
    public bool End => Pos >= b.Length;
    public byte U8() => b[Pos++];
    public ushort U16() { var v = BinaryPrimitives.ReadUInt16LittleEndian(b.AsSpan(Pos)); Pos += 2; return v; }
    public uint U32() { var v = BinaryPrimitives.ReadUInt32LittleEndian(b.AsSpan(Pos)); Pos += 4; return v; }
    public ulong U64() { var v = BinaryPrimitives.ReadUInt64LittleEndian(b.AsSpan(Pos)); Pos += 8; return v; }
    public byte[] Bytes(int n) { var v = b.AsSpan(Pos, n).ToArray(); Pos += n; return v; }
    public string Chars(int n) { var v = Encoding.Unicode.GetString(b, Pos, n * 2); Pos += n * 2; return v; }
    public string BVarChar() => Chars(U8());

    /// <summary>Skips ALL_HEADERS (transaction descriptor, notifications) at the start of a request.</summary>
    public void SkipHeaders() { int start = Pos; Pos = start + (int)U32(); }

    /// <summary>Reads one RPC parameter value with its TYPE_INFO; returns the value and the
    /// PostgreSQL type to send it with (Unknown lets PostgreSQL infer it from the statement, as
    /// SQL Server converts a string to the column's type).</summary>
    public (object value, NpgsqlDbType type) Value()
    {
        byte t = U8();
        switch (t)
        {
            case 0x1F: return (DBNull.Value, NpgsqlDbType.Unknown);
            case 0x30: return ((short)U8(), NpgsqlDbType.Smallint);
            case 0x32: return (U8() != 0, NpgsqlDbType.Boolean);
            case 0x34: return ((short)U16(), NpgsqlDbType.Smallint);
            case 0x38: return ((int)U32(), NpgsqlDbType.Integer);
            case 0x7F: return ((long)U64(), NpgsqlDbType.Bigint);
            case 0x3B: return (BitConverter.Int32BitsToSingle((int)U32()), NpgsqlDbType.Real);
            case 0x3E: return (BitConverter.Int64BitsToDouble((long)U64()), NpgsqlDbType.Double);
            case 0x3D: return (DateTime8(), NpgsqlDbType.Timestamp);
            case 0x3A: return (DateTime4(), NpgsqlDbType.Timestamp);
            case 0x3C: return (Money(8), NpgsqlDbType.Numeric);
            case 0x7A: return (Money(4), NpgsqlDbType.Numeric);
        }
        if (t is 0x24 or 0x26 or 0x68 or 0x6D or 0x6E or 0x6F or 0x6A or 0x6C)
        {
            U8();
            int prec = 0, scale = 0;
            if (t is 0x6A or 0x6C) { prec = U8(); scale = U8(); }
            int len = U8();
            if (len == 0) return (DBNull.Value, t switch
            {
                0x24 => NpgsqlDbType.Uuid, 0x68 => NpgsqlDbType.Boolean, 0x6F => NpgsqlDbType.Timestamp,
                0x6D => NpgsqlDbType.Double, 0x6A or 0x6C or 0x6E => NpgsqlDbType.Numeric,
                _ => len switch { 1 or 2 => NpgsqlDbType.Smallint, 8 => NpgsqlDbType.Bigint, _ => NpgsqlDbType.Integer }
            });
            switch (t)
            {
                case 0x24: return (new Guid(Bytes(16)), NpgsqlDbType.Uuid);
                case 0x68: return (U8() != 0, NpgsqlDbType.Boolean);
                case 0x26: return len switch { 1 => ((short)U8(), NpgsqlDbType.Smallint), 2 => ((short)U16(), NpgsqlDbType.Smallint), 4 => ((int)U32(), NpgsqlDbType.Integer), _ => ((long)U64(), NpgsqlDbType.Bigint) };
                case 0x6D: return len == 4 ? (BitConverter.Int32BitsToSingle((int)U32()), NpgsqlDbType.Real) : (BitConverter.Int64BitsToDouble((long)U64()), NpgsqlDbType.Double);
                case 0x6E: return (Money(len), NpgsqlDbType.Numeric);
                case 0x6F: return (len == 8 ? DateTime8() : DateTime4(), NpgsqlDbType.Timestamp);
                default:
                    bool positive = U8() == 1;
                    var mag = new BigInteger(Bytes(len - 1), isUnsigned: true);
                    var d = (decimal)mag / (decimal)BigInteger.Pow(10, scale);
                    return (positive ? d : -d, NpgsqlDbType.Numeric);
            }
        }
        if (t is 0x28 or 0x29 or 0x2A or 0x2B)
        {
            int scale = t == 0x28 ? 0 : U8();
            int len = U8();
            var type = t switch { 0x28 => NpgsqlDbType.Date, 0x29 => NpgsqlDbType.Time, 0x2A => NpgsqlDbType.Timestamp, _ => NpgsqlDbType.TimestampTz };
            if (len == 0) return (DBNull.Value, type);
            long ticks = 0;
            int timeLen = t == 0x28 ? 0 : len - (t == 0x2B ? 5 : t == 0x2A ? 3 : 0);
            for (int i = 0; i < timeLen; i++) ticks |= (long)U8() << (8 * i);
            ticks *= (long)Math.Pow(10, 7 - scale);
            if (t == 0x29) return (new TimeSpan(ticks), type);
            int days = U8() | U8() << 8 | U8() << 16;
            var date = new DateTime(1, 1, 1).AddDays(days);
            if (t == 0x28) return (date, type);
            if (t == 0x2A) return (date.AddTicks(ticks), type);
            short offset = (short)U16();
            // The offset is applied and then dropped, giving a UTC DateTime, whereas SQL Server
            // keeps the offset in a datetimeoffset value.
            return (new DateTimeOffset(date.AddTicks(ticks), TimeSpan.Zero).ToOffset(TimeSpan.FromMinutes(offset)).UtcDateTime, type);
        }
        if (t is 0xA5 or 0xA7 or 0xAD or 0xAF or 0xE7 or 0xEF)
        {
            int max = U16();
            bool text = t is 0xA7 or 0xAF or 0xE7 or 0xEF;
            // The five collation bytes are skipped, and non-Unicode text is always decoded as code
            // page 1252, whereas SQL Server uses the code page of the collation that was sent.
            if (text) Bytes(5);
            byte[] data;
            if (max == 0xFFFF) data = Plp();
            else { int len = U16(); data = len == 0xFFFF ? null : Bytes(len); }
            return Typed(data, t is 0xE7 or 0xEF ? Encoding.Unicode : text ? Latin : null);
        }
        if (t is 0x22 or 0x23 or 0x63)
        {
            U32();
            if (t != 0x22) Bytes(5);
            int len = (int)U32();
            var data = len == -1 ? null : Bytes(len);
            return Typed(data, t == 0x63 ? Encoding.Unicode : t == 0x23 ? Latin : null);
        }
        if (t == 0xF1)
        {
            if (U8() != 0) { BVarChar(); BVarChar(); Chars(U16()); }
            var (xml, type) = Typed(Plp(), Encoding.Unicode);
            return (xml is string x ? x.TrimStart('\uFEFF') : xml, type);
        }
        // Types not handled above, such as sql_variant or table-valued parameters, end the request
        // with error 8016 here, although SQL Server accepts them.
        throw new SqlError(8016, $"The incoming TDS RPC protocol stream has an unsupported data type 0x{t:X2}.");
    }

    static readonly Encoding Latin = CodePagesEncodingProvider.Instance.GetEncoding(1252);

    static (object, NpgsqlDbType) Typed(byte[] data, Encoding enc) =>
        enc == null ? (data == null ? DBNull.Value : data, NpgsqlDbType.Bytea)
                    : (data == null ? DBNull.Value : enc.GetString(data), NpgsqlDbType.Unknown);

    byte[] Plp()
    {
        ulong total = U64();
        if (total == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        for (uint len; (len = U32()) != 0;) ms.Write(Bytes((int)len));
        return ms.ToArray();
    }

    DateTime DateTime8() { int days = (int)U32(); uint t = U32(); return new DateTime(1900, 1, 1).AddDays(days).AddTicks((long)Math.Round(t * (10_000_000 / 300.0))); }
    DateTime DateTime4() { int days = U16(); int min = U16(); return new DateTime(1900, 1, 1).AddDays(days).AddMinutes(min); }
    decimal Money(int len) => len == 4 ? (int)U32() / 10000m : ((long)U32() << 32 | U32()) / 10000m;
}

/// <summary>Builds the token stream of a reply.</summary>
public sealed class TdsWriter
{
    readonly MemoryStream m = new();
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
    public int Length => (int)m.Length;
    public byte[] Take() { var r = m.ToArray(); m.SetLength(0); return r; }

    public TdsWriter U8(int v) { m.WriteByte((byte)v); return this; }
    public TdsWriter U16(int v) { Span<byte> b = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(b, (ushort)v); m.Write(b); return this; }
    public TdsWriter U32(long v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteUInt32LittleEndian(b, (uint)v); m.Write(b); return this; }
    public TdsWriter U64(long v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteUInt64LittleEndian(b, (ulong)v); m.Write(b); return this; }
    public TdsWriter Raw(byte[] b) { m.Write(b); return this; }
    public TdsWriter BVarChar(string s) { U8(s.Length); return Raw(Encoding.Unicode.GetBytes(s)); }
    public TdsWriter UsVarChar(string s) { U16(s.Length); return Raw(Encoding.Unicode.GetBytes(s)); }

    /// <summary>A token whose body is preceded by its ushort length.</summary>
    public TdsWriter Sized(int token, Action<TdsWriter> body)
    {
        var w = new TdsWriter();
        body(w);
        var b = w.Take();
        return U8(token).U16(b.Length).Raw(b);
    }

    public TdsWriter EnvChange(int type, string now, string before) =>
        Sized(0xE3, w => w.U8(type).BVarChar(now).BVarChar(before));

    public TdsWriter EnvChange(int type, byte[] now, byte[] before) =>
        Sized(0xE3, w => w.U8(type).U8(now.Length).Raw(now).U8(before.Length).Raw(before));

    public TdsWriter Message(bool error, int number, string text, int cls, int state = 1) =>
        Sized(error ? 0xAA : 0xAB, w => w.U32(number).U8(state).U8(cls).UsVarChar(text.Length > 4000 ? text[..4000] : text)
            .BVarChar("SQLSTANDIN").BVarChar("").U32(1));

    public const int More = 1, Error = 2, InXact = 4, Count = 0x10, Attn = 0x20;
    public TdsWriter Done(int token, int status, int cmd, long rows) => U8(token).U16(status).U16(cmd).U64(rows);

    /// <summary>
    /// The reply always names fixed TDS and server versions whatever the login asked for, whereas
    /// SQL Server answers with the version it agrees on with the client.
    /// </summary>
    public TdsWriter LoginAck() => Sized(0xAD, w => w.U8(1).Raw(new byte[] { 0x74, 0, 0, 4 }).BVarChar("Microsoft SQL Server").Raw(new byte[] { 13, 0, 0x07, 0xD0 }));
}
