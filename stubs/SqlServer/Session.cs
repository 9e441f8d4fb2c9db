// One TDS client connection, backed by its own MySqlConnection.
using System.Data;
using System.Data.Common;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using MySqlConnector;

sealed class Session(TcpClient tcp)
{
    static int spidSeq = 50;
    readonly NetworkStream ns = tcp.GetStream();
    TdsOut o = null!;
    MySqlConnection? my;
    string loginDb = "", curDb = "";
    bool dt2 = true, inTx;
    long txId;
    static long txSeq;
    (byte tok, ushort st, ushort cmd, long cnt)? pend;
    // A reader thread queues client messages so that an ATTENTION can cancel the running MariaDB command.
    readonly System.Collections.Concurrent.BlockingCollection<(byte, byte, byte[])?> inbox = new();
    volatile MySqlCommand? running;
    volatile bool attn;

    void ReaderLoop()
    {
        try
        {
            while (true)
            {
                var m = ReadMsg(); inbox.Add(m);
                if (m == null) { try { running?.Cancel(); } catch { } return; }
                if (m.Value.Item1 == 6) { attn = true; try { running?.Cancel(); } catch { } }
            }
        }
        catch { inbox.Add(null); }
    }

    public void Run()
    {
        o = new TdsOut(ns) { Spid = (ushort)Interlocked.Increment(ref spidSeq) };
        new Thread(ReaderLoop) { IsBackground = true }.Start();
        try
        {
            while (true)
            {
                var msg = inbox.Take();
                if (msg == null) break;
                var (type, status, data) = msg.Value;
                if (type is 1 or 3 or 14 && (status & 0x18) != 0) Reset((status & 0x10) == 0);
                switch (type)
                {
                    case 0x12: PreLogin(); break;
                    case 0x10: if (!Login(data)) return; break;
                    case 0x01:
                        {
                            var r = new Rd(data); r.SkipAllHeaders();
                            string sql = Encoding.Unicode.GetString(data, r.P, data.Length - r.P);
                            Exec(Rewrite(sql), null, false, null, true); break;
                        }
                    case 0x03: Rpc(data); break;
                    case 0x06: attn = false; Done(0xFD, 0x20, 0, 0); o.Flush(true); break;
                    case 0x0E: Tm(data); break;
                    default: Error(50000, $"Unsupported TDS packet type 0x{type:X2}", 16); Done(0xFD, 2, 0, 0); o.Flush(true); break;
                }
            }
        }
        catch (Exception e) when (e is IOException or EndOfStreamException or SocketException or ObjectDisposedException) { }
        catch (Exception e) { Console.Error.WriteLine("session error: " + e); }
        finally { try { my?.Dispose(); } catch { } tcp.Dispose(); }
    }

    (byte, byte, byte[])? ReadMsg()
    {
        var ms = new MemoryStream(); var h = new byte[8]; byte type = 0, status = 0; bool first = true;
        while (true)
        {
            if (!ReadFull(h, 8)) { if (first) return null; throw new EndOfStreamException(); }
            int len = (h[2] << 8) | h[3];
            if (first) { type = h[0]; status = h[1]; first = false; }
            var p = new byte[Math.Max(0, len - 8)];
            if (!ReadFull(p, p.Length)) throw new EndOfStreamException();
            ms.Write(p);
            if ((h[1] & 1) != 0) return (type, status, ms.ToArray());
        }
    }

    bool ReadFull(byte[] b, int n)
    {
        int got = 0;
        while (got < n) { int k = ns.Read(b, got, n - got); if (k <= 0) return false; got += k; }
        return true;
    }

