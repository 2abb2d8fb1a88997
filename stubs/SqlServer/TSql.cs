// Stand-in for SQL Server's T-SQL dialect: splits T-SQL text into tokens and statements, and
// rewrites one statement into PostgreSQL. The functions, operators and views that setup.sql
// creates in PostgreSQL keep these rewrites small.
using System.Collections.Concurrent;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn;

/// <summary>
/// Translates T-SQL text for a PostgreSQL backend. Lex turns the text into Tok values, and Parse
/// groups them into statements, IF nodes and BEGIN … END blocks. ToPg then rewrites one statement's
/// tokens in stages before Emit prints them: parameter and hint clean-up, DDL forms, CTE deletes,
/// OUTPUT, UPDATE … FROM and MERGE, then functions, TOP and ORDER BY at each level of parentheses.
/// Emit sends bracketed or quoted names through Name, which lower-cases them and quotes any that
/// PostgreSQL reserves. It records how each name was written in the shared Spelling map and in a
/// per-thread map that ToPg resets, so that Spelled can return result columns as written. Errors
/// come out as SqlError with SQL Server's numbers.
/// </summary>
public enum K { Word, Ident, Str, Num, Hex, Var, Op, LP, RP, Comma, Semi, Dot }

public sealed class Tok
{
    public K K;
    public string S;
    public Tok(K k, string s) { K = k; S = s; }
    public bool Is(params string[] words) => K == K.Word && words.Any(w => string.Equals(S, w, StringComparison.OrdinalIgnoreCase));
    public bool IsName => K == K.Word || K == K.Ident;
    public override string ToString() => S;
}

/// <summary>A T-SQL error with the SQL Server number the client sees.</summary>
public sealed class SqlError : Exception
{
    public int Number, Class;
    public SqlError(int number, string message, int cls = 16) : base(message) { Number = number; Class = cls; }
}

public static class TSql
{
    static Tok W(string s) => new Tok(K.Word, s);
    static Tok[] Ws(string s) => s.Split(' ').Select(W).ToArray();

