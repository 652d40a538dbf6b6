// Stand-in for the Jet OLE DB provider: turns the Access SQL that the application writes into
// SQLite SQL (only what the code reaches), and gives SQLite the Access functions it calls.
// Yes/No values are stored as -1/0 and dates as 'yyyy-MM-dd HH:mm:ss' text, as the schema in
// App_Data declares them (BIT, DATETIME), so Mono.Data.Sqlite reads them back as Boolean and DateTime.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal static class JetSql
    {
        internal const string IsoFormat = "yyyy-MM-dd HH:mm:ss";
        private static readonly CultureInfo US = new CultureInfo("en-US");
        private static readonly string[] LiteralDateFormats = { "MMM dd, yyyy hh:mm tt", "MMM dd, yyyy", "MMM d, yyyy h:mm tt", "MMM d, yyyy" };
        private static readonly HashSet<string> Functions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "iif", "switch", "isnull", "format", "now", "date", "day", "month", "year", "hour", "minute",
            "datepart", "cdate", "mid", "instr", "len", "left", "right", "cstr", "cint", "cdbl"
        };
        private static readonly string[] ArithmeticOps = { "+", "-", "*", "/", "\\" };
        private static bool registered;

        private enum Kind { Space, Str, Num, Word, Op }

        private sealed class Tok
        {
            public Kind Kind;
            public string Text;
            public Tok(Kind kind, string text) { Kind = kind; Text = text; }
        }

        // ---------------------------------------------------------------- translation

        public static string Translate(string sql)
        {
            // Now() + n is a date n days later, as jet_now(n).
            sql = Regex.Replace(sql, @"\bnow\(\)\s*\+\s*(\d+)", "now($1)", RegexOptions.IgnoreCase);
            List<Tok> toks = Tokenize(sql);
            for (int i = 0; i < toks.Count; i++)
            {
                Tok t = toks[i];
                if (t.Kind == Kind.Str)
                {
                    t.Text = DateLiteral(t.Text);
                }
                else if (t.Kind == Kind.Word)
                {
                    string lower = t.Text.ToLowerInvariant();
                    bool call = NextSolid(toks, i) is Tok n && n.Text == "(";
                    if (lower == "true" && !call) t.Text = "-1";
                    else if (lower == "false" && !call) t.Text = "0";
                    else if (lower == "@@identity") t.Text = "last_insert_rowid()";
                    else if (call && Functions.Contains(lower)) t.Text = "jet_" + lower;
                    else if ((lower == "insert" || lower == "update" || lower == "delete") && PreviousSolid(toks, i) != null)
                        t.Text = "[" + t.Text + "]";
                    else if (lower.EndsWith(".group")) // Jet takes a qualified M.Group; SQLite needs M.[Group]
                        t.Text = t.Text.Substring(0, t.Text.Length - 5) + "[" + t.Text.Substring(t.Text.Length - 5) + "]";
                }
                else if (t.Kind == Kind.Op && t.Text == ";")
                {
                    for (int j = i + 1; j < toks.Count; j++)
                    {
                        if (toks[j].Kind != Kind.Space)
                            throw new InvalidOperationException("Characters found after end of SQL statement.");
                    }
                }
            }
            CastDateParts(toks);
            RewriteConcatenation(toks, "+");
            RewriteConcatenation(toks, "&");
            string result = Join(toks, 0, toks.Count);
            return RewriteUpdateJoin(result);
        }

        private static List<Tok> Tokenize(string sql)
        {
            List<Tok> toks = new List<Tok>();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                int start = i;
                if (char.IsWhiteSpace(c))
                {
                    while (i < sql.Length && char.IsWhiteSpace(sql[i])) i++;
                    toks.Add(new Tok(Kind.Space, sql.Substring(start, i - start)));
                }
                else if (c == '\'' || c == '"')
                {
                    StringBuilder sb = new StringBuilder();
                    i++;
                    while (i < sql.Length)
                    {
                        if (sql[i] == c)
                        {
                            if (i + 1 < sql.Length && sql[i + 1] == c) { sb.Append(c); i += 2; continue; }
                            break;
                        }
                        sb.Append(sql[i++]);
                    }
                    i++;
                    toks.Add(new Tok(Kind.Str, Quote(sb.ToString())));
                }
                else if (c == '#')
                {
                    int end = sql.IndexOf('#', i + 1);
                    DateTime d;
                    string body = end > i ? sql.Substring(i + 1, end - i - 1).Trim() : string.Empty;
                    if (end < 0 || !DateTime.TryParse(body, US, DateTimeStyles.None, out d))
                        throw new InvalidOperationException("Syntax error in date in query expression '" + sql.Substring(i) + "'.");
                    toks.Add(new Tok(Kind.Str, Quote(d.ToString(IsoFormat, CultureInfo.InvariantCulture))));
                    i = end + 1;
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < sql.Length && char.IsDigit(sql[i + 1])))
                {
                    while (i < sql.Length && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                    toks.Add(new Tok(Kind.Num, sql.Substring(start, i - start)));
                }
                else if (char.IsLetter(c) || c == '_' || c == '@' || c == '[')
                {
                    // A word: names joined by dots, each plain or in brackets, e.g. U.[Name].
                    while (i < sql.Length)
                    {
                        if (sql[i] == '[')
                        {
                            int close = sql.IndexOf(']', i);
                            i = close < 0 ? sql.Length : close + 1;
                        }
                        else
                        {
                            while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@')) i++;
                        }
                        if (i + 1 < sql.Length && sql[i] == '.' && (char.IsLetter(sql[i + 1]) || sql[i + 1] == '[' || sql[i + 1] == '_' || sql[i + 1] == '*'))
                        {
                            i++;
                            if (sql[i] == '*') { i++; break; }
                            continue;
                        }
                        break;
                    }
                    toks.Add(new Tok(Kind.Word, sql.Substring(start, i - start)));
                }
                else
                {
                    string two = i + 1 < sql.Length ? sql.Substring(i, 2) : string.Empty;
                    int len = (two == "<>" || two == "<=" || two == ">=" || two == "||") ? 2 : 1;
                    toks.Add(new Tok(Kind.Op, sql.Substring(i, len)));
                    i += len;
                }
            }
            return toks;
        }

        private static string Quote(string text)
        {
            return "'" + text.Replace("'", "''") + "'";
        }

        private static string Unquote(string literal)
        {
            return literal.Substring(1, literal.Length - 2).Replace("''", "'");
        }

        // The dates that DateFunctions.ConvertDtFormat writes ('Mar 05, 2024 02:30 PM') are stored
        // and compared as ISO text.
        private static string DateLiteral(string literal)
        {
            string text = Unquote(literal).Trim();
            DateTime d;
            if (text.Length >= 11 && char.IsLetter(text[0])
                && DateTime.TryParseExact(text, LiteralDateFormats, US, DateTimeStyles.None, out d))
            {
                return Quote(d.ToString(IsoFormat, CultureInfo.InvariantCulture));
            }
            return literal;
        }

        private static Tok NextSolid(List<Tok> toks, int i)
        {
            for (int j = i + 1; j < toks.Count; j++)
                if (toks[j].Kind != Kind.Space) return toks[j];
            return null;
        }

        private static Tok PreviousSolid(List<Tok> toks, int i)
        {
            for (int j = i - 1; j >= 0; j--)
                if (toks[j].Kind != Kind.Space) return toks[j];
            return null;
        }

        private static string Join(List<Tok> toks, int from, int to)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = from; i < to; i++) sb.Append(toks[i].Text);
            return sb.ToString();
        }

        private static int SkipSpace(List<Tok> toks, int i, int step)
        {
            while (i >= 0 && i < toks.Count && toks[i].Kind == Kind.Space) i += step;
            return i;
        }

        // Start index of the primary (literal, name, call or bracketed group) ending at index end.
        private static int PrimaryStart(List<Tok> toks, int end)
        {
            if (end < 0) return -1;
            Tok t = toks[end];
            if (t.Kind == Kind.Op && t.Text == ")")
            {
                int depth = 0;
                for (int j = end; j >= 0; j--)
                {
                    if (toks[j].Text == ")" && toks[j].Kind == Kind.Op) depth++;
                    else if (toks[j].Text == "(" && toks[j].Kind == Kind.Op && --depth == 0)
                    {
                        int before = SkipSpace(toks, j - 1, -1);
                        return before >= 0 && toks[before].Kind == Kind.Word && IsCallName(toks[before].Text) ? before : j;
                    }
                }
                return -1;
            }
            return t.Kind == Kind.Op ? -1 : end;
        }

        // End index of the primary starting at index start.
        private static int PrimaryEnd(List<Tok> toks, int start)
        {
            if (start >= toks.Count) return -1;
            Tok t = toks[start];
            int open = -1;
            if (t.Kind == Kind.Op && t.Text == "(") open = start;
            else if (t.Kind == Kind.Word)
            {
                int next = SkipSpace(toks, start + 1, 1);
                if (next < toks.Count && toks[next].Text == "(" && IsCallName(t.Text)) open = next;
                else return start;
            }
            else if (t.Kind == Kind.Op) return -1;
            else return start;
            int depth = 0;
            for (int j = open; j < toks.Count; j++)
            {
                if (toks[j].Kind != Kind.Op) continue;
                if (toks[j].Text == "(") depth++;
                else if (toks[j].Text == ")" && --depth == 0) return j;
            }
            return -1;
        }

        private static bool IsCallName(string word)
        {
            string lower = word.ToLowerInvariant();
            return lower != "in" && lower != "and" && lower != "or" && lower != "not" && lower != "on"
                && lower != "where" && lower != "values" && lower != "select" && lower != "from" && lower != "exists";
        }

        private static bool IsArithmetic(Tok t)
        {
            return t.Kind == Kind.Op && Array.IndexOf(ArithmeticOps, t.Text) >= 0
                || t.Kind == Kind.Word && t.Text.Equals("mod", StringComparison.OrdinalIgnoreCase);
        }

        // Rewrites "a & b" as jet_cat(a, b) and the string "a + b" as jet_plus(a, b). For "&" the
        // operands take in the arithmetic around them, which binds tighter in Access; "+" is taken as
        // concatenation only where a string literal or another concatenation stands beside it.
        private static void RewriteConcatenation(List<Tok> toks, string op)
        {
            for (int i = 0; i < toks.Count; i++)
            {
                if (toks[i].Kind != Kind.Op || toks[i].Text != op) continue;
                int leftEnd = SkipSpace(toks, i - 1, -1);
                int leftStart = PrimaryStart(toks, leftEnd);
                int rightStart = SkipSpace(toks, i + 1, 1);
                int rightEnd = PrimaryEnd(toks, rightStart);
                if (leftStart < 0 || rightEnd < 0) continue;
                if (op == "+")
                {
                    if (!IsStringy(toks[leftStart]) && !IsStringy(toks[rightStart])) continue;
                    if (toks[leftStart].Kind == Kind.Num || toks[rightStart].Kind == Kind.Num) continue;
                }
                else
                {
                    while (true)
                    {
                        int before = SkipSpace(toks, leftStart - 1, -1);
                        if (before < 0 || !IsArithmetic(toks[before])) break;
                        int prev = SkipSpace(toks, before - 1, -1);
                        int start = PrimaryStart(toks, prev);
                        if (start < 0)
                        {
                            if (toks[before].Text == "-") leftStart = before;
                            break;
                        }
                        leftStart = start;
                    }
                    if (toks[rightStart].Text == "-")
                    {
                        int end = PrimaryEnd(toks, SkipSpace(toks, rightStart + 1, 1));
                        if (end < 0) continue;
                        rightEnd = end;
                    }
                    while (true)
                    {
                        int after = SkipSpace(toks, rightEnd + 1, 1);
                        if (after >= toks.Count || !IsArithmetic(toks[after])) break;
                        int end = PrimaryEnd(toks, SkipSpace(toks, after + 1, 1));
                        if (end < 0) break;
                        rightEnd = end;
                    }
                }
                // The operands are rewritten first, so that an operator inside a call such as
                // Switch(..., '0' & Hour(x)) is not left in the joined text.
                List<Tok> left = toks.GetRange(leftStart, leftEnd - leftStart + 1), right = toks.GetRange(rightStart, rightEnd - rightStart + 1);
                RewriteConcatenation(left, op);
                RewriteConcatenation(right, op);
                string call = (op == "&" ? "jet_cat(" : "jet_plus(") + Join(left, 0, left.Count) + ", "
                    + Join(right, 0, right.Count) + ")";
                toks.RemoveRange(leftStart, rightEnd - leftStart + 1);
                toks.Insert(leftStart, new Tok(Kind.Word, call));
                i = leftStart;
            }
        }

        // Day, Month, Year, Hour, Minute and DatePart give numbers that Jet compares with
        // text as numbers (DatePart('ww', Now()) = Left([Name], 2)); CAST(... AS NUMERIC) gives the
        // call the numeric affinity that makes SQLite do the same.
        private static void CastDateParts(List<Tok> toks)
        {
            for (int i = toks.Count - 1; i >= 0; i--)
            {
                string t = toks[i].Text.ToLowerInvariant();
                if (toks[i].Kind != Kind.Word || !(t == "jet_day" || t == "jet_month" || t == "jet_year" || t == "jet_hour"
                    || t == "jet_minute" || t == "jet_datepart")) continue;
                int end = PrimaryEnd(toks, i);
                if (end < 0) continue;
                toks.InsertRange(end + 1, new[] { new Tok(Kind.Space, " "), new Tok(Kind.Word, "AS"), new Tok(Kind.Space, " "), new Tok(Kind.Word, "NUMERIC"), new Tok(Kind.Op, ")") });
                toks.InsertRange(i, new[] { new Tok(Kind.Word, "CAST"), new Tok(Kind.Op, "(") });
            }
        }

        private static bool IsStringy(Tok t)
        {
            return t.Kind == Kind.Str || t.Kind == Kind.Word && (t.Text.StartsWith("jet_plus(") || t.Text.StartsWith("jet_cat("));
        }

        private static readonly Regex UpdateJoin = new Regex(
            @"^\s*update\s+(?<t>\w+)\s+inner\s+join\s+(?<j>\w+(\s+\w+)?)\s+on\s+(?<on>.+?)\s+set\s+(?<set>.+?)(\s+where\s+(?<w>.+))?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        // "Update A Inner Join B X on c Set A.f = X.g" becomes SQLite's "Update A Set f = X.g From B X Where c".
        private static string RewriteUpdateJoin(string sql)
        {
            Match m = UpdateJoin.Match(sql);
            if (!m.Success) return sql;
            string table = m.Groups["t"].Value;
            string set = Regex.Replace(m.Groups["set"].Value, @"(?<![\w.])" + Regex.Escape(table) + @"\.(?=\w+\s*=)", "", RegexOptions.IgnoreCase);
            string where = m.Groups["on"].Value + (m.Groups["w"].Success ? " And (" + m.Groups["w"].Value + ")" : "");
            return "Update " + table + " Set " + set + " From " + m.Groups["j"].Value + " Where " + where;
        }

        // ---------------------------------------------------------------- values and errors

        internal static object ToStored(object value)
        {
            if (value is bool) return (bool)value ? -1 : 0;
            if (value is DateTime) return ((DateTime)value).ToString(IsoFormat, CultureInfo.InvariantCulture);
            return value ?? DBNull.Value;
        }

        internal static Exception JetError(SqliteException ex)
        {
            // Mono puts the kind of error on a line of its own before SQLite's text.
            string message = ex.Message.Substring(ex.Message.LastIndexOf('\n') + 1);
            if (message.IndexOf("FOREIGN KEY constraint failed", StringComparison.OrdinalIgnoreCase) >= 0)
                return new InvalidOperationException("The record cannot be deleted or changed because table includes related records.", ex);
            if (message.IndexOf("UNIQUE constraint failed", StringComparison.OrdinalIgnoreCase) >= 0)
                return new InvalidOperationException("The changes you requested to the table were not successful because they would create duplicate values in the index, primary key, or relationship.", ex);
            // Any other SQLite error keeps SQLite's own text as the message, whereas Jet would
            // report it in its own wording; only the foreign-key and unique-constraint failures
            // are given Jet's messages.
            return new InvalidOperationException(message, ex);
        }

        internal static DateTime? ToDate(object value)
        {
            if (value == null || value is DBNull) return null;
            if (value is DateTime) return (DateTime)value;
            DateTime d;
            string text = Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
            if (DateTime.TryParseExact(text, new[] { IsoFormat, "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss.FFFFFFF" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
                || DateTime.TryParse(text, US, DateTimeStyles.None, out d))
                return d;
            return null;
        }

        internal static string Text(object value)
        {
            if (value == null || value is DBNull) return null;
            if (value is double) return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            if (value is bool) return (bool)value ? "True" : "False";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        internal static bool IsTrue(object value)
        {
            if (value == null || value is DBNull) return false;
            if (value is string)
            {
                double d;
                return double.TryParse((string)value, NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d != 0 : ((string)value).Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
        }

        internal static double? Number(object value)
        {
            if (value == null || value is DBNull) return null;
            if (value is string)
            {
                double d;
                return double.TryParse(((string)value).Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : (double?)null;
            }
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        internal static object Whole(double value)
        {
            return value == Math.Floor(value) && Math.Abs(value) < long.MaxValue ? (object)(long)value : value;
        }

        // ---------------------------------------------------------------- functions

        public static void RegisterFunctions()
        {
            lock (Functions)
            {
                if (registered) return;
                foreach (Type t in typeof(JetSql).GetNestedTypes(System.Reflection.BindingFlags.NonPublic))
                {
                    if (t.IsSubclassOf(typeof(SqliteFunction))) SqliteFunction.RegisterFunction(t);
                }
                registered = true;
            }
        }

        private abstract class Scalar : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Call(args) ?? DBNull.Value;
            }

            protected abstract object Call(object[] a);
        }

        [SqliteFunction(Name = "jet_cat", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class Cat : Scalar
        {
            protected override object Call(object[] a)
            {
                string l = Text(a[0]), r = Text(a[1]);
                return l == null && r == null ? null : (l ?? "") + (r ?? "");
            }
        }

        [SqliteFunction(Name = "jet_plus", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class Plus : Scalar
        {
            protected override object Call(object[] a)
            {
                if (a[0] is DBNull || a[1] is DBNull) return null;
                if (a[0] is string && a[1] is string) return (string)a[0] + (string)a[1];
                double? l = Number(a[0]), r = Number(a[1]);
                if (l.HasValue && r.HasValue) return Whole(l.Value + r.Value);
                return Text(a[0]) + Text(a[1]);
            }
        }

        [SqliteFunction(Name = "jet_iif", Arguments = 3, FuncType = FunctionType.Scalar)]
        private sealed class IIf : Scalar
        {
            protected override object Call(object[] a) { return IsTrue(a[0]) ? a[1] : a[2]; }
        }

        [SqliteFunction(Name = "jet_switch", Arguments = -1, FuncType = FunctionType.Scalar)]
        private sealed class Switch : Scalar
        {
            protected override object Call(object[] a)
            {
                for (int i = 0; i + 1 < a.Length; i += 2)
                    if (IsTrue(a[i])) return a[i + 1];
                return null;
            }
        }

        [SqliteFunction(Name = "jet_isnull", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class IsNull : Scalar
        {
            protected override object Call(object[] a) { return a[0] is DBNull || a[0] == null ? -1L : 0L; }
        }

        [SqliteFunction(Name = "jet_now", Arguments = -1, FuncType = FunctionType.Scalar)]
        private sealed class Now : Scalar
        {
            protected override object Call(object[] a) { return DateTime.Now.AddDays(a.Length > 0 ? Number(a[0]) ?? 0 : 0).ToString(IsoFormat, CultureInfo.InvariantCulture); }
        }

        [SqliteFunction(Name = "jet_date", Arguments = 0, FuncType = FunctionType.Scalar)]
        private sealed class Today : Scalar
        {
            protected override object Call(object[] a) { return DateTime.Today.ToString(IsoFormat, CultureInfo.InvariantCulture); }
        }

        private abstract class DatePartFunction : Scalar
        {
            protected override object Call(object[] a)
            {
                DateTime? d = ToDate(a[a.Length - 1]);
                // A last argument that cannot be read as a date gives Null here, whereas Access
                // raises a type mismatch for Day("abc") and similar calls.
                return d.HasValue ? Part(a, d.Value) : null;
            }

            protected abstract object Part(object[] a, DateTime d);
        }

        [SqliteFunction(Name = "jet_day", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class Day : DatePartFunction { protected override object Part(object[] a, DateTime d) { return (long)d.Day; } }

        [SqliteFunction(Name = "jet_month", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class Month : DatePartFunction { protected override object Part(object[] a, DateTime d) { return (long)d.Month; } }

        [SqliteFunction(Name = "jet_year", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class Year : DatePartFunction { protected override object Part(object[] a, DateTime d) { return (long)d.Year; } }

        [SqliteFunction(Name = "jet_hour", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class Hour : DatePartFunction { protected override object Part(object[] a, DateTime d) { return (long)d.Hour; } }

        [SqliteFunction(Name = "jet_minute", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class Minute : DatePartFunction { protected override object Part(object[] a, DateTime d) { return (long)d.Minute; } }

        [SqliteFunction(Name = "jet_cdate", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class CDate : DatePartFunction
        {
            protected override object Part(object[] a, DateTime d) { return d.ToString(IsoFormat, CultureInfo.InvariantCulture); }
        }

        // DatePart('ww', date), the one interval the code asks for: Access week numbers count from the
        // week holding 1 January, Sundays first.
        [SqliteFunction(Name = "jet_datepart", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class DatePart : DatePartFunction
        {
            protected override object Part(object[] a, DateTime d)
            {
                // Any other interval, such as "yyyy", "m" or "d", throws in this stub, although
                // Access DatePart accepts them all.
                if (Text(a[0]).ToLowerInvariant() != "ww")
                    throw new ArgumentException("Invalid procedure call or argument");
                return (long)US.Calendar.GetWeekOfYear(d, CalendarWeekRule.FirstDay, DayOfWeek.Sunday);
            }
        }

        // Format(date, 'dd/mm/yyyy hh:mm AM/PM'): the Access format codes that FOASCommon.GetDateFormat
        // writes (dd, mm, yyyy, hh or HH, AM/PM), where mm after hh means minutes.
        [SqliteFunction(Name = "jet_format", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class Format : Scalar
        {
            protected override object Call(object[] a)
            {
                if (a[0] is DBNull) return null;
                string format = Text(a[1]);
                DateTime? date = ToDate(a[0]);
                if (!date.HasValue) return Text(a[0]);
                bool twelve = Regex.IsMatch(format, "AM/PM", RegexOptions.IgnoreCase);
                StringBuilder sb = new StringBuilder();
                bool afterHour = false;
                // Only AM/PM, yyyy, mm, dd and hh are read as codes, and every other character is
                // copied as it stands, whereas Access Format knows many more codes ("m", "d", "nn"
                // and named formats such as "Short Date"). For 'dd/mm/yyyy hh:mm AM/PM' and 14:05
                // on 3 March 2024, this gives 03/03/2024 02:05 PM.
                foreach (Match m in Regex.Matches(format, @"AM/PM|yyyy|mm|dd|hh|.", RegexOptions.IgnoreCase))
                {
                    string tok = m.Value, lower = tok.ToLowerInvariant();
                    DateTime d = date.Value;
                    switch (lower)
                    {
                        case "am/pm": sb.Append(d.Hour < 12 ? "AM" : "PM"); break;
                        case "yyyy": sb.Append(d.Year.ToString("0000")); break;
                        case "mm":
                            sb.Append((afterHour ? d.Minute : d.Month).ToString("00"));
                            afterHour = false;
                            break;
                        case "dd": sb.Append(d.Day.ToString("00")); break;
                        case "hh":
                            sb.Append((twelve ? (d.Hour % 12 == 0 ? 12 : d.Hour % 12) : d.Hour).ToString("00"));
                            afterHour = true;
                            break;
                        default: sb.Append(tok); break;
                    }
                }
                return sb.ToString();
            }
        }

        [SqliteFunction(Name = "jet_mid", Arguments = -1, FuncType = FunctionType.Scalar)]
        private sealed class Mid : Scalar
        {
            protected override object Call(object[] a)
            {
                string s = Text(a[0]);
                if (s == null) return null;
                int start = Math.Min(Convert.ToInt32(a[1]) - 1, s.Length);
                int length = a.Length > 2 ? Math.Min(Convert.ToInt32(a[2]), s.Length - start) : s.Length - start;
                return s.Substring(start, Math.Max(length, 0));
            }
        }

        [SqliteFunction(Name = "jet_instr", Arguments = -1, FuncType = FunctionType.Scalar)]
        private sealed class InStr : Scalar
        {
            protected override object Call(object[] a)
            {
                int start = a.Length > 2 ? Convert.ToInt32(a[0]) : 1;
                string s = Text(a[a.Length - 2]), find = Text(a[a.Length - 1]);
                if (s == null || find == null) return null;
                if (start > s.Length) return 0L;
                return (long)(s.IndexOf(find, start - 1, StringComparison.OrdinalIgnoreCase) + 1);
            }
        }

        [SqliteFunction(Name = "jet_len", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class Len : Scalar
        {
            protected override object Call(object[] a) { string s = Text(a[0]); return s == null ? null : (object)(long)s.Length; }
        }

        [SqliteFunction(Name = "jet_left", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class Left : Scalar
        {
            protected override object Call(object[] a)
            {
                string s = Text(a[0]);
                return s == null ? null : s.Substring(0, Math.Min(Convert.ToInt32(a[1]), s.Length));
            }
        }

        [SqliteFunction(Name = "jet_right", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class Right : Scalar
        {
            protected override object Call(object[] a)
            {
                string s = Text(a[0]);
                return s == null ? null : s.Substring(s.Length - Math.Min(Convert.ToInt32(a[1]), s.Length));
            }
        }

        [SqliteFunction(Name = "jet_cstr", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class CStr : Scalar
        {
            protected override object Call(object[] a)
            {
                DateTime? d = a[0] is string && ((string)a[0]).Length == 19 ? ToDate(a[0]) : null;
                // Only 19-character text that reads as a date is treated as a date, and it is
                // always written in the en-US pattern with a time ("3/5/2024 12:00:00 AM"). Access
                // CStr follows the system's regional settings and leaves out a midnight time.
                return d.HasValue ? d.Value.ToString(US) : Text(a[0]);
            }
        }

        private abstract class Conversion : Scalar
        {
            protected override object Call(object[] a)
            {
                if (a[0] is DBNull) return null;
                double? n = Number(a[0]);
                if (!n.HasValue) throw new InvalidCastException("Data type mismatch in criteria expression.");
                return FromNumber(n.Value);
            }

            protected abstract object FromNumber(double n);
        }

        /// <summary>
        /// No range check is made, so a value outside -32768 to 32767 comes back as a long, where
        /// Access CInt raises an overflow error. The rounding to even matches Access, so 2.5 gives
        /// 2 and 3.5 gives 4.
        /// </summary>
        [SqliteFunction(Name = "jet_cint", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class CInt : Conversion { protected override object FromNumber(double n) { return (long)Math.Round(n, MidpointRounding.ToEven); } }

        [SqliteFunction(Name = "jet_cdbl", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class CDbl : Conversion { protected override object FromNumber(double n) { return n; } }
    }
}