    /// <summary>
    /// Encryption is answered as not supported, so the connection never switches to TLS, whereas
    /// SQL Server can offer or require encryption at this step.
    /// </summary>
    void PreLogin()
    {
        // options: VERSION, ENCRYPTION, INSTOPT, THREADID, MARS, terminator
        byte[][] vals = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 /* ENCRYPT_NOT_SUP */ }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
        int off = vals.Length * 5 + 1;
        for (int i = 0; i < vals.Length; i++) { o.U8((byte)i); o.U8((byte)(off >> 8)); o.U8((byte)off); o.U8(0); o.U8((byte)vals[i].Length); off += vals[i].Length; }
        o.U8(0xFF);
        foreach (var v in vals) o.Bytes(v);
        o.Flush(true);
    }

    /// <summary>
    /// The login's user name and password are never checked, and every login opens MariaDB with the
    /// single connection string built in Main, unlike SQL Server, which authenticates each login.
    /// </summary>
    bool Login(byte[] d)
    {
        var r = new Rd(d);
        uint ver = BitConverter.ToUInt32(d, 4); int psize = BitConverter.ToInt32(d, 8);
        string Field(int at) { int ib = BitConverter.ToUInt16(d, at), cch = BitConverter.ToUInt16(d, at + 2); return Encoding.Unicode.GetString(d, ib, cch * 2); }
        string user = Field(40), app = Field(48), db = Field(68);
        if (ver > 0x74000004) ver = 0x74000004;
        dt2 = (ver >> 24) >= 0x73;
        Console.WriteLine($"login spid={o.Spid} tds=0x{ver:X8} packet={psize} user={user} app={app} db={db}");
        try
        {
            my = new MySqlConnection(Program.Cs); my.Open();
            if (db.Length > 0) my.ChangeDatabase(db);
        }
        catch (Exception e)
        {
            Error(e is MySqlException me ? me.Number : 4060, "Cannot open database \"" + db + "\" requested by the login. " + e.Message, 14);
            Done(0xFD, 2, 0, 0); o.Flush(true); return false;
        }
        loginDb = curDb = db;
        if (db.Length > 0) EnvChange(1, S(db), S("master"));
        EnvChange(7, B(Col.Collation), B(Array.Empty<byte>()));
        psize = psize is >= 512 and <= 32767 ? psize : 4096;
        EnvChange(4, S(psize.ToString()), S("4096"));
        // LOGINACK
        var ms = new MemoryStream(); var w = new BinaryWriter(ms);
        w.Write((byte)1); w.Write((byte)(ver >> 24)); w.Write((byte)(ver >> 16)); w.Write((byte)(ver >> 8)); w.Write((byte)ver);
        w.Write(S("Microsoft SQL Server")); w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
        o.U8(0xAD); o.U16((int)ms.Length); o.Bytes(ms.ToArray());
        Done(0xFD, 0, 0, 0); o.Flush(true);
        o.PacketSize = psize;
        return true;
    }

    static byte[] S(string s) { var b = Encoding.Unicode.GetBytes(s); return [(byte)s.Length, .. b]; }
    static byte[] B(byte[] b) => [(byte)b.Length, .. b];
    void EnvChange(byte type, byte[] nv, byte[] ov) { o.U8(0xE3); o.U16(1 + nv.Length + ov.Length); o.U8(type); o.Bytes(nv); o.Bytes(ov); }

    void Done(byte tok, ushort st, ushort cmd, long cnt) { o.U8(tok); o.U16(st); o.U16(cmd); o.I64(cnt); }
    void Pend(byte tok, ushort st, ushort cmd, long cnt) { FlushPend(true); pend = (tok, st, cmd, cnt); }
    void FlushPend(bool more) { if (pend is { } p) { Done(p.tok, (ushort)(p.st | (more ? 1 : 0)), p.cmd, p.cnt); pend = null; } }

    /// <summary>
    /// Error numbers are MariaDB's own or 50000, and the server name is always MARIADB-TDS, so
    /// neither matches what SQL Server would report for the same failure.
    /// </summary>
    void Error(int number, string msg, byte cls, string proc = "")
    {
        FlushPend(true);
        if (msg.Length > 4000) msg = msg[..4000];
        var ms = new MemoryStream(); var w = new BinaryWriter(ms);
        w.Write(number); w.Write((byte)1); w.Write(cls); w.Write((ushort)msg.Length); w.Write(Encoding.Unicode.GetBytes(msg));
        w.Write(S("MARIADB-TDS")); w.Write(S(proc)); w.Write(1);
        o.U8(0xAA); o.U16((int)ms.Length); o.Bytes(ms.ToArray());
        if (Program.Debug) Console.WriteLine($"error {number}: {msg}");
    }

    /// <summary>
    /// A reset only rolls back an open transaction and returns to the login database, whereas SQL
    /// Server's connection reset also drops temporary tables and restores SET options and other
    /// session state.
    /// </summary>
    void Reset(bool rollback)
    {
        try
        {
            if (inTx && rollback) { Run("ROLLBACK"); inTx = false; }
            if (loginDb.Length > 0) { my!.ChangeDatabase(loginDb); curDb = loginDb; }
        }
        catch (Exception e) { Console.Error.WriteLine("reset: " + e.Message); }
    }

    void Run(string sql) { using var c = new MySqlCommand(sql, my); c.ExecuteNonQuery(); }

    /// <summary>Runs SQL on MariaDB and streams every result set back. final: this is the last request in the message.</summary>
    void Exec(string sql, List<MySqlParameter>? ps, bool rpc, Action? afterRpc, bool final, string procName = "", List<(RpcParam p, int ord, string var)>? outs = null)
    {
        if (Program.Debug) Console.WriteLine($"[{o.Spid}] {sql}");
        byte inner = rpc ? (byte)0xFF : (byte)0xFD;
        bool err = false, sets = false; long reported = 0, total = 0;
        try
        {
            using var cmd = new MySqlCommand(sql, my);
            cmd.CommandTimeout = 0;
            if (ps != null) cmd.Parameters.AddRange(ps.ToArray());
            running = cmd;
            if (attn) throw new OperationCanceledException();
            using (var rd = cmd.ExecuteReader())
            {
                do
                {
                    if (rd.FieldCount == 0) continue;
                    sets = true;
                    total = Math.Max(rd.RecordsAffected, 0);
                    if (total > reported) { Pend(inner, 0x10, 0xC3, total - reported); reported = total; }
                    var schema = rd.GetColumnSchema();
                    var cols = new Col[rd.FieldCount];
                    for (int i = 0; i < cols.Length; i++) { cols[i] = Col.For(rd.GetFieldType(i), schema[i], dt2); cols[i].Name = rd.GetName(i); }
                    FlushPend(true);
                    o.U8(0x81); o.U16(cols.Length);
                    foreach (var c in cols) { o.U32(0); o.U16(0x0009); c.WriteTypeInfo(o); o.BVarchar(c.Name); }
                    long n = 0;
                    while (!attn && rd.Read())
                    {
                        o.U8(0xD1);
                        for (int i = 0; i < cols.Length; i++) cols[i].WriteValue(o, rd.IsDBNull(i) ? null : rd.GetValue(i));
                        n++;
                    }
                    Pend(inner, 0x10, 0xC1, n);
                } while (rd.NextResult());
                total = Math.Max(rd.RecordsAffected, 0);
                if (!sets && rd.RecordsAffected >= 0 && total == reported) { Pend(inner, 0x10, 0xC3, 0); }
            }
        }
        catch (Exception e) when (e is not IOException && attn) { }
        catch (MySqlException e) { Error(e.Number, e.Message, 16, procName); err = true; }
        catch (Exception e) when (e is not IOException) { Error(50000, e.Message, 16, procName); err = true; }
        finally { running = null; }
        long delta = Math.Max(total - reported, 0);
        ushort st = (ushort)((err ? 2 : 0) | (delta > 0 ? 0x10 : 0) | (final ? 0 : 1));
        if (!rpc)
        {
            if (pend != null && delta == 0 && !err) { FlushPend(!final); }
            else { FlushPend(true); Done(0xFD, st, (ushort)(delta > 0 ? 0xC3 : 0), delta); }
        }
        else
        {
            FlushPend(true);
            if (!err && outs is { Count: > 0 }) WriteOutputs(outs);
            if (!err) afterRpc?.Invoke();
            Done(0xFE, st, 0xE0, delta);
        }
        if (final) o.Flush(true);
    }

    void WriteOutputs(List<(RpcParam p, int ord, string var)> outs)
    {
        try
        {
            using var cmd = new MySqlCommand("SELECT " + string.Join(",", outs.Select(x => x.var)), my);
            using var rd = cmd.ExecuteReader();
            rd.Read();
            for (int i = 0; i < outs.Count; i++)
            {
                object? v = rd.IsDBNull(i) ? null : rd.GetValue(i);
                if (v is byte[] b && outs[i].p.IsString) v = Encoding.UTF8.GetString(b);
                var c = Col.For(v?.GetType() ?? typeof(string), null, dt2, v);
                if (c.K == CK.Bin) c.K = CK.BMax;
                o.U8(0xAC); o.U16(outs[i].ord); o.BVarchar(outs[i].p.Name); o.U8(1); o.U32(0); o.U16(0x0009);
                c.WriteTypeInfo(o); c.WriteValue(o, v);
            }
        }
        catch (MySqlException e) { Error(e.Number, e.Message, 16); }
    }

    void Rpc(byte[] data)
    {
        var r = new Rd(data); r.SkipAllHeaders();
        while (r.More)
        {
            string name; int nl = r.U16();
            if (nl == 0xFFFF) { int id = r.U16(); name = id == 10 ? "sp_executesql" : "#" + id; } else name = r.UStr(nl);
            r.U16(); // option flags
            var ps = new List<RpcParam>();
            string? bad = null;
            while (r.More && r.D[r.P] is not (0xFF or 0xFE or 0x80))
            {
                string pn = r.BVarchar(); byte st = r.U8();
                try { var (v, isStr) = ReadValue(r); ps.Add(new RpcParam(pn, st, v, isStr)); }
                catch (Exception e) { bad = e.Message; r.P = r.D.Length; break; }
            }
            bool final = !r.More;
            if (!final) r.U8();
            if (bad != null) { Error(50000, "Cannot read RPC parameter: " + bad, 16, name); Done(0xFE, 2, 0, 0); o.Flush(true); return; }
            // Only procedure id 10 (sp_executesql) is run, and other well-known ids such as
            // sp_prepare or sp_execute get error 2812, whereas SQL Server executes them.
            if (name.StartsWith('#')) { Error(2812, $"RPC procedure id {name[1..]} is not supported", 16); Done(0xFE, (ushort)(2 | (final ? 0 : 1)), 0, 0); if (final) o.Flush(true); continue; }
            string bare = name.Split('.')[^1].Trim('[', ']');
            if (bare.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                string stmt = ps.Count > 0 ? Convert.ToString(ps[0].Value) ?? "" : "";
                var mps = new List<MySqlParameter>();
                for (int i = 2; i < ps.Count; i++)
                    mps.Add(new MySqlParameter(ps[i].Name.Length == 0 ? "@p" + i : ps[i].Name.StartsWith('@') ? ps[i].Name : "@" + ps[i].Name, ps[i].Value));
                Exec(Rewrite(stmt), mps, true, null, final);
            }
            else CallProc(name, ps, final);
        }
    }

    string Rewrite(string sql) => TSql.Rewrite(sql, (db, proc) => { try { return Formals(db ?? curDb, proc); } catch (MySqlException) { return []; } });

    List<(string name, string mode)> Formals(string db, string proc)
    {
        var formal = new List<(string name, string mode)>();
        using var q = new MySqlCommand("SELECT PARAMETER_NAME, PARAMETER_MODE FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA=@__db AND SPECIFIC_NAME=@__n AND ROUTINE_TYPE='PROCEDURE' AND ORDINAL_POSITION>0 ORDER BY ORDINAL_POSITION", my);
        q.Parameters.AddWithValue("@__db", db); q.Parameters.AddWithValue("@__n", proc);
        using var rd = q.ExecuteReader();
        while (rd.Read()) formal.Add((rd.GetString(0), rd.IsDBNull(1) ? "IN" : rd.GetString(1)));
        return formal;
    }

    void CallProc(string name, List<RpcParam> ps, bool final)
    {
        var parts = name.Split('.').Select(p => p.Trim().Trim('[', ']', '"', '`')).ToArray();
        string proc = parts[^1], db = curDb;
        if (parts.Length >= 3 && parts[^3].Length > 0) db = parts[^3];
        else if (parts.Length == 2 && parts[0].Length > 0 && !parts[0].Equals("dbo", StringComparison.OrdinalIgnoreCase)) db = parts[0];
        List<(string name, string mode)> formal;
        try { formal = Formals(db, proc); }
        catch (MySqlException e) { Error(e.Number, e.Message, 16, proc); Done(0xFE, (ushort)(2 | (final ? 0 : 1)), 0, 0); if (final) o.Flush(true); return; }
        var args = new List<string>(); var mps = new List<MySqlParameter>(); var outs = new List<(RpcParam, int, string)>(); var pre = new List<MySqlParameter>();
        for (int i = 0; i < formal.Count; i++)
        {
            int idx = ps.FindIndex(p => p.Name.TrimStart('@').Equals(formal[i].name, StringComparison.OrdinalIgnoreCase));
            object val = idx >= 0 ? ps[idx].Value : DBNull.Value;
            if (formal[i].mode.Equals("IN", StringComparison.OrdinalIgnoreCase))
            {
                args.Add("@__a" + i); mps.Add(new MySqlParameter("@__a" + i, val));
            }
            else
            {
                string v = "@__o" + i; args.Add(v); pre.Add(new MySqlParameter("@__a" + i, val));
                if (idx >= 0 && (ps[idx].Status & 1) != 0) outs.Add((ps[idx], idx, v));
            }
        }
        string setSql = string.Join(";", pre.Select(p => "SET @__o" + p.ParameterName[4..] + " = " + p.ParameterName));
        string call = $"CALL `{db.Replace("`", "``")}`.`{proc.Replace("`", "``")}`({string.Join(",", args)})";
        if (pre.Count > 0) { mps.AddRange(pre); call = setSql + ";" + call; }
        Exec(call, mps, true, () => { o.U8(0x79); o.I32(0); }, final, proc, outs);
    }

    void Tm(byte[] data)
    {
        var r = new Rd(data); r.SkipAllHeaders();
        int req = r.U16();
        try
        {
            void Begin(int iso)
            {
                // Snapshot isolation (5) runs as REPEATABLE READ here, while SQL Server gives it
                // its own row-versioning behaviour.
                string? lvl = iso switch { 1 => "READ UNCOMMITTED", 2 => "READ COMMITTED", 3 => "REPEATABLE READ", 4 => "SERIALIZABLE", 5 => "REPEATABLE READ", _ => null };
                if (lvl != null) Run("SET TRANSACTION ISOLATION LEVEL " + lvl);
                Run("START TRANSACTION"); inTx = true; txId = Interlocked.Increment(ref txSeq);
                EnvChange(8, B(BitConverter.GetBytes(txId)), B([]));
            }
            void End(bool commit, string save)
            {
                if (!commit && save.Length > 0) { Run("ROLLBACK TO SAVEPOINT `" + save + "`"); return; }
                Run(commit ? "COMMIT" : "ROLLBACK"); inTx = false;
                EnvChange((byte)(commit ? 9 : 10), B([]), B(BitConverter.GetBytes(txId)));
            }
            switch (req)
            {
                case 5: { int iso = r.U8(); r.BVarchar(); Begin(iso); break; }
                case 7 or 8:
                    {
                        string nm = r.BVarchar(); int fl = r.U8();
                        End(req == 7, req == 8 ? nm : "");
                        if ((fl & 1) != 0) { int iso = r.U8(); r.BVarchar(); Begin(iso); }
                        break;
                    }
                case 9: Run("SAVEPOINT `" + r.BVarchar() + "`"); break;
                // Only begin, commit, rollback and save requests are handled, and the other
                // transaction manager requests that SQL Server accepts end in an error here.
                default: throw new NotSupportedException($"transaction manager request {req} is not supported");
            }
            Done(0xFD, 0, 0, 0);
        }
        catch (Exception e) when (e is not IOException)
        {
            Error(e is MySqlException me ? me.Number : 50000, e.Message, 16); Done(0xFD, 2, 0, 0);
        }
        o.Flush(true);
    }

    // ---- RPC parameter decoding ----
    static Encoding CodePage(byte[] coll)
    {
        int lcid = coll[0] | (coll[1] << 8) | ((coll[2] & 0x0F) << 16); int sort = coll[4];
        int cp = sort != 0 ? 1252 : lcid switch { 0x0804 or 0x1004 => 936, 0x0404 or 0x0C04 or 0x1404 => 950, 0x0411 => 932, 0x0412 => 949, 0x0419 => 1251, _ => 1252 };
        if ((coll[3] & 0x04) != 0) cp = 65001; // UTF-8 collation flag
        try { return Encoding.GetEncoding(cp); } catch { return Encoding.Latin1; }
    }

    static byte[]? ReadPlp(Rd r)
    {
        ulong total = r.U64();
        if (total == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        while (true) { uint n = r.U32(); if (n == 0) break; ms.Write(r.D, r.P, (int)n); r.P += (int)n; }
        return ms.ToArray();
    }

    static (object, bool) ReadValue(Rd r)
    {
        byte t = r.U8();
        switch (t)
        {
            case 0x1F: return (DBNull.Value, false);
            case 0x30: return (r.U8(), false);
            case 0x32: return (r.U8() != 0, false);
            case 0x34: return ((short)r.U16(), false);
            case 0x38: return (r.I32(), false);
            case 0x7F: return ((long)r.U64(), false);
            case 0x3B: return (BitConverter.ToSingle(r.Bytes(4)), false);
            case 0x3E: return (BitConverter.ToDouble(r.Bytes(8)), false);
            case 0x3C: return (Money8(r), false);
            case 0x7A: return (r.I32() / 10000m, false);
            case 0x3D: return (DateTime8(r), false);
            case 0x3A: return (new DateTime(1900, 1, 1).AddDays(r.U16()).AddMinutes(r.U16()), false);
            case 0x26 or 0x68 or 0x6D or 0x6E or 0x6F or 0x24:
                {
                    r.U8(); int len = r.U8();
                    if (len == 0) return (DBNull.Value, false);
                    object v = (t, len) switch
                    {
                        (0x26, 1) => r.U8(), (0x26, 2) => (short)r.U16(), (0x26, 4) => r.I32(), (0x26, _) => (long)r.U64(),
                        (0x68, _) => r.U8() != 0,
                        (0x6D, 4) => BitConverter.ToSingle(r.Bytes(4)), (0x6D, _) => BitConverter.ToDouble(r.Bytes(8)),
                        (0x6E, 4) => r.I32() / 10000m, (0x6E, _) => Money8(r),
                        (0x6F, 4) => new DateTime(1900, 1, 1).AddDays(r.U16()).AddMinutes(r.U16()), (0x6F, _) => DateTime8(r),
                        _ => new Guid(r.Bytes(16)),
                    };
                    return (v, false);
                }
            case 0x6A or 0x6C or 0x37 or 0x3F:
                {
                    r.U8(); int prec = r.U8(), scale = r.U8(); int len = r.U8();
                    if (len == 0) return (DBNull.Value, false);
                    bool pos = r.U8() == 1; var m = new BigInteger(r.Bytes(len - 1), isUnsigned: true);
                    if (scale <= 28 && m < (BigInteger.One << 96)) { var w = new byte[12]; m.TryWriteBytes(w, out _, isUnsigned: true); return (new decimal(BitConverter.ToInt32(w, 0), BitConverter.ToInt32(w, 4), BitConverter.ToInt32(w, 8), !pos, (byte)scale), false); }
                    var s = m.ToString().PadLeft(scale + 1, '0');
                    return ((pos ? "" : "-") + (scale > 0 ? s[..^scale] + "." + s[^scale..] : s), false);
                }
            case 0x28: { int len = r.U8(); return len == 0 ? (DBNull.Value, false) : (DateTime.MinValue.AddDays(U24(r)), false); }
            case 0x29 or 0x2A or 0x2B:
                {
                    int scale = r.U8(); int len = r.U8();
                    if (len == 0) return (DBNull.Value, false);
                    int tl = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                    var tb = new byte[8]; Array.Copy(r.D, r.P, tb, 0, tl); r.P += tl;
                    long ticks = BitConverter.ToInt64(tb) * (long)Math.Pow(10, 7 - scale);
                    if (t == 0x29) return (new TimeSpan(ticks).ToString(), false);
                    var dt = DateTime.MinValue.AddDays(U24(r)).AddTicks(ticks);
                    // The offset is added to give local time and is then dropped, so the value
                    // that reaches MariaDB keeps no offset, unlike SQL Server's datetimeoffset.
                    if (t == 0x2B) { short off = (short)r.U16(); dt = dt.AddMinutes(off); }
                    return (dt, false);
                }
            case 0xA5 or 0xAD or 0xA7 or 0xAF or 0xE7 or 0xEF:
                {
                    int max = r.U16(); bool chr = t is 0xA7 or 0xAF or 0xE7 or 0xEF; byte[]? coll = chr ? r.Bytes(5) : null;
                    byte[]? b;
                    if (max == 0xFFFF) b = ReadPlp(r);
                    else { int len = r.U16(); b = len == 0xFFFF ? null : r.Bytes(len); }
                    return (Decode(t, b, coll), chr);
                }
            case 0x22 or 0x23 or 0x63:
                {
                    r.U32(); byte[]? coll = t != 0x22 ? r.Bytes(5) : null;
                    uint len = r.U32(); byte[]? b = len == 0xFFFFFFFF ? null : r.Bytes((int)len);
                    return (Decode(t, b, coll), t != 0x22);
                }
            case 0xF1:
                {
                    if (r.U8() != 0) { r.BVarchar(); r.BVarchar(); r.UStr(r.U16()); }
                    var b = ReadPlp(r); return (b == null ? DBNull.Value : Encoding.Unicode.GetString(b), true);
                }
            // Other parameter types, among them sql_variant, user-defined types and table-valued
            // parameters, abort the whole RPC message with an error, whereas SQL Server accepts
            // them.
            default: throw new NotSupportedException($"TDS type 0x{t:X2}");
        }
    }

    static int U24(Rd r) { int v = r.D[r.P] | (r.D[r.P + 1] << 8) | (r.D[r.P + 2] << 16); r.P += 3; return v; }
    static decimal Money8(Rd r) { long hi = r.I32(); uint lo = r.U32(); return ((hi << 32) | lo) / 10000m; }
    static DateTime DateTime8(Rd r) { int days = r.I32(); uint t = r.U32(); return new DateTime(1900, 1, 1).AddDays(days).AddTicks((long)Math.Round(t * 10000000.0 / 300)); }

    static object Decode(byte t, byte[]? b, byte[]? coll)
    {
        if (b == null) return DBNull.Value;
        if (t is 0xE7 or 0xEF or 0x63) return Encoding.Unicode.GetString(b);
        if (t is 0xA7 or 0xAF or 0x23) return CodePage(coll!).GetString(b);
        return b;
    }
}
