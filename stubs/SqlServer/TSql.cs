// T-SQL -> MariaDB text rewrites, applied outside string literals and comments:
// [name] -> `name`, db.dbo.x / db..x -> db.x, dbo.x -> x, SELECT TOP n -> LIMIT n,
// GETDATE() -> NOW(), ISNULL -> IFNULL, SCOPE_IDENTITY()/@@IDENTITY -> LAST_INSERT_ID(),
// NEWID() -> UUID(), LEN( -> CHAR_LENGTH(.
// A batch is split into statements (with ;) where DECLARE/EXEC/INSERT/UPDATE/DELETE/SELECT starts one at top level;
// DECLARE @v type [= x] -> SET @v = x|NULL; EXEC [@v =] [db.]proc args -> CALL db.proc(...) in the order of
// information_schema.PARAMETERS (named args matched without @, case-insensitively; missing IN args NULL).
// Return value: the procedure's last parameter, if it is OUT or INOUT and the caller gave it no value, receives @v.
using System.Text;

/// <summary>
/// Rewrites by tokens. Lex splits the text into whitespace, string, comment, word, quoted-name and
/// single-character tokens, and turns [x] into `x`: a doubled ] inside becomes one ], and a
/// backtick inside is doubled. The passes change only word, punctuation and quoted-name tokens, so
/// strings and comments stay as written. The passes run in a set order on one list: qualifier
/// removal, function renames, statement splitting with Statement's DECLARE and EXEC rewrites, then
/// TOP to LIMIT. The result is the tokens joined again, so untouched text keeps its spacing.
/// </summary>
static class TSql
{
    enum K { Ws, Str, Comment, Word, QId, P }
    record struct T(K Kind, string Text);

    static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$';

