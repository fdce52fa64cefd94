// A stand-in for SQL Server, which can't be had on these machines. It listens on 127.0.0.1, speaks the part of
// TDS 7.4 that System.Data.SqlClient (Mono) uses, translates the T-SQL that StudentGrowth sends (Sql.cs) and
// hands it to SQLite (Microsoft.Data.Sqlite). Each database is a file <data folder>/<name>.db; one that does not
// exist yet is made from the schema script.
// Usage: SqlServer <port> <data folder> <schema.sql>
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

class Program
{
    public static string DataDir, Schema;
    static readonly object Creating = new object();

    static void Main(string[] args)
    {
        DataDir = Path.GetFullPath(args[1]);
        Schema = args[2];
        Directory.CreateDirectory(DataDir);
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine("SQL Server stand-in on 127.0.0.1:" + args[0] + ", data in " + DataDir);
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => new Session(client).Run()) { IsBackground = true }.Start();
        }
    }

    public static SqliteConnection Open(string path)
    {
        var c = new SqliteConnection("Data Source=" + path + ";Pooling=False");
        c.Open();
        return c;
    }

    /// <summary>Opens the database's file, making it from the schema script when it does not exist.</summary>
    public static SqliteConnection OpenDatabase(string name)
    {
        string path = Path.Combine(DataDir, name + ".db");
        lock (Creating)
        {
            if (!File.Exists(path))
            {
                using var c = Open(path + ".new");
                foreach (var st in Sql.Translate(File.ReadAllText(Schema)))
                    new SqliteCommand(st.Text, c).ExecuteNonQuery();
                c.Close();
                File.Move(path + ".new", path);
            }
        }
        return Open(path);
    }
}

class Session
{
    readonly NetworkStream net;
    int packetSize = 4096;
    string database = "master";
    SqliteConnection db;
    long tranId;
    byte[] collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    public Session(TcpClient client) { net = client.GetStream(); }

    public void Run()
    {
        try
        {
            while (true)
            {
                var (type, status, msg) = Read();
                if (type < 0) break;
                if ((status & 0x18) != 0 && tranId != 0)  // the pool's connection reset ends an open transaction
                {
                    tranId = 0;
                    Exec("ROLLBACK", null);
                }
                var r = new BinaryReader(new MemoryStream(msg), Encoding.Unicode);
                switch (type)
                {
                    case 0x12: Send(PreLogin()); break;
                    case 0x10: Send(Login(msg)); break;
                    case 0x01: SkipHeaders(r); Send(Batch(Encoding.Unicode.GetString(msg, (int)r.BaseStream.Position, msg.Length - (int)r.BaseStream.Position), null, false)); break;
                    case 0x03: SkipHeaders(r); Send(Rpc(r)); break;
                    case 0x0E: SkipHeaders(r); Send(Transaction(r)); break;
                    case 0x06: Send(Done(0xFD, 0x20, 0, 0)); break;
                    default: throw new InvalidDataException("packet type " + type);
                }
            }
        }
        catch (Exception e)
        {
            // a closed connection ends the session quietly; anything else is told, and ends only this session
            if (!(e is IOException || e is ObjectDisposedException)) Console.Error.WriteLine(e);
        }
        finally
        {
            db?.Dispose();
            net.Dispose();
        }
    }

    (int, int, byte[]) Read()
    {
        var body = new MemoryStream();
        var head = new byte[8];
        int type = -1, status = 0, first = -1;
        do
        {
            if (!Fill(head)) return (-1, 0, null);
            type = head[0];
            status = head[1];
            if (first < 0) first = status;
            var part = new byte[(head[2] << 8 | head[3]) - 8];
            if (!Fill(part)) return (-1, 0, null);
            body.Write(part);
        } while ((status & 1) == 0);
        return (type, first, body.ToArray());
    }

    bool Fill(byte[] b)
    {
        for (int n = 0, k; n < b.Length; n += k)
            if ((k = net.Read(b, n, b.Length - n)) == 0) return false;
        return true;
    }

