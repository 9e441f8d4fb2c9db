// SqlServer stand-in: a stand-in for Microsoft SQL Server used by the web app's System.Data.SqlClient.
// It speaks TDS 7.x (PRELOGIN, LOGIN7, SQL batch, RPC incl. sp_executesql and stored procedures,
// transaction manager requests, attention) and hands the SQL to MariaDB through MySqlConnector.
// There are no canned results: every answer comes from MariaDB.
// Usage: MARIADB_CS="Server=...;User ID=...;" dotnet SqlServer.dll [port]   (default port 1433)
using System.Data.Common;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using MySqlConnector;

static class Program
{
    public static string Cs = "";
    public static bool Debug = Environment.GetEnvironmentVariable("TDS_DEBUG") == "1";

    static void Main(string[] args)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
        var cs = Environment.GetEnvironmentVariable("MARIADB_CS");
        if (string.IsNullOrEmpty(cs)) { Console.Error.WriteLine("MARIADB_CS is not set"); Environment.Exit(2); }
        var b = new MySqlConnectionStringBuilder(cs);
        void Def(string key, Action set) { if (!b.ContainsKey(key)) set(); }
        Def("AllowUserVariables", () => b.AllowUserVariables = true);
        Def("ConvertZeroDateTime", () => b.ConvertZeroDateTime = true);
        Def("CharacterSet", () => b.CharacterSet = "utf8mb4");
        Def("IgnoreCommandTransaction", () => b.IgnoreCommandTransaction = true);
        Def("TreatTinyAsBoolean", () => b.TreatTinyAsBoolean = true);
        Def("AllowPublicKeyRetrieval", () => b.AllowPublicKeyRetrieval = true);
        Cs = b.ConnectionString;
        var l = new TcpListener(IPAddress.Loopback, port);
        l.Start(512);
        Console.WriteLine($"SqlServer stand-in (TDS -> MariaDB) listening on 127.0.0.1:{port}");
        while (true)
        {
            var c = l.AcceptTcpClient();
            c.NoDelay = true;
            new Thread(() => new Session(c).Run()) { IsBackground = true }.Start();
        }
    }
}

/// <summary>Little-endian reader over one TDS message payload.</summary>
sealed class Rd(byte[] d)
{
    public readonly byte[] D = d; public int P;
    public bool More => P < D.Length;
    public byte U8() => D[P++];
    public ushort U16() { var v = BitConverter.ToUInt16(D, P); P += 2; return v; }
    public int I32() { var v = BitConverter.ToInt32(D, P); P += 4; return v; }
    public uint U32() { var v = BitConverter.ToUInt32(D, P); P += 4; return v; }
    public ulong U64() { var v = BitConverter.ToUInt64(D, P); P += 8; return v; }
    public byte[] Bytes(int n) { var v = D.AsSpan(P, n).ToArray(); P += n; return v; }
    public string UStr(int chars) { var s = Encoding.Unicode.GetString(D, P, chars * 2); P += chars * 2; return s; }
    public string BVarchar() => UStr(U8());
    public void SkipAllHeaders() { if (D.Length >= 4) { uint len = BitConverter.ToUInt32(D, 0); if (len >= 4 && len <= D.Length) P = (int)len; } }
}

/// <summary>Writes a TDS response, split into packets of the negotiated size.</summary>
sealed class TdsOut(Stream s)
{
    public int PacketSize = 4096; public ushort Spid;
    byte[] buf = new byte[32768]; int pos = 8; byte id = 1;
    public void U8(byte b) { if (pos >= PacketSize) Flush(false); buf[pos++] = b; }
    public void Bytes(ReadOnlySpan<byte> b)
    {
        while (b.Length > 0)
        {
            if (pos >= PacketSize) Flush(false);
            int n = Math.Min(b.Length, PacketSize - pos);
            b[..n].CopyTo(buf.AsSpan(pos)); pos += n; b = b[n..];
        }
    }
    public void U16(int v) => Bytes(BitConverter.GetBytes((ushort)v));
    public void I32(int v) => Bytes(BitConverter.GetBytes(v));
    public void U32(uint v) => Bytes(BitConverter.GetBytes(v));
    public void I64(long v) => Bytes(BitConverter.GetBytes(v));
    public void BVarchar(string v) { if (v.Length > 255) v = v[..255]; U8((byte)v.Length); Bytes(Encoding.Unicode.GetBytes(v)); }
    public void Flush(bool eom)
    {
        buf[0] = 4; buf[1] = (byte)(eom ? 1 : 0); buf[2] = (byte)(pos >> 8); buf[3] = (byte)pos;
        buf[4] = (byte)(Spid >> 8); buf[5] = (byte)Spid; buf[6] = id++; buf[7] = 0;
        s.Write(buf, 0, pos); pos = 8;
        if (eom) { s.Flush(); id = 1; }
    }
}

