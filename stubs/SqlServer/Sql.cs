// Part of the SQL Server stand-in (see Program.cs): the T-SQL that StudentGrowth sends, turned into SQLite's SQL,
// and SQLite's rows written back as TDS result tokens typed as SQL Server would type them.
using System.Globalization;
using System.Text;
using Microsoft.Data.Sqlite;

class Statement
{
    public string Kind, Text, Database, File;
}

static class Sql
{
    static readonly HashSet<string> Starts = new HashSet<string> { "SELECT", "INSERT", "UPDATE", "DELETE", "USE", "BACKUP", "RESTORE", "CREATE", "DROP" };
    static readonly HashSet<string> Joins = new HashSet<string> { "UNION", "ALL", "EXCEPT", "INTERSECT" };

    /// <summary>Splits a batch into its statements (';' or a statement's first keyword outside brackets) and translates each.</summary>
    public static List<Statement> Translate(string batch)
    {
        var result = new List<Statement>();
        var cur = new List<string>();
        int depth = 0;
        void Flush()
        {
            if (cur.Count > 0) result.Add(Rewrite(cur));
            cur = new List<string>();
        }
        foreach (var t in Lex(batch))
        {
            string u = t.ToUpperInvariant();
            if (t == ";") { Flush(); continue; }
            if (depth == 0 && cur.Count > 0 && Starts.Contains(u) && !Joins.Contains(cur[^1].ToUpperInvariant())) Flush();
            if (t == "(") depth++;
            if (t == ")") depth--;
            cur.Add(t);
        }
        Flush();
        return result;
    }

    static List<string> Lex(string s)
    {
        var tokens = new List<string>();
        for (int i = 0; i < s.Length;)
        {
            char c = s[i], next = i + 1 < s.Length ? s[i + 1] : '\0';
            int start = i;
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && next == '-') { while (i < s.Length && s[i] != '\n') i++; continue; }
            if (c == '/' && next == '*') { i = s.IndexOf("*/", i + 2) + 2; if (i < 2) i = s.Length; continue; }
            if ((c == 'N' || c == 'n') && next == '\'') { start = ++i; c = '\''; }
            if (c == '\'')
            {
                for (i++; i < s.Length; i++)
                    if (s[i] == '\'') { if (i + 1 < s.Length && s[i + 1] == '\'') i++; else break; }
                i++;
            }
            else if (c == '[') i = s.IndexOf(']', i) + 1;
            else if (char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#')
                while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$')) i++;
            else if ("<>!|".Contains(c) && "=>|".Contains(next)) i += 2;
            else i++;
            tokens.Add(s.Substring(start, Math.Min(i, s.Length) - start));
        }
        return tokens;
    }

    static bool IsString(string t) => t.StartsWith("'");

    static Statement Rewrite(List<string> t)
    {
        var st = new Statement { Kind = t[0].ToUpperInvariant() };
        if (st.Kind == "BACKUP" || st.Kind == "RESTORE")
        {
            // BACKUP DATABASE name TO DISK = @path; RESTORE DATABASE name FROM DISK = @path
            st.Database = t[2].Trim('[', ']');
            st.File = IsString(t[^1]) ? t[^1].Trim('\'') : t[^1];
            return st;
        }
        for (int i = 0; i < t.Count; i++)
        {
            string u = t[i].ToUpperInvariant();
            if (u == "TOP" && i > 0 && t[i - 1].ToUpperInvariant() == "SELECT")
            {
                // SELECT TOP n ... -> SELECT ... LIMIT n, at the end of the same SELECT
                string n = t[i + 1];
                t.RemoveRange(i, 2);
                int j = i, d = 0;
                for (; j < t.Count; j++)
                {
                    if (t[j] == "(") d++;
                    else if (t[j] == ")" && d-- == 0) break;
                }
                t.InsertRange(j, new[] { "LIMIT", n });
                i--;
            }
            else if (u == "SCOPE_IDENTITY") t[i] = "last_insert_rowid";
            else if (t[i] == "+" && (IsString(t[i - 1]) || IsString(t[i + 1]))) t[i] = "||";
            else if (u == "CONVERT" && t[i + 1] == "(")
            {
                // CONVERT(varchar(n), value, 23) -> yyyy-mm-dd
                int end = Close(t, i + 1);
                var args = new List<List<string>> { new List<string>() };
                for (int j = i + 2, d = 0; j < end; j++)
                {
                    if (t[j] == "(") d++;
                    if (t[j] == ")") d--;
                    if (t[j] == "," && d == 0) args.Add(new List<string>());
                    else args[^1].Add(t[j]);
                }
                // Only CONVERT with three arguments and style 23 is served; SQL Server also takes
                // the two-argument form and many other styles.
                if (args.Count != 3 || args[2][0] != "23") throw new InvalidDataException("CONVERT style not served");
                t.RemoveRange(i, end - i + 1);
                t.InsertRange(i, new[] { "strftime", "(", "'%Y-%m-%d'", "," }.Concat(args[1]).Append(")"));
            }
            else if (u == "IDENTITY" && t[i + 1] == "(")
            {
                // int PRIMARY KEY IDENTITY(1,1) -> INTEGER PRIMARY KEY AUTOINCREMENT
                t.RemoveRange(i, Close(t, i + 1) - i + 1);
                t.Insert(i, "AUTOINCREMENT");
                int k = t.FindLastIndex(i, x => x.Equals("int", StringComparison.OrdinalIgnoreCase));
                t[k] = "INTEGER";
            }
            else if (t[i] == "(" && i + 2 < t.Count && t[i + 1].ToUpperInvariant() == "MAX" && t[i + 2] == ")")
                t.RemoveRange(i--, 3);
        }
        st.Text = string.Join(" ", t);
        return st;
    }