    void Send(byte[] msg)
    {
        int size = packetSize - 8, id = 1;
        for (int off = 0; off < msg.Length || off == 0; off += size)
        {
            int n = Math.Min(size, msg.Length - off);
            bool last = off + n >= msg.Length;
            net.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, (byte)id++, 0 });
            net.Write(msg, off, n);
            if (last) break;
        }
    }

    static void SkipHeaders(BinaryReader r) => r.BaseStream.Position = r.ReadInt32();

    static byte[] PreLogin()
    {
        // VERSION, ENCRYPTION (2: not supported), INSTOPT, THREADID, MARS, then their data
        return new byte[] { 0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 4, 4, 0, 38, 0, 1, 0xFF,
            11, 0, 0x0B, 0xB8, 0, 0, 2, 0, 0, 0, 0, 0, 0 };
    }

    byte[] Login(byte[] m)
    {
        // An empty database name opens StudentGrowth here, and neither user name nor password is
        // read, so every login succeeds; SQL Server checks the credentials and falls back to the
        // login's default database.
        packetSize = BitConverter.ToInt32(m, 8);
        database = Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, 68), BitConverter.ToUInt16(m, 70) * 2);
        if (database == "") database = "StudentGrowth";
        // A database that doesn't exist is made from the schema script, where SQL Server would
        // fail the login.
        db = Program.OpenDatabase(database);
        var w = new Tokens();
        w.Token(0xAD, t => { t.Write((byte)1); t.Write(new byte[] { 0x74, 0, 0, 4 }); t.BVarChar("SQL Server stand-in"); t.Write(new byte[] { 11, 0, 0, 0 }); });
        w.Token(0xE3, t => { t.Write((byte)1); t.BVarChar(database); t.BVarChar("master"); });
        w.Token(0xE3, t => { t.Write((byte)7); t.Write((byte)5); t.Write(collation); t.Write((byte)0); });
        w.Token(0xE3, t => { t.Write((byte)4); t.BVarChar(packetSize.ToString()); t.BVarChar("4096"); });
        w.Write(Done(0xFD, 0, 0, 0));
        return w.ToArray();
    }

    byte[] Transaction(BinaryReader r)
    {
        int request = r.ReadUInt16();
        var w = new Tokens();
        try
        {
            if (request == 5)
            {
                Exec("BEGIN", null);
                tranId = DateTime.UtcNow.Ticks;
                w.Token(0xE3, t => { t.Write((byte)8); t.Write((byte)8); t.Write(tranId); t.Write((byte)0); });
            }
            else if (request == 7 || request == 8)
            {
                long id = tranId;
                tranId = 0;
                Exec(request == 7 ? "COMMIT" : "ROLLBACK", null);
                w.Token(0xE3, t => { t.Write((byte)(request == 7 ? 9 : 10)); t.Write((byte)0); t.Write((byte)8); t.Write(id); });
            }
            else throw new InvalidDataException("transaction request " + request);
        }
        catch (Exception e)
        {
            Error(w, e.Message);
            w.Write(Done(0xFD, 2, 0, 0));
            return w.ToArray();
        }
        w.Write(Done(0xFD, 0, 0, 0));
        return w.ToArray();
    }

    byte[] Rpc(BinaryReader r)
    {
        int nameLen = r.ReadUInt16();
        int proc = nameLen == 0xFFFF ? r.ReadUInt16() : -1;
        if (proc < 0) r.ReadBytes(nameLen * 2);
        r.ReadUInt16();
        var values = new List<(string, object)>();
        while (r.BaseStream.Position < r.BaseStream.Length)
        {
            string name = r.ReadString8();
            r.ReadByte();
            values.Add((name, Value(r)));
        }
        // Only procedure id 10, sp_executesql, is run; any other procedure gets an error here,
        // while SQL Server runs it.
        if (proc != 10)
        {
            var w = new Tokens();
            Error(w, "only sp_executesql is served");
            w.Write(Done(0xFE, 2, 0, 0));
            return w.ToArray();
        }
        return Batch((string)values[0].Item2, values.Skip(2).ToList(), true);
    }

    /// <summary>Reads one RPC parameter's TYPE_INFO and value.</summary>
    static object Value(BinaryReader r)
    {
        byte type = r.ReadByte();
        switch (type)
        {
            case 0xE7: case 0xEF: case 0xA7: case 0xAF:
                int max = r.ReadUInt16();
                r.ReadBytes(5);
                var enc = type == 0xE7 || type == 0xEF ? Encoding.Unicode : Encoding.Latin1;
                if (max != 0xFFFF)
                {
                    int len = r.ReadUInt16();
                    return len == 0xFFFF ? DBNull.Value : enc.GetString(r.ReadBytes(len));
                }
                if (r.ReadUInt64() == ulong.MaxValue) return DBNull.Value;
                var plp = new MemoryStream();
                for (int chunk; (chunk = r.ReadInt32()) != 0;) plp.Write(r.ReadBytes(chunk));
                return enc.GetString(plp.ToArray());
            case 0x26: case 0x68: case 0x6D: case 0x6F:
                r.ReadByte();
                int n = r.ReadByte();
                if (n == 0) return DBNull.Value;
                var b = r.ReadBytes(n);
                if (type == 0x68) return b[0] != 0;
                if (type == 0x6D) return n == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b);
                if (type == 0x6F)
                    return n == 8 ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b)).AddMilliseconds(BitConverter.ToUInt32(b, 4) * 10 / 3.0)
                        : new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2));
                return n == 1 ? b[0] : n == 2 ? BitConverter.ToInt16(b) : n == 4 ? BitConverter.ToInt32(b) : BitConverter.ToInt64(b);
            default: throw new InvalidDataException("parameter type 0x" + type.ToString("X2"));
        }
    }

    /// <summary>Runs the statements of one batch; in an RPC their DONE tokens are DONEINPROC.</summary>
    byte[] Batch(string text, List<(string, object)> values, bool rpc)
    {
        var w = new Tokens();
        bool failed = false;
        try
        {
            foreach (var st in Sql.Translate(text))
            {
                // USE is accepted and ignored: the session stays on the database chosen at login,
                // whereas SQL Server would switch to the named one.
                if (st.Kind == "USE") { }
                else if (st.Kind == "BACKUP" || st.Kind == "RESTORE")
                {
                    string path = st.File.StartsWith("@") ? (string)values.First(v => v.Item1.Equals(st.File, StringComparison.OrdinalIgnoreCase)).Item2 : st.File;
                    // BACKUP copies the SQLite database into a file at the path and RESTORE copies
                    // such a file over the named database, so neither reads nor writes SQL
                    // Server's backup format.
                    if (st.Kind == "BACKUP")
                    {
                        using var dest = Program.Open(path);
                        db.BackupDatabase(dest);
                    }
                    else
                    {
                        if (!File.Exists(path)) throw new InvalidDataException("Cannot open backup device '" + path + "'.");
                        using var src = Program.Open(path);
                        using var dest = Program.OpenDatabase(st.Database);
                        src.BackupDatabase(dest);
                    }
                }
                else
                {
                    var (cmdCode, count) = Exec(st.Text, values, w, st.Kind);
                    w.Write(Done(rpc ? 0xFF : 0xFD, cmdCode == 0 ? 1 : 0x11, cmdCode, count));
                    continue;
                }
                w.Write(Done(rpc ? 0xFF : 0xFD, 1, 0, 0));
            }
        }
        catch (Exception e)
        {
            Error(w, e.Message);
            failed = true;
        }
        if (rpc)
        {
            w.Token(0x79, t => t.Write(failed ? 1 : 0), false);
            w.Write(Done(0xFE, failed ? 2 : 0, 0, 0));
        }
        else w.Write(Done(0xFD, failed ? 2 : 0, 0, 0));
        return w.ToArray();
    }

    /// <summary>Runs one statement, writing its rows to w; gives the DONE's command code and the rows affected.</summary>
    (int, long) Exec(string sql, List<(string, object)> values, Tokens w = null, string kind = null)
    {
        using var cmd = new SqliteCommand(sql, db);
        foreach (var (name, v) in values ?? new List<(string, object)>())
            if (sql.Contains(name, StringComparison.OrdinalIgnoreCase)) cmd.Parameters.AddWithValue(name, v);
        using var reader = cmd.ExecuteReader();
        if (reader.FieldCount == 0)
            return (kind == "INSERT" ? 0xC3 : kind == "DELETE" ? 0xC4 : kind == "UPDATE" ? 0xC5 : 0, reader.RecordsAffected);
        var rows = new Tokens();  // whole, or not at all when a value fails
        Result.Write(reader, rows, collation);
        w.Write(rows.ToArray());
        return (0, 0);
    }

    static void Error(Tokens w, string message)
    {
        // Every failure goes out as error 50000, severity 16, state 1, carrying the SQLite or
        // translation message; SQL Server gives each error its own number and severity.
        w.Token(0xAA, t =>
        {
            t.Write(50000); t.Write((byte)1); t.Write((byte)16);
            t.Write((ushort)message.Length); t.Write(Encoding.Unicode.GetBytes(message));
            t.BVarChar("stand-in"); t.BVarChar(""); t.Write(1);
        });
    }

    public static byte[] Done(int token, int status, int cmd, long count)
    {
        var b = new byte[13];
        b[0] = (byte)token;
        BitConverter.TryWriteBytes(b.AsSpan(1), (ushort)status);
        BitConverter.TryWriteBytes(b.AsSpan(3), (ushort)cmd);
        BitConverter.TryWriteBytes(b.AsSpan(5), count);
        return b;
    }
}

/// <summary>A TDS message being written: tokens in little-endian order.</summary>
class Tokens : BinaryWriter
{
    public Tokens() : base(new MemoryStream(), Encoding.Unicode) { }
    public byte[] ToArray() => ((MemoryStream)BaseStream).ToArray();
    public void BVarChar(string s) { Write((byte)s.Length); Write(Encoding.Unicode.GetBytes(s)); }

    /// <summary>Writes a token whose body follows a two-byte length (or none, for fixed-length tokens).</summary>
    public void Token(byte token, Action<Tokens> body, bool sized = true)
    {
        var t = new Tokens();
        body(t);
        var bytes = t.ToArray();
        Write(token);
        if (sized) Write((ushort)bytes.Length);
        Write(bytes);
    }
}

static class ReaderExtensions
{
    public static string ReadString8(this BinaryReader r) => Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
}