enum CK { Bit, Int, Dec, Flt, DT2, DT, Guid, NStr, NMax, Bin, BMax }

/// <summary>One output column (or return value): TDS type and how to encode values.</summary>
sealed class Col
{
    public CK K; public int Len; public byte Prec, Scale; public string Name = "";
    /// <summary>
    /// Every string column is described with this one fixed collation, whereas SQL Server sends
    /// each column's own collation.
    /// </summary>
    public static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 }; // Chinese_PRC_CI_AS (code page 936)

    public static Col For(Type t, DbColumn? c, bool dt2, object? sample = null)
    {
        int size = c?.ColumnSize ?? -1;
        if (t == typeof(bool) || (t == typeof(ulong) && c is MySqlDbColumn { ProviderType: MySqlDbType.Bit, ColumnSize: 1 })) return new() { K = CK.Bit, Len = 1 };
        if (t == typeof(byte)) return new() { K = CK.Int, Len = 1 };
        if (t == typeof(sbyte) || t == typeof(short)) return new() { K = CK.Int, Len = 2 };
        if (t == typeof(ushort) || t == typeof(int)) return new() { K = CK.Int, Len = 4 };
        if (t == typeof(uint) || t == typeof(long)) return new() { K = CK.Int, Len = 8 };
        if (t == typeof(ulong)) return new() { K = CK.Dec, Len = 17, Prec = 20, Scale = 0 };
        if (t == typeof(decimal))
        {
            int sc = c?.NumericScale ?? (sample is decimal d ? d.Scale : 10);
            int pr = c?.NumericPrecision ?? 38;
            pr = Math.Clamp(pr, 1, 38); sc = Math.Clamp(sc, 0, pr);
            return new() { K = CK.Dec, Len = 17, Prec = (byte)pr, Scale = (byte)sc };
        }
        if (t == typeof(float)) return new() { K = CK.Flt, Len = 4 };
        if (t == typeof(double)) return new() { K = CK.Flt, Len = 8 };
        if (t == typeof(DateTime)) return new() { K = dt2 ? CK.DT2 : CK.DT, Len = 8 };
        if (t == typeof(Guid)) return new() { K = CK.Guid, Len = 16 };
        if (t == typeof(byte[])) return size > 0 && size <= 8000 ? new() { K = CK.Bin, Len = size } : new() { K = CK.BMax };
        if (t == typeof(string) && size > 0 && size <= 4000) return new() { K = CK.NStr, Len = size * 2 };
        return new() { K = CK.NMax };
    }

    public void WriteTypeInfo(TdsOut o)
    {
        switch (K)
        {
            case CK.Bit: o.U8(0x68); o.U8(1); break;
            case CK.Int: o.U8(0x26); o.U8((byte)Len); break;
            case CK.Dec: o.U8(0x6A); o.U8(17); o.U8(Prec); o.U8(Scale); break;
            case CK.Flt: o.U8(0x6D); o.U8((byte)Len); break;
            case CK.DT2: o.U8(0x2A); o.U8(7); break;
            case CK.DT: o.U8(0x6F); o.U8(8); break;
            case CK.Guid: o.U8(0x24); o.U8(16); break;
            case CK.NStr: o.U8(0xE7); o.U16(Len); o.Bytes(Collation); break;
            case CK.NMax: o.U8(0xE7); o.U16(0xFFFF); o.Bytes(Collation); break;
            case CK.Bin: o.U8(0xA5); o.U16(Len); break;
            case CK.BMax: o.U8(0xA5); o.U16(0xFFFF); break;
        }
    }

    public void WriteValue(TdsOut o, object? v)
    {
        if (v == null || v is DBNull)
        {
            if (K == CK.NStr || K == CK.Bin) o.U16(0xFFFF);
            else if (K == CK.NMax || K == CK.BMax) o.I64(-1);
            else o.U8(0);
            return;
        }
        switch (K)
        {
            case CK.Bit: o.U8(1); o.U8((byte)(Convert.ToBoolean(v) ? 1 : 0)); break;
            case CK.Int:
                long l = Convert.ToInt64(v); o.U8((byte)Len);
                o.Bytes(BitConverter.GetBytes(l).AsSpan(0, Len)); break;
            case CK.Dec:
                {
                    decimal d = Convert.ToDecimal(v);
                    var bits = decimal.GetBits(d); int sc = (bits[3] >> 16) & 0xFF;
                    var m = new BigInteger((uint)bits[0]) | (new BigInteger((uint)bits[1]) << 32) | (new BigInteger((uint)bits[2]) << 64);
                    if (sc < Scale) m *= BigInteger.Pow(10, Scale - sc);
                    else if (sc > Scale) { var p = BigInteger.Pow(10, sc - Scale); m = (m + p / 2) / p; }
                    var mb = new byte[16]; m.TryWriteBytes(mb, out _, isUnsigned: true);
                    o.U8(17); o.U8((byte)(d < 0 ? 0 : 1)); o.Bytes(mb); break;
                }
            case CK.Flt:
                o.U8((byte)Len);
                if (Len == 4) o.Bytes(BitConverter.GetBytes(Convert.ToSingle(v))); else o.Bytes(BitConverter.GetBytes(Convert.ToDouble(v)));
                break;
            case CK.DT2:
                {
                    var dt = (DateTime)v; long tod = dt.Ticks % TimeSpan.TicksPerDay; int days = (int)(dt.Ticks / TimeSpan.TicksPerDay);
                    o.U8(8); o.Bytes(BitConverter.GetBytes(tod).AsSpan(0, 5)); o.Bytes(BitConverter.GetBytes(days).AsSpan(0, 3)); break;
                }
            case CK.DT:
                {
                    var dt = (DateTime)v; var b0 = new DateTime(1900, 1, 1);
                    // Dates before 1753-01-01 are raised to that day here, whereas SQL Server's
                    // datetime cannot hold them and the conversion raises an out-of-range error.
                    if (dt < new DateTime(1753, 1, 1)) dt = new DateTime(1753, 1, 1);
                    int days = (int)(dt.Date - b0).TotalDays; long t = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                    if (t >= 25920000) { days++; t = 0; }
                    o.U8(8); o.I32(days); o.I32((int)t); break;
                }
            case CK.Guid: o.U8(16); o.Bytes(((Guid)v).ToByteArray()); break;
            case CK.NStr or CK.NMax:
                {
                    string s = v switch { string x => x, byte[] bb => Encoding.UTF8.GetString(bb), DateTime dt => dt.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF").TrimEnd('.'), IFormattable f => f.ToString(null, System.Globalization.CultureInfo.InvariantCulture), _ => v.ToString() ?? "" };
                    var b = Encoding.Unicode.GetBytes(s);
                    if (K == CK.NStr) { if (b.Length > 8000) b = b[..8000]; o.U16(b.Length); o.Bytes(b); } else Plp(o, b);
                    break;
                }
            case CK.Bin or CK.BMax:
                {
                    var b = v as byte[] ?? Encoding.UTF8.GetBytes(v.ToString() ?? "");
                    if (K == CK.Bin) { if (b.Length > 8000) b = b[..8000]; o.U16(b.Length); o.Bytes(b); } else Plp(o, b);
                    break;
                }
        }
    }

    static void Plp(TdsOut o, byte[] b)
    {
        o.I64(b.Length);
        for (int i = 0; i < b.Length; i += 32000) { int n = Math.Min(32000, b.Length - i); o.I32(n); o.Bytes(b.AsSpan(i, n)); }
        o.I32(0);
    }
}

sealed record RpcParam(string Name, byte Status, object Value, bool IsString);