    static int Close(List<string> t, int open)
    {
        for (int j = open, d = 0; j < t.Count; j++)
        {
            if (t[j] == "(") d++;
            if (t[j] == ")" && --d == 0) return j;
        }
        throw new InvalidDataException("unclosed (");
    }
}

static class Result
{
    /// <summary>Writes COLMETADATA and the ROWs of a reader: int, bigint, bit, float, datetime or nvarchar(max).</summary>
    public static void Write(SqliteDataReader r, Tokens w, byte[] collation)
    {
        int n = r.FieldCount;
        var rows = new List<object[]>();
        var decl = new string[n];
        bool any = r.Read();
        for (int i = 0; i < n; i++)
        {
            try { decl[i] = r.GetDataTypeName(i).ToUpperInvariant(); }
            catch (Exception) { decl[i] = ""; }
        }
        for (; any; any = r.Read())
        {
            var v = new object[n];
            r.GetValues(v);
            rows.Add(v);
        }
        var kinds = new char[n];
        w.Write((byte)0x81);
        w.Write((ushort)n);
        for (int i = 0; i < n; i++)
        {
            kinds[i] = Kind(decl[i], rows.Select(v => v[i]).Where(x => !(x is DBNull)).ToList());
            w.Write(0);
            w.Write((ushort)1);
            switch (kinds[i])
            {
                case 's': w.Write((byte)0xE7); w.Write((ushort)0xFFFF); w.Write(collation); break;
                case 'b': w.Write((byte)0x68); w.Write((byte)1); break;
                case 'i': w.Write((byte)0x26); w.Write((byte)4); break;
                case 'l': w.Write((byte)0x26); w.Write((byte)8); break;
                case 'f': w.Write((byte)0x6D); w.Write((byte)8); break;
                case 'd': w.Write((byte)0x6F); w.Write((byte)8); break;
            }
            w.BVarChar(r.GetName(i));
        }
        foreach (var row in rows)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < n; i++)
            {
                object v = row[i];
                if (v is DBNull)
                {
                    if (kinds[i] == 's') w.Write(ulong.MaxValue); else w.Write((byte)0);
                    continue;
                }
                switch (kinds[i])
                {
                    case 's':
                        var b = Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
                        w.Write((ulong)b.Length);
                        if (b.Length > 0) { w.Write(b.Length); w.Write(b); }
                        w.Write(0);
                        break;
                    case 'b': w.Write((byte)1); w.Write((byte)(v is string s ? (s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) ? 1 : 0) : Convert.ToInt64(v) != 0 ? 1 : 0)); break;
                    case 'i': w.Write((byte)4); w.Write(Convert.ToInt32(v, CultureInfo.InvariantCulture)); break;
                    case 'l': w.Write((byte)8); w.Write(Convert.ToInt64(v, CultureInfo.InvariantCulture)); break;
                    case 'f': w.Write((byte)8); w.Write(Convert.ToDouble(v, CultureInfo.InvariantCulture)); break;
                    case 'd':
                        var dt = v is string text ? DateTime.Parse(text, CultureInfo.InvariantCulture) : Convert.ToDateTime(v);
                        w.Write((byte)8);
                        w.Write((dt.Date - new DateTime(1900, 1, 1)).Days);
                        w.Write((uint)Math.Round(dt.TimeOfDay.TotalMilliseconds * 0.3));
                        break;
                }
            }
        }
    }

    /// <summary>
    /// A column's TDS type comes from SQLite's declared type, or for an expression from its first
    /// non-null value, so an all-null expression goes out as nvarchar(max) and a number in a TEXT
    /// column as a string, where SQL Server types each column by its definition.
    /// </summary>
    static char Kind(string decl, List<object> values)
    {
        bool wide = values.Any(x => x is long v && (v > int.MaxValue || v < int.MinValue));
        if (decl.Contains("BIT")) return 'b';
        // An INT column is sent as bigint once any value passes 32 bits, so its type can change
        // from one query to the next, unlike SQL Server.
        if (decl.Contains("INT")) return decl.Contains("BIGINT") || wide ? 'l' : 'i';
        if (decl.Contains("CHAR") || decl.Contains("TEXT")) return 's';
        if (decl.Contains("DATE")) return 'd';
        if (decl.Contains("REAL") || decl.Contains("FLOA") || decl.Contains("DOUB")) return 'f';
        object first = values.FirstOrDefault();
        return first is long ? (wide ? 'l' : 'i') : first is double ? 'f' : 's';
    }
}