    // ---------------------------------------------------------------- tokens
    public static List<Tok> Lex(string s)
    {
        var r = new List<Tok>();
        int i = 0, n = s.Length;
        while (i < n)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
            if (c == '/' && i + 1 < n && s[i + 1] == '*') { int e = s.IndexOf("*/", i + 2, StringComparison.Ordinal); i = e < 0 ? n : e + 2; continue; }
            if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\''))
            {
                if (c != '\'') i++;
                r.Add(new Tok(K.Str, Quoted(s, ref i, '\'')));
                continue;
            }
            if (c == '[') { r.Add(new Tok(K.Ident, Quoted(s, ref i, ']'))); continue; }
            if (c == '"') { r.Add(new Tok(K.Ident, Quoted(s, ref i, '"'))); continue; }
            if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X'))
            {
                int e = i + 2;
                while (e < n && Uri.IsHexDigit(s[e])) e++;
                r.Add(new Tok(K.Hex, s[(i + 2)..e]));
                i = e;
                continue;
            }
            if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
            {
                int e = i;
                while (e < n && (char.IsDigit(s[e]) || s[e] == '.')) e++;
                if (e + 1 < n && (s[e] == 'e' || s[e] == 'E') && (char.IsDigit(s[e + 1]) || (e + 2 < n && (s[e + 1] == '+' || s[e + 1] == '-') && char.IsDigit(s[e + 2]))))
                {
                    e += 2;
                    while (e < n && char.IsDigit(s[e])) e++;
                }
                r.Add(new Tok(K.Num, s[i..e]));
                i = e;
                continue;
            }
            if (c == '@' || c == '_' || c == '#' || char.IsLetter(c))
            {
                int e = i + 1;
                while (e < n && (char.IsLetterOrDigit(s[e]) || s[e] == '_' || s[e] == '@' || s[e] == '#' || s[e] == '$')) e++;
                r.Add(new Tok(c == '@' ? K.Var : K.Word, s[i..e]));
                i = e;
                continue;
            }
            K? k = c switch { '(' => K.LP, ')' => K.RP, ',' => K.Comma, ';' => K.Semi, '.' => K.Dot, _ => null };
            if (k != null) { r.Add(new Tok(k.Value, c.ToString())); i++; continue; }
            string two = i + 1 < n ? s.Substring(i, 2) : "";
            if (two is "<=" or ">=" or "<>" or "!=" or "+=" or "-=" or "*=" or "/=" or "||") { r.Add(new Tok(K.Op, two)); i += 2; continue; }
            r.Add(new Tok(K.Op, c.ToString()));
            i++;
        }
        return r;
    }

    /// <summary>
    /// In this stub, input that ends before the closing quote or bracket gives the text read so far
    /// as a token, unlike SQL Server, which raises an unclosed quotation mark error.
    /// </summary>
    static string Quoted(string s, ref int i, char close)
    {
        var sb = new StringBuilder();
        i++;
        while (i < s.Length)
        {
            if (s[i] == close)
            {
                if (i + 1 < s.Length && s[i + 1] == close) { sb.Append(close); i += 2; continue; }
                i++;
                break;
            }
            sb.Append(s[i++]);
        }
        return sb.ToString();
    }

    // ---------------------------------------------------------------- names
    static readonly HashSet<string> PgReserved = new(("all analyse analyze and any array as asc asymmetric both case cast check collate column constraint " +
        "create current_catalog current_date current_role current_time current_timestamp current_user default deferrable desc distinct do else end " +
        "except false fetch for foreign from grant group having in initially intersect into lateral leading limit localtime localtimestamp not null " +
        "offset on only or order placing primary references returning select session_user some symmetric table then to trailing true union unique " +
        "user using variadic when where window with authorization binary collation concurrently cross current_schema freeze full ilike inner is " +
        "isnull join left like natural notnull outer overlaps right similar tablesample verbose").Split(' '));

    /// <summary>Original spellings of the names seen, so that result columns come back as the
    /// code wrote them (PostgreSQL folds them to lower case and cuts them at 63 characters).</summary>
    public static readonly ConcurrentDictionary<string, string> Spelling = new();
    [ThreadStatic] static Dictionary<string, string> spelledHere;

    /// <summary>The spelling of a result column's name: as the last statement wrote it, else as seen before.</summary>
    public static string Spelled(string name) =>
        spelledHere != null && spelledHere.TryGetValue(name, out var s) ? s : Spelling.TryGetValue(name, out s) ? s : name;

    public static string Name(string s)
    {
        string low = s.ToLowerInvariant();
        // SQL Server keeps names of up to 128 characters. Here a longer name is cut to its first
        // 54 characters, an underscore and 8 hex digits of its MD5 hash, 63 characters in all.
        if (low.Length > 63)
        {
            var hash = Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(low)))[..8].ToLowerInvariant();
            low = low[..54] + "_" + hash;
        }
        Spelling[low] = s;
        (spelledHere ??= new())[low] = s;
        return Regex.IsMatch(low, "^[a-z_][a-z0-9_$]*$") && !PgReserved.Contains(low) ? low : "\"" + low.Replace("\"", "\"\"") + "\"";
    }

    public static string Emit(IEnumerable<Tok> toks)
    {
        var sb = new StringBuilder();
        Tok prev = null;
        foreach (var t in toks)
        {
            if (sb.Length > 0 && t.K != K.Dot && prev.K != K.Dot) sb.Append(' ');
            sb.Append(t.K switch
            {
                K.Str => "'" + t.S.Replace("'", "''") + "'",
                K.Ident => Name(t.S),
                K.Word when t.S.Length > 63 => Name(t.S),
                K.Word => Learn(t.S),
                K.Hex => "'\\x" + (t.S.Length % 2 == 1 ? "0" : "") + t.S + "'::bytea",
                _ => t.S
            });
            prev = t;
        }
        return sb.ToString();
    }

    static string Learn(string s)
    {
        if (s.Any(char.IsUpper)) Spelling.TryAdd(s.ToLowerInvariant(), s);
        (spelledHere ??= new())[s.ToLowerInvariant()] = s;
        return s;
    }

    // ---------------------------------------------------------------- helpers
    public static int Close(List<Tok> t, int open)
    {
        for (int d = 0, i = open; i < t.Count; i++)
        {
            if (t[i].K == K.LP) d++;
            else if (t[i].K == K.RP && --d == 0) return i;
        }
        throw new SqlError(102, "Incorrect syntax near '('.");
    }

    /// <summary>Splits t[from..to) at the commas that are outside parentheses.</summary>
    static List<List<Tok>> Split(List<Tok> t, int from, int to, K sep = K.Comma)
    {
        var r = new List<List<Tok>> { new() };
        for (int d = 0, i = from; i < to; i++)
        {
            if (t[i].K == K.LP) d++;
            if (t[i].K == K.RP) d--;
            if (d == 0 && t[i].K == sep) r.Add(new List<Tok>());
            else r[^1].Add(t[i]);
        }
        return r;
    }

    /// <summary>Index of the first word among <paramref name="words"/> outside parentheses, from start.</summary>
    static int At0(List<Tok> t, int start, params string[] words)
    {
        for (int d = 0, i = start; i < t.Count; i++)
        {
            if (t[i].K == K.LP) d++;
            else if (t[i].K == K.RP) d--;
            else if (d == 0 && t[i].Is(words)) return i;
        }
        return -1;
    }

    static List<Tok> Join(IEnumerable<List<Tok>> parts, Tok sep)
    {
        var r = new List<Tok>();
        foreach (var p in parts) { if (r.Count > 0) r.Add(sep); r.AddRange(p); }
        return r;
    }

    static Tok Comma => new(K.Comma, ",");
    static Tok LP => new(K.LP, "(");
    static Tok RP => new(K.RP, ")");

    // ---------------------------------------------------------------- statements and blocks
    public abstract class Node { }
    public sealed class Stmt : Node { public List<Tok> T; }
    public sealed class If : Node { public List<Tok> Cond; public Node Then, Else; }
    public sealed class Block : Node { public List<Node> Body = new(); }

    static readonly string[] Starters = { "SELECT", "INSERT", "UPDATE", "DELETE", "CREATE", "ALTER", "DROP", "IF", "BEGIN", "END", "ELSE", "EXEC",
        "EXECUTE", "DECLARE", "SET", "TRUNCATE", "COMMIT", "ROLLBACK", "WITH", "PRINT", "RETURN", "USE", "BACKUP", "RESTORE", "MERGE", "SAVE", "GO" };

    public static List<Node> Parse(List<Tok> t)
    {
        int pos = 0;
        var r = ParseList(t, ref pos, false);
        if (pos < t.Count) throw new SqlError(102, $"Incorrect syntax near '{t[pos].S}'.", 15);
        return r;
    }

    static List<Node> ParseList(List<Tok> t, ref int pos, bool untilEnd)
    {
        var r = new List<Node>();
        while (pos < t.Count)
        {
            if (t[pos].K == K.Semi) { pos++; continue; }
            if (untilEnd && t[pos].Is("END")) break;
            if (t[pos].Is("ELSE", "END")) break;
            r.Add(ParseOne(t, ref pos));
        }
        return r;
    }

    static Node ParseOne(List<Tok> t, ref int pos)
    {
        if (pos >= t.Count) throw new SqlError(102, "Incorrect syntax near the end of the batch.", 15);
        if (t[pos].Is("IF"))
        {
            pos++;
            var node = new If { Cond = ReadUntilStatement(t, ref pos, true) };
            node.Then = ParseOne(t, ref pos);
            while (pos < t.Count && t[pos].K == K.Semi) pos++;
            if (pos < t.Count && t[pos].Is("ELSE")) { pos++; node.Else = ParseOne(t, ref pos); }
            return node;
        }
        if (t[pos].Is("BEGIN") && !(pos + 1 < t.Count && t[pos + 1].Is("TRAN", "TRANSACTION", "DISTRIBUTED")))
        {
            pos++;
            var b = new Block { Body = ParseList(t, ref pos, true) };
            if (pos >= t.Count || !t[pos].Is("END")) throw new SqlError(102, "Incorrect syntax: BEGIN without END.", 15);
            pos++;
            return b;
        }
        if (pos < t.Count && t[pos].Is("ELSE", "END")) throw new SqlError(156, $"Incorrect syntax near the keyword '{t[pos].S}'.", 15);
        return new Stmt { T = ReadUntilStatement(t, ref pos, false) };
    }

    /// <summary>Reads one statement (or an IF condition): up to a ';' or the keyword that starts the
    /// next statement, outside parentheses and CASE … END.</summary>
    static List<Tok> ReadUntilStatement(List<Tok> t, ref int pos, bool condition)
    {
        var r = new List<Tok>();
        int depth = 0, cases = 0;
        bool selectDone = false, setDone = false;
        for (; pos < t.Count; pos++)
        {
            var x = t[pos];
            if (x.K == K.LP) depth++;
            else if (x.K == K.RP) depth--;
            if (depth == 0 && x.K == K.Semi) break;
            if (depth == 0 && x.K == K.Word)
            {
                if (x.Is("CASE")) cases++;
                else if (x.Is("END") && cases > 0) { cases--; r.Add(x); continue; }
                else if (x.Is("ELSE") && cases > 0) { r.Add(x); continue; }
                if ((r.Count > 0 || condition) && x.Is(Starters) && !Continues(t, pos, r, ref selectDone, ref setDone)) break;
            }
            r.Add(x);
        }
        return r;
    }

    static bool Continues(List<Tok> t, int pos, List<Tok> stmt, ref bool selectDone, ref bool setDone)
    {
        var x = t[pos];
        var prev = stmt.Count > 0 ? stmt[^1] : null;
        var first = stmt.Count > 0 ? stmt[0] : null;
        if (x.Is("ROLLBACK") && prev != null && prev.Is("WITH")) return true; // ALTER DATABASE … WITH ROLLBACK IMMEDIATE
        if (x.Is("ELSE", "END", "BEGIN", "GO", "DECLARE", "PRINT", "RETURN", "USE", "BACKUP", "RESTORE", "COMMIT", "ROLLBACK", "SAVE", "TRUNCATE", "MERGE")) return false;
        if (prev != null && prev.Is("UNION", "ALL", "EXCEPT", "INTERSECT", "AS", "ON", "THEN")) return true;
        if (x.Is("SELECT"))
        {
            if (first != null && first.Is("INSERT", "WITH") && !selectDone && !stmt.Any(s => s.Is("VALUES"))) { selectDone = true; return true; }
            return false;
        }
        if (x.Is("SET")) { if (first != null && ((first.Is("UPDATE") && !setDone) || (first.Is("MERGE") && prev.Is("UPDATE")))) { setDone = true; return true; } return first != null && first.Is("ALTER"); }
        if (x.Is("IF")) return prev != null && prev.Is("TABLE", "INDEX", "VIEW", "COLUMN", "CONSTRAINT", "PROCEDURE", "FUNCTION");
        if (x.Is("WITH")) return !(pos + 2 < t.Count && t[pos + 1].IsName && t[pos + 2].Is("AS"));
        if (x.Is("EXEC", "EXECUTE")) return first != null && first.Is("INSERT");
        if (x.Is("DROP", "ALTER")) return first != null && first.Is("ALTER") && pos + 1 < t.Count && t[pos + 1].Is("COLUMN", x.Is("DROP") ? "CONSTRAINT" : "COLUMN");
        if (x.Is("INSERT", "UPDATE", "DELETE")) return first != null && first.Is("WITH") && !selectDone && (selectDone = true);
        return false;
    }

    // ---------------------------------------------------------------- statement rewrite
    /// <summary>Rewrites one T-SQL statement; <paramref name="param"/> turns @names into $n.</summary>
    public static string ToPg(List<Tok> stmt, Func<string, string> param)
    {
        spelledHere = new();
        var t = Pre(stmt, param);
        if (t.Count == 0) return null;
        if (t[0].Is("CREATE") && At0(t, 1, "TABLE") == 1) t = CreateTable(t);
        else if (t[0].Is("ALTER") && t.Count > 1 && t[1].Is("TABLE")) { t = AlterTable(t); if (t == null) return null; }
        else if (t[0].Is("CREATE") && At0(t, 1, "INDEX") > 0) t.RemoveAll(x => x.Is("CLUSTERED", "NONCLUSTERED"));
        else if (t[0].Is("DROP") && t.Count > 2 && t[1].Is("INDEX")) t = DropIndex(t);
        else if (t[0].Is("ALTER") && t.Count > 5 && t[1].Is("INDEX") && t[3].Is("ON") && t[5].Is("REBUILD", "REORGANIZE")) t = new List<Tok> { W("REINDEX"), W("TABLE"), t[4] };
        if (t[0].Is("WITH")) t = DeleteFromCte(t);
        t = Output(t);
        if (t[0].Is("UPDATE")) t = Update(t);
        if (t[0].Is("MERGE")) t = Merge(t);
        t = Expr(t);
        return Emit(t);
    }

    /// <summary>Token-level clean-ups that hold anywhere: parameters, COLLATE, table hints and
    /// storage options, query hints (OPTION (…)), dbo., INFORMATION_SCHEMA, ON [PRIMARY], AS 'alias'.</summary>
    static List<Tok> Pre(List<Tok> s, Func<string, string> param)
    {
        var t = new List<Tok>();
        for (int i = 0; i < s.Count; i++)
        {
            var x = s[i];
            if (x.K == K.Var) { t.Add(W(param(x.S))); continue; }
            // The COLLATE keyword and the collation name after it are dropped, so the clause
            // changes no comparison or sort here, unlike SQL Server, which applies the named
            // collation.
            if (x.Is("COLLATE") && i + 1 < s.Count) { i++; continue; }
            // Query hints in OPTION (…) are dropped whole, so they have no effect on how the
            // statement runs, unlike in SQL Server.
            if (x.Is("OPTION") && i + 1 < s.Count && s[i + 1].K == K.LP) { i = Close(s, i + 1); continue; }
            if (x.IsName && x.S.Equals("dbo", StringComparison.OrdinalIgnoreCase) && i + 1 < s.Count && s[i + 1].K == K.Dot) { i++; continue; }
            if (x.Is("INFORMATION_SCHEMA")) { t.Add(W("tsql_is")); continue; }
            if (x.Is("ON", "TEXTIMAGE_ON") && i + 1 < s.Count && s[i + 1].IsName && s[i + 1].S.Equals("PRIMARY", StringComparison.OrdinalIgnoreCase) && (s[i + 1].K == K.Ident || i + 2 >= s.Count || !s[i + 2].Is("KEY"))) { i++; continue; }
            // Table hints and WITH (option = value) lists are dropped, so NOLOCK, UPDLOCK, TABLOCK
            // and the like take no locks and allow no dirty reads here, unlike SQL Server.
            if (x.Is("WITH") && i + 1 < s.Count && s[i + 1].K == K.LP)
            {
                int j = Close(s, i + 1);
                bool options = j > i + 3 && s[i + 3].K == K.Op && s[i + 3].S == "=";
                bool hints = s[i + 2].Is("NOLOCK", "READUNCOMMITTED", "UPDLOCK", "ROWLOCK", "HOLDLOCK", "READPAST", "TABLOCK", "TABLOCKX", "PAGLOCK", "XLOCK", "NOWAIT", "INDEX");
                if (options || hints) { i = j; continue; }
            }
            if (x.K == K.Str && t.Count > 0 && t[^1].Is("AS")) { t.Add(new Tok(K.Ident, x.S)); continue; }
            t.Add(x);
        }
        return t;
    }

    // ---------------------------------------------------------------- expressions
    /// <summary>Rewrites functions, TOP, APPLY and literals at every level of parentheses.</summary>
    static List<Tok> Expr(List<Tok> t)
    {
        var o = new List<Tok>();
        bool onTrue = false;
        for (int i = 0; i < t.Count; i++)
        {
            var x = t[i];
            if (x.K == K.LP)
            {
                int j = Close(t, i);
                o.Add(x);
                o.AddRange(Expr(t.GetRange(i + 1, j - i - 1)));
                o.Add(t[j]);
                i = j;
                if (onTrue)
                {
                    if (i + 1 < t.Count && t[i + 1].Is("AS")) o.Add(t[++i]);
                    if (i + 1 < t.Count && t[i + 1].IsName && !t[i + 1].Is("ON", "WHERE", "JOIN", "LEFT", "INNER", "CROSS", "OUTER", "GROUP", "ORDER")) o.Add(t[++i]);
                    o.AddRange(Ws("ON TRUE"));
                    onTrue = false;
                }
                continue;
            }
            if (x.K == K.Word && i + 1 < t.Count && t[i + 1].K == K.LP)
            {
                int j = Close(t, i + 1);
                bool window = j + 1 < t.Count && t[j + 1].Is("OVER");
                var rep = window ? null : Func(x.S.ToUpperInvariant(), t.GetRange(i + 2, j - i - 2));
                if (rep != null) { o.AddRange(rep); i = j; continue; }
            }
            if (x.Is("LIKE") && ClassPattern(t, i + 1))
            {
                // A pattern with [...] classes: SIMILAR TO takes them (and %, _), on the name before as text.
                int end = o.Count - (o.Count > 0 && o[^1].Is("NOT") ? 1 : 0), start = end - 1;
                while (start >= 2 && o[start - 1].K == K.Dot) start -= 2;
                if (start >= 0 && (o[start].IsName || o[start].K == K.Str))
                {
                    o.InsertRange(end, new[] { RP, W("::text") });
                    o.Insert(start, LP);
                    o.AddRange(Ws("SIMILAR TO"));
                    continue;
                }
            }
            if (x.Is("CROSS") && i + 1 < t.Count && t[i + 1].Is("APPLY")) { o.AddRange(Ws("CROSS JOIN LATERAL")); i++; continue; }
            if (x.Is("OUTER") && i + 1 < t.Count && t[i + 1].Is("APPLY")) { o.AddRange(Ws("LEFT JOIN LATERAL")); i++; onTrue = true; continue; }
            if (x.K == K.Str && ((o.Count > 0 && o[^1].K == K.Op && o[^1].S == "+") || (i + 1 < t.Count && t[i + 1].K == K.Op && t[i + 1].S == "+")))
            {
                o.AddRange(new[] { LP, x, W("::text"), RP });
                continue;
            }
            o.Add(x);
        }
        return OrderBy(Top(o));
    }

    /// <summary>SQL Server sorts NULL first in ascending order and last in descending order.</summary>
    static List<Tok> OrderBy(List<Tok> t)
    {
        int ob = At0(t, 0, "ORDER");
        if (ob < 0 || ob + 1 >= t.Count || !t[ob + 1].Is("BY")) return t;
        int end = At0(t, ob + 2, "OFFSET", "LIMIT", "FETCH", "UNION", "EXCEPT", "INTERSECT", "RETURNING", "FOR", "OPTION");
        if (end < 0) end = t.Count;
        var items = Split(t, ob + 2, end);
        if (items.Any(i => i.Count == 0 || i.Any(x => x.Is("NULLS")))) return t;
        foreach (var i in items) i.AddRange(Ws(i[^1].Is("DESC") ? "NULLS LAST" : "NULLS FIRST"));
        return t.Take(ob + 2).Concat(Join(items, Comma)).Concat(t.Skip(end)).ToList();
    }

    /// <summary>SELECT [DISTINCT] TOP n … becomes SELECT … LIMIT n, at the end of that SELECT.</summary>
    static List<Tok> Top(List<Tok> t)
    {
        for (int d = 0, i = 0; i < t.Count; i++)
        {
            if (t[i].K == K.LP) d++;
            else if (t[i].K == K.RP) d--;
            if (d != 0 || !t[i].Is("SELECT")) continue;
            int k = i + 1;
            if (k < t.Count && t[k].Is("DISTINCT", "ALL")) k++;
            if (k >= t.Count || !t[k].Is("TOP")) continue;
            int end = k + 2;
            List<Tok> n = t[k + 1].K == K.LP ? t.GetRange(k + 1, (end = Close(t, k + 1) + 1) - k - 1) : new List<Tok> { t[k + 1] };
            // PERCENT and WITH TIES are dropped. TOP 10 PERCENT therefore gives at most 10 rows,
            // and rows tied with the last one are cut. SQL Server instead gives 10 percent of the
            // rows and, with WITH TIES, every tied row.
            if (end < t.Count && t[end].Is("PERCENT")) end++;
            if (end + 1 < t.Count && t[end].Is("WITH") && t[end + 1].Is("TIES")) end += 2;
            t.RemoveRange(k, end - k);
            int stop = At0(t, k, "UNION", "EXCEPT", "INTERSECT");
            t.InsertRange(stop < 0 ? t.Count : stop, new[] { W("LIMIT") }.Concat(n));
        }
        return t;
    }

    /// <summary>A LIKE pattern that is, or is made from, a string with a [...] class.</summary>
    static bool ClassPattern(List<Tok> t, int j) =>
        j < t.Count && (t[j].K == K.Str ? t[j].S.Contains('[')
            : t[j].K == K.Word && j + 1 < t.Count && t[j + 1].K == K.LP && t.GetRange(j + 2, Close(t, j + 1) - j - 2).Any(x => x.K == K.Str && x.S.Contains('[')));

    static List<Tok> Call(string name, params List<Tok>[] args)
    {
        var r = new List<Tok> { W(name), LP };
        r.AddRange(Join(args, Comma));
        r.Add(RP);
        return r;
    }

    static List<Tok> Str(string s) => new() { new Tok(K.Str, s) };

    /// <summary>A date argument: SQL Server reads a number as days since 1900-01-01.</summary>
    static List<Tok> DateArg(List<Tok> a) =>
        a.Count == 1 && a[0].K == K.Num
            ? Ws($"( timestamp '1900-01-01' + interval '1 day' * {a[0].S} )").ToList()
            : Expr(a);

    static List<Tok> Func(string name, List<Tok> inner)
    {
        var args = Split(inner, 0, inner.Count);
        switch (name)
        {
            case "IIF" when args.Count == 3:
                return new[] { LP, W("CASE"), W("WHEN") }.Concat(Expr(args[0])).Append(W("THEN")).Concat(Expr(args[1]))
                    .Append(W("ELSE")).Concat(Expr(args[2])).Concat(new[] { W("END"), RP }).ToList();
            case "COUNT":
                return new[] { W("CAST"), LP, W("COUNT"), LP }.Concat(Expr(inner)).Concat(new[] { RP, W("AS"), W("integer"), RP }).ToList();
            case "CAST":
            case "TRY_CAST":
            case "TRY_PARSE":
                {
                    int a = -1;
                    for (int d = 0, i = 0; i < inner.Count; i++)
                    {
                        if (inner[i].K == K.LP) d++; else if (inner[i].K == K.RP) d--;
                        else if (d == 0 && inner[i].Is("AS")) a = i;
                    }
                    if (a < 0) return null;
                    return Cast(Expr(inner.GetRange(0, a)), inner.GetRange(a + 1, inner.Count - a - 1), name != "CAST");
                }
            case "CONVERT":
            case "TRY_CONVERT":
                {
                    var value = Expr(args[1]);
                    // The style argument is used only when the target is a text type. For
                    // CONVERT(datetime, s, 103) it is ignored here, unlike SQL Server, which reads
                    // s by that style.
                    if (args.Count > 2 && IsText(args[0]))
                        value = Call("tsql_format", value, Expr(args[2]));
                    return Cast(value, args[0], name != "CONVERT");
                }
            case "DATEADD" when args.Count == 3:
                return Call("dateadd", Str(args[0][0].S.ToLowerInvariant()), Expr(args[1]), DateArg(args[2]));
            case "DATEDIFF" when args.Count == 3:
                return Call("datediff", Str(args[0][0].S.ToLowerInvariant()), DateArg(args[1]), DateArg(args[2]));
            case "DATEPART" when args.Count == 2:
                return Call("datepart", Str(args[0][0].S.ToLowerInvariant()), DateArg(args[1]));
            case "CHAR" or "NCHAR" when args.Count == 1:
                return Call("chr", Expr(args[0]));
        }
        return null;
    }

    static bool IsText(List<Tok> type) => type.Count > 0 && type[0].Is("VARCHAR", "NVARCHAR", "CHAR", "NCHAR", "TEXT", "NTEXT");

    static List<Tok> Cast(List<Tok> value, List<Tok> type, bool tryParse)
    {
        if (type.Count > 0 && type[0].Is("UNIQUEIDENTIFIER")) return Call("tsql_uuid", value);
        if (tryParse) value = Call("tsql_try_numeric", new[] { W("CAST"), LP }.Concat(value).Concat(Ws("AS text )")).ToList());
        return new[] { W("CAST"), LP }.Concat(value).Append(W("AS")).Concat(MapType(type, false)).Append(RP).ToList();
    }

    /// <summary>SQL Server type → PostgreSQL type. Text columns become citext, so that they compare
    /// without regard to case as SQL Server's default collation does.</summary>
    static List<Tok> MapType(List<Tok> type, bool column)
    {
        string name = type[0].S.ToLowerInvariant();
        var args = type.Skip(1).Where(x => x.K != K.LP && x.K != K.RP).ToList();
        bool max = args.Any(a => a.Is("MAX"));
        // tinyint becomes smallint, which also takes negatives and values over 255 that SQL
        // Server's tinyint rejects. float ignores its (n), so float(24), a 4-byte real in SQL
        // Server, becomes double precision. rowversion and timestamp become plain bytea, unlike
        // SQL Server, which fills them on each insert and update.
        string r = name switch
        {
            "varchar" or "nvarchar" or "char" or "nchar" or "text" or "ntext" or "sysname" or "xml" =>
                column ? "citext" : (max || args.Count == 0 ? "text" : $"varchar({args[0].S})"),
            "int" or "integer" => "integer",
            "bigint" => "bigint",
            "smallint" or "tinyint" => "smallint",
            "bit" => "boolean",
            "decimal" or "numeric" or "dec" => args.Count == 0 ? "numeric(18,0)" : $"numeric({string.Join(",", args.Where(a => a.K == K.Num).Select(a => a.S))})",
            "money" => "numeric(19,4)",
            "smallmoney" => "numeric(10,4)",
            "float" => "double precision",
            "real" => "real",
            "datetime" or "smalldatetime" or "datetime2" => "timestamp",
            "date" => "date",
            "time" => "time",
            "datetimeoffset" => "timestamptz",
            "uniqueidentifier" => "uuid",
            "varbinary" or "binary" or "image" or "rowversion" or "timestamp" => "bytea",
            "sql_variant" => "text",
            _ => null
        };
        return r == null ? type : Ws(r).ToList();
    }

    // ---------------------------------------------------------------- DML
    /// <summary>WITH c AS (SELECT … FROM t …) DELETE FROM c WHERE w deletes the rows of t that c
    /// names: c also selects t's ctid, and DELETE FROM t WHERE ctid IN (SELECT it FROM c WHERE w).</summary>
    static List<Tok> DeleteFromCte(List<Tok> t)
    {
        if (t.Count < 8 || !t[1].IsName || !t[2].Is("AS") || t[3].K != K.LP) return t;
        int close = Close(t, 3);
        if (close + 2 >= t.Count || !t[close + 1].Is("DELETE")) return t;
        int target = t[close + 2].Is("FROM") ? close + 3 : close + 2;
        var cte = t.GetRange(4, close - 4);
        int from = At0(cte, 0, "FROM");
        if (target >= t.Count || !t[target].S.Equals(t[1].S, StringComparison.OrdinalIgnoreCase) || !cte[0].Is("SELECT") || from < 0) return t;
        var r = t.GetRange(0, 4).Concat(Ws("SELECT ctid AS tsql_ctid")).Append(Comma).Concat(cte.Skip(1)).Append(RP).ToList();
        r.AddRange(Ws("DELETE FROM").Append(cte[from + 1]).Concat(Ws("WHERE ctid IN ( SELECT tsql_ctid FROM")).Append(t[1]));
        r.AddRange(t.Skip(target + 1));
        r.Add(RP);
        return r;
    }

    /// <summary>OUTPUT INSERTED.x … becomes RETURNING x at the end of the statement.</summary>
    static List<Tok> Output(List<Tok> t)
    {
        int o = At0(t, 0, "OUTPUT");
        if (o < 0) return t;
        int end = At0(t, o + 1, "FROM", "WHERE", "VALUES", "SELECT", "DEFAULT", "INTO");
        if (end < 0) end = t.Count;
        var cols = t.GetRange(o + 1, end - o - 1);
        for (int i = cols.Count - 2; i >= 0; i--)
            if (cols[i].Is("INSERTED", "DELETED") && cols[i + 1].K == K.Dot) cols.RemoveRange(i, 2);
        t.RemoveRange(o, end - o);
        t.Add(W("RETURNING"));
        t.AddRange(cols);
        return t;
    }

    /// <summary>UPDATE a SET … FROM a JOIN b ON c WHERE w → UPDATE a SET … FROM b WHERE c AND (w);
    /// SET targets lose their table prefix.</summary>
    static List<Tok> Update(List<Tok> t)
    {
        int set = At0(t, 1, "SET");
        if (set < 0) return t;
        int ret = At0(t, set, "RETURNING"), end = ret < 0 ? t.Count : ret;
        int from = At0(t, set, "FROM"), where = At0(t, from < 0 ? set : from, "WHERE");
        if (from >= end) from = -1;
        if (where >= end) where = -1;
        var target = t.GetRange(1, set - 1);
        var assigns = Assigns(t, set + 1, from >= 0 ? from : where >= 0 ? where : end);
        var items = new List<(List<Tok> lead, List<Tok> item, List<Tok> on)>();
        var conds = new List<List<Tok>>();
        if (from >= 0)
        {
            items = FromItems(t.GetRange(from + 1, (where >= 0 ? where : end) - from - 1));
            // The target named again in FROM (by alias, or by its table under an alias of its own) is the row being updated.
            bool Named(Tok x) => x.S.Equals(target[0].S, StringComparison.OrdinalIgnoreCase);
            int k = target.Count != 1 ? -1 : items.FindIndex(f => f.item.Count > 0 && Named(f.item[^1]));
            if (k < 0 && target.Count == 1 && items.Count(f => f.item.Count > 0 && Named(f.item[0])) == 1) k = items.FindIndex(f => f.item.Count > 0 && Named(f.item[0]));
            if (k >= 0)
            {
                target = items[k].item;
                if (items[k].on.Count > 0) conds.Add(items[k].on);
                items.RemoveAt(k);
                if (k == 0 && items.Count > 0)
                {
                    if (items[0].on.Count > 0) conds.Add(items[0].on);
                    items[0] = (new List<Tok>(), items[0].item, new List<Tok>());
                }
            }
        }
        var r = new List<Tok> { t[0] };
        r.AddRange(target);
        r.Add(W("SET"));
        r.AddRange(Join(assigns, Comma));
        if (items.Count > 0)
        {
            r.Add(W("FROM"));
            foreach (var f in items)
            {
                r.AddRange(f.lead);
                r.AddRange(f.item);
                if (f.on.Count > 0) { r.Add(W("ON")); r.AddRange(f.on); }
            }
        }
        if (where >= 0) conds.Add(t.GetRange(where + 1, end - where - 1));
        if (conds.Count > 0)
        {
            r.Add(W("WHERE"));
            r.AddRange(Join(conds.Select(c => new[] { LP }.Concat(c).Append(RP).ToList()), W("AND")));
        }
        r.AddRange(t.GetRange(end, t.Count - end));
        return r;
    }

    /// <summary>The SET assignments in t[from..to), their targets without a table prefix.</summary>
    static List<List<Tok>> Assigns(List<Tok> t, int from, int to)
    {
        var assigns = Split(t, from, to);
        foreach (var a in assigns)
            while (a.Count > 3 && a[0].IsName && a[1].K == K.Dot && a[2].IsName) a.RemoveRange(0, 2);
        return assigns;
    }

    /// <summary>MERGE t AS a … WHEN MATCHED THEN UPDATE SET a.x = … → MERGE INTO t AS a … UPDATE SET x = ….</summary>
    static List<Tok> Merge(List<Tok> t)
    {
        if (!t[1].Is("INTO")) t.Insert(1, W("INTO"));
        int set = At0(t, 2, "SET");
        if (set < 0) return t;
        int end = At0(t, set, "WHEN");
        if (end < 0) end = t.Count;
        return t.Take(set + 1).Concat(Join(Assigns(t, set + 1, end), Comma)).Concat(t.Skip(end)).ToList();
    }

    /// <summary>Splits a FROM list into items: the joining words before, the table and alias, and the ON condition.</summary>
    static List<(List<Tok> lead, List<Tok> item, List<Tok> on)> FromItems(List<Tok> t)
    {
        var r = new List<(List<Tok> lead, List<Tok> item, List<Tok> on)>();
        var lead = new List<Tok>();
        var item = new List<Tok>();
        var on = new List<Tok>();
        bool inOn = false;
        for (int d = 0, i = 0; i < t.Count; i++)
        {
            var x = t[i];
            if (x.K == K.LP) d++;
            if (x.K == K.RP) d--;
            bool joinWord = d == 0 && (x.K == K.Comma || x.Is("JOIN", "INNER", "LEFT", "RIGHT", "FULL", "CROSS") || (x.Is("OUTER") && !inOn && item.Count == 0));
            if (joinWord && (item.Count > 0 || x.K == K.Comma))
            {
                r.Add((lead, item, on));
                lead = new List<Tok>(); item = new List<Tok>(); on = new List<Tok>(); inOn = false;
            }
            if (joinWord) { lead.Add(x); continue; }
            if (d == 0 && x.Is("ON")) { inOn = true; continue; }
            (inOn ? on : item).Add(x);
        }
        if (item.Count > 0) r.Add((lead, item, on));
        return r;
    }

    // ---------------------------------------------------------------- DDL
    static bool ConstraintStart(Tok x) => x.Is("CONSTRAINT", "PRIMARY", "UNIQUE", "FOREIGN", "CHECK", "INDEX");

    static List<Tok> CreateTable(List<Tok> t)
    {
        int lp = t.FindIndex(x => x.K == K.LP);
        int rp = Close(t, lp);
        var elems = new List<List<Tok>>();
        foreach (var e in Split(t, lp + 1, rp))
        {
            if (e.Count == 0) continue;
            if (ConstraintStart(e[0])) { elems.Add(Constraint(e)); continue; }
            // A table constraint written after a column without a comma.
            int c = -1;
            for (int i = 1; i < e.Count && c < 0; i++)
                if (e[i].Is("CONSTRAINT") && i + 2 < e.Count && e[i + 2].Is("PRIMARY", "UNIQUE", "FOREIGN") && e.Skip(i + 2).Take(4).Any(x => x.K == K.LP)) c = i;
            if (c > 0) { elems.Add(Column(e.GetRange(0, c))); elems.Add(Constraint(e.GetRange(c, e.Count - c))); }
            else elems.Add(Column(e));
        }
        var r = t.GetRange(0, lp);
        r.Add(LP);
        r.AddRange(Join(elems, Comma));
        r.Add(RP);
        return r;
    }

    static List<Tok> Column(List<Tok> e)
    {
        int typeEnd = e.Count > 2 && e[2].K == K.LP ? Close(e, 2) + 1 : Math.Min(2, e.Count);
        var r = new List<Tok> { e[0] };
        if (e.Count > 1) r.AddRange(MapType(e.GetRange(1, typeEnd - 1), true));
        for (int i = typeEnd; i < e.Count; i++)
        {
            var x = e[i];
            if (x.Is("CLUSTERED", "NONCLUSTERED", "ROWGUIDCOL")) continue;
            if (x.Is("NOT") && i + 2 < e.Count && e[i + 1].Is("FOR") && e[i + 2].Is("REPLICATION")) { i += 2; continue; }
            if (x.Is("IDENTITY"))
            {
                var seed = new List<string> { "1", "1" };
                if (i + 1 < e.Count && e[i + 1].K == K.LP) { int j = Close(e, i + 1); seed = Split(e, i + 2, j).Select(Emit).ToList(); i = j; }
                // GENERATED BY DEFAULT accepts explicit values in an INSERT at any time, unlike a
                // SQL Server identity column, which rejects them unless IDENTITY_INSERT is ON for
                // the table.
                r.AddRange(Ws($"GENERATED BY DEFAULT AS IDENTITY ( START WITH {seed[0]} INCREMENT BY {seed[^1]} )"));
                continue;
            }
            r.Add(x);
        }
        return r;
    }

    static List<Tok> Constraint(List<Tok> e)
    {
        var r = new List<Tok>();
        for (int i = 0; i < e.Count; i++)
        {
            var x = e[i];
            if (x.Is("CLUSTERED", "NONCLUSTERED")) continue;
            if (x.K == K.LP && r.Count > 0 && r[^1].Is("KEY", "UNIQUE"))
            {
                int j = Close(e, i);
                r.Add(x);
                r.AddRange(e.GetRange(i + 1, j - i - 1).Where(c => !c.Is("ASC", "DESC")));
                r.Add(e[j]);
                i = j;
                continue;
            }
            r.Add(x);
        }
        return r;
    }

    static List<Tok> AlterTable(List<Tok> t)
    {
        int a = 3;
        if (a < t.Count && t[a].Is("WITH") && a + 1 < t.Count && t[a + 1].Is("CHECK", "NOCHECK")) t.RemoveRange(a, 2);
        if (a >= t.Count) return t;
        var head = t.GetRange(0, a);
        if (t[a].Is("NOCHECK", "CHECK") && a + 1 < t.Count && t[a + 1].Is("CONSTRAINT")) return null;
        var actions = new List<List<Tok>>();
        if (t[a].Is("ADD"))
        {
            foreach (var e in Split(t, a + 1, t.Count))
            {
                if (e.Count == 0) continue;
                int fo = At0(e, 0, "FOR");
                if (e[0].Is("CONSTRAINT") && e.Count > 2 && e[2].Is("DEFAULT") && fo > 0)
                    actions.Add(Ws("ALTER COLUMN").Append(e[fo + 1]).Concat(Ws("SET DEFAULT")).Concat(e.GetRange(3, fo - 3)).ToList());
                else if (ConstraintStart(e[0])) actions.Add(new[] { W("ADD") }.Concat(Constraint(e)).ToList());
                else actions.Add(Ws("ADD COLUMN").Concat(Column(e)).ToList());
            }
        }
        else if (t[a].Is("ALTER") && a + 2 < t.Count && t[a + 1].Is("COLUMN"))
        {
            var col = t[a + 2];
            var rest = t.GetRange(a + 3, t.Count - a - 3);
            int typeEnd = rest.Count > 1 && rest[1].K == K.LP ? Close(rest, 1) + 1 : 1;
            var type = MapType(rest.GetRange(0, typeEnd), true);
            actions.Add(Ws("ALTER COLUMN").Append(col).Append(W("TYPE")).Concat(type).Append(W("USING")).Append(col).Append(W("::")).Concat(type).ToList());
            int nn = rest.FindIndex(typeEnd, x => x.Is("NULL"));
            if (nn >= 0) actions.Add(Ws("ALTER COLUMN").Append(col).Concat(Ws(rest[nn - 1].Is("NOT") ? "SET NOT NULL" : "DROP NOT NULL")).ToList());
        }
        else if (t[a].Is("DROP") && a + 1 < t.Count && t[a + 1].Is("COLUMN"))
        {
            foreach (var e in Split(t, a + 2, t.Count)) actions.Add(Ws("DROP COLUMN").Concat(e).ToList());
        }
        else if (t[a].Is("DROP") && a + 2 < t.Count && t[a + 1].Is("CONSTRAINT") && t[a + 2].S.StartsWith("DF__" + t[2].S + "__", StringComparison.OrdinalIgnoreCase))
            // A default is named DF__table__column (setup.sql's sys.default_constraints).
            actions.Add(Ws("ALTER COLUMN").Append(new Tok(K.Ident, t[a + 2].S.Substring(t[2].S.Length + 6))).Concat(Ws("DROP DEFAULT")).ToList());
        else return t.Select(x => x).Where(x => !x.Is("CLUSTERED", "NONCLUSTERED")).ToList();
        return head.Concat(Join(actions, Comma)).ToList();
    }

    static List<Tok> DropIndex(List<Tok> t)
    {
        int on = At0(t, 2, "ON");
        if (on > 0) return t.GetRange(0, on);
        if (t.Count >= 5 && t[3].K == K.Dot) return new List<Tok> { t[0], t[1], t[4] };
        return t;
    }
}