    static List<T> Lex(string s)
    {
        var r = new List<T>();
        int i = 0, n = s.Length;
        while (i < n)
        {
            char c = s[i]; int st = i;
            if (char.IsWhiteSpace(c)) { while (i < n && char.IsWhiteSpace(s[i])) i++; r.Add(new(K.Ws, s[st..i])); }
            else if (c == '\'' || c == '"' || c == '`')
            {
                i++;
                while (i < n) { if (s[i] == c) { if (i + 1 < n && s[i + 1] == c) { i += 2; continue; } i++; break; } i++; }
                r.Add(new(c == '\'' ? K.Str : K.QId, s[st..i]));
            }
            else if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; r.Add(new(K.Comment, s[st..i])); }
            else if (c == '/' && i + 1 < n && s[i + 1] == '*')
            {
                int e = s.IndexOf("*/", i + 2, StringComparison.Ordinal); i = e < 0 ? n : e + 2; r.Add(new(K.Comment, s[st..i]));
            }
            else if (c == '[')
            {
                var sb = new StringBuilder("`"); i++;
                while (i < n) { if (s[i] == ']') { if (i + 1 < n && s[i + 1] == ']') { sb.Append(']'); i += 2; continue; } i++; break; } if (s[i] == '`') sb.Append('`'); sb.Append(s[i++]); }
                r.Add(new(K.QId, sb.Append('`').ToString()));
            }
            else if (IsWordChar(c)) { while (i < n && IsWordChar(s[i])) i++; r.Add(new(K.Word, s[st..i])); }
            else { i++; r.Add(new(K.P, s[st..i])); }
        }
        return r;
    }

    static int Next(List<T> t, int i) { i++; while (i < t.Count && (t[i].Kind == K.Ws || t[i].Kind == K.Comment)) i++; return i; }
    static int Prev(List<T> t, int i) { i--; while (i >= 0 && (t[i].Kind == K.Ws || t[i].Kind == K.Comment)) i--; return i; }
    static bool Is(List<T> t, int i, string w) => i >= 0 && i < t.Count && (t[i].Kind == K.Word || t[i].Kind == K.P) && string.Equals(t[i].Text, w, StringComparison.OrdinalIgnoreCase);
    static bool IsName(List<T> t, int i) => i >= 0 && i < t.Count && (t[i].Kind == K.Word || t[i].Kind == K.QId);

    static readonly HashSet<string> StopWords = new(StringComparer.OrdinalIgnoreCase)
        { "INSERT", "UPDATE", "DELETE", "DECLARE", "IF", "ELSE", "BEGIN", "END", "EXEC", "EXECUTE", "RETURN", "CREATE", "DROP", "ALTER", "USE", "SET", "WHILE", "CALL" };
    static readonly HashSet<string> SetOps = new(StringComparer.OrdinalIgnoreCase) { "UNION", "ALL", "EXCEPT", "INTERSECT", "DISTINCT", "INTO" };

    static readonly HashSet<string> Starts = new(StringComparer.OrdinalIgnoreCase) { "DECLARE", "EXEC", "EXECUTE", "INSERT", "UPDATE", "DELETE", "SELECT" };

    static int Scan(List<T> s, int i, string stops)
    {
        for (int d = 0; i < s.Count; i++)
        {
            if (s[i].Kind != K.P) continue;
            if (d == 0 && stops.Contains(s[i].Text)) break;
            if (s[i].Text == "(") d++; else if (s[i].Text == ")") d--;
        }
        return i;
    }

    static void Statement(List<T> s, Func<string?, string, List<(string name, string mode)>>? formals)
    {
        int f = Next(s, -1);
        if (Is(s, f, "DECLARE"))
        {
            s[f] = new(K.Word, "SET");
            for (int j = Next(s, f); j < s.Count; j = Next(s, j))
            {
                s.RemoveRange(j + 1, Scan(s, j + 1, "=,") - j - 1);
                if (j + 1 == s.Count || s[j + 1].Text == ",") s.Insert(j + 1, new(K.P, " = NULL"));
                j = Scan(s, j + 1, ",");
            }
        }
        if (formals == null || !(Is(s, f, "EXEC") || Is(s, f, "EXECUTE"))) return;
        int k = Next(s, f); string? ret = null;
        if (k < s.Count && s[k].Text.StartsWith('@') && Is(s, Next(s, k), "=")) { ret = s[k].Text; k = Next(s, Next(s, k)); }
        var parts = new List<string>(); int m = k;
        for (; IsName(s, m) || Is(s, m, "."); m++) if (s[m].Text != ".") parts.Add(s[m].Text.Trim('`', '"'));
        if (parts.Count == 0) return;
        var named = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase); var pos = new List<string>();
        for (int a = Next(s, m - 1); a < s.Count; a = Next(s, a))
        {
            int b = Scan(s, a, ","), e = Prev(s, b), v = a;
            if (Is(s, e, "OUTPUT") || Is(s, e, "OUT")) e = Prev(s, e);
            if (s[a].Text.StartsWith('@') && Is(s, Next(s, a), "=")) v = Next(s, Next(s, a));
            string val = string.Concat(s.GetRange(v, e - v + 1).Select(x => x.Text));
            if (v == a) pos.Add(val); else named[s[a].Text.TrimStart('@')] = val;
            a = b;
        }
        var fs = formals(parts.Count > 1 ? parts[^2] : null, parts[^1]);
        var args = fs.Count == 0 ? pos : fs.Select((p, i) => (i < pos.Count ? pos[i] : named.GetValueOrDefault(p.name.TrimStart('@')))
            ?? (p.mode == "IN" ? "NULL" : i == fs.Count - 1 && ret != null ? ret : "@__o" + i)).ToList();
        string name = string.Concat(s.GetRange(k, m - k).Select(x => x.Text));
        s.RemoveRange(f, s.Count - f);
        s.Add(new(K.Word, $"CALL {name}({string.Join(", ", args)})\n"));
    }

    public static string Rewrite(string sql, Func<string?, string, List<(string name, string mode)>>? formals = null)
    {
        var t = Lex(sql);
        // dbo qualifiers and db..x
        for (int i = 0; i < t.Count; i++)
        {
            bool isDbo = (t[i].Kind == K.Word && t[i].Text.Equals("dbo", StringComparison.OrdinalIgnoreCase))
                      || (t[i].Kind == K.QId && t[i].Text.Equals("`dbo`", StringComparison.OrdinalIgnoreCase));
            if (isDbo && i + 1 < t.Count && t[i + 1].Text == "." && IsName(t, i + 2) && !(i > 0 && t[i - 1].Kind == K.Word))
            { t.RemoveRange(i, 2); i--; continue; }
            if (t[i].Text == "." && t[i].Kind == K.P && i + 1 < t.Count && t[i + 1].Text == "." && IsName(t, i - 1) && IsName(t, i + 2))
            { t.RemoveAt(i); continue; }
        }
        // functions
        for (int i = 0; i < t.Count; i++)
        {
            if (t[i].Kind != K.Word) continue;
            string w = t[i].Text.ToUpperInvariant();
            bool call = Is(t, Next(t, i), "(");
            string? rep = w switch
            {
                "GETDATE" when call => "NOW",
                "ISNULL" when call => "IFNULL",
                "SCOPE_IDENTITY" when call => "LAST_INSERT_ID",
                "NEWID" when call => "UUID",
                "LEN" when call => "CHAR_LENGTH",
                "@@IDENTITY" => "LAST_INSERT_ID()",
                _ => null
            };
            if (rep != null) t[i] = new(K.Word, rep);
        }
        // statements
        var st = new List<List<T>> { new() };
        string? first = null; bool vals = false;
        for (int i = 0, d = 0; i < t.Count; i++)
        {
            var x = t[i]; int p = Prev(t, i);
            if (x.Kind == K.P && x.Text == "(") d++;
            else if (x.Kind == K.P && x.Text == ")") d--;
            else if (d == 0 && x.Kind == K.P && x.Text == ";") { st.Add(new()); first = null; continue; }
            else if (d == 0 && x.Kind == K.Word && Starts.Contains(x.Text) && first != null && (Starts.Contains(first) || first == "SET")
                && !(p >= 0 && (Is(t, p, "ON") || Is(t, p, "FOR") || Is(t, p, "KEY")))
                && !(Is(t, i, "SELECT") && (p >= 0 && SetOps.Contains(t[p].Text) || first == "INSERT" && !vals)))
            { st.Add(new()); first = null; }
            if (first == null && x.Kind == K.Word) { first = x.Text.ToUpperInvariant(); vals = false; }
            if (d == 0 && (Is(t, i, "VALUES") || Is(t, i, "SELECT"))) vals = true;
            st[^1].Add(x);
        }
        foreach (var s in st) Statement(s, formals);
        t = st.SelectMany((s, i) => i == 0 ? s : s.Prepend(new(K.P, ";"))).ToList();
        // SELECT [DISTINCT|ALL] TOP n / TOP (n)
        for (int i = 0; i < t.Count; i++)
        {
            if (!Is(t, i, "SELECT")) continue;
            int j = Next(t, i);
            if (Is(t, j, "DISTINCT") || Is(t, j, "ALL")) j = Next(t, j);
            if (!Is(t, j, "TOP")) continue;
            int k = Next(t, j); string n; int last;
            if (Is(t, k, "("))
            {
                int d = 0, m = k;
                for (; m < t.Count; m++) { if (t[m].Text == "(") d++; else if (t[m].Text == ")" && --d == 0) break; }
                if (m >= t.Count) continue;
                n = string.Concat(t.GetRange(k + 1, m - k - 1).Select(x => x.Text)).Trim(); last = m;
            }
            else if (k < t.Count && t[k].Kind == K.Word) { n = t[k].Text; last = k; }
            else continue;
            int after = Next(t, last);
            if (Is(t, after, "PERCENT")) continue; // not supported; leave as is
            t.RemoveRange(j, last - j + 1);
            int depth = 0, e = j;
            for (; e < t.Count; e++)
            {
                var x = t[e];
                if (x.Kind == K.P && x.Text == "(" || Is(t, e, "CASE")) depth++;
                else if (x.Kind == K.P && x.Text == ")" || Is(t, e, "END")) { if (depth == 0) break; depth--; }
                else if (depth == 0 && x.Kind == K.P && x.Text == ";") break;
                else if (depth == 0 && x.Kind == K.Word && StopWords.Contains(x.Text)) break;
                else if (depth == 0 && Is(t, e, "SELECT")) { int p = Prev(t, e); if (p >= 0 && !SetOps.Contains(t[p].Text) && t[p].Text != "(") break; }
            }
            while (e > j && (t[e - 1].Kind == K.Ws || t[e - 1].Kind == K.Comment)) e--;
            t.Insert(e, new(K.Word, " LIMIT " + n + (e < t.Count ? " " : "")));
        }
        return string.Concat(t.Select(x => x.Text));
    }
}
