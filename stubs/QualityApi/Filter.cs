// Part of the Quality API stand-in (see Program.cs): the OData $filter subset the client sends, evaluated on
// the JSON rows. contains(field,'text') (case-insensitive, '' for a quote), eq, ne, gt, ge, le, eq null,
// field in (a,b,...), and, or, parentheses; values: 'strings', numbers, true/false, null, bare words and
// dates (2026-05-18T00:00:00.0000000-03:00).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace QualityApi
{
    public static class Filter
    {
        public static string Text(JsonNode n) => n == null ? null : n is JsonValue v && v.TryGetValue<string>(out var s) ? s : n.ToJsonString();

        public static bool Same(JsonNode n, string value) => Compare(n, value) == 0;

        /// <summary>Numbers as numbers, dates as instants (no offset: local time), anything else as text
        /// ignoring case; null when the two cannot be ordered (a missing field, or null against a value).</summary>
        public static int? Compare(JsonNode n, string value)
        {
            var a = Text(n);
            if (value == null || a == null)
                return value == a ? 0 : null;
            var inv = CultureInfo.InvariantCulture;
            if (decimal.TryParse(a, NumberStyles.Float, inv, out var x) && decimal.TryParse(value, NumberStyles.Float, inv, out var y))
                return x.CompareTo(y);
            if (IsDate(a) && IsDate(value) && DateTimeOffset.TryParse(a, inv, DateTimeStyles.AssumeLocal, out var d)
                && DateTimeOffset.TryParse(value, inv, DateTimeStyles.AssumeLocal, out var e))
                return d.CompareTo(e);
            return string.Compare(a, value, StringComparison.OrdinalIgnoreCase);
        }

        static bool IsDate(string s) => s.Length >= 10 && char.IsDigit(s[0]) && s[4] == '-' && s[7] == '-';

        public static Func<JsonNode, bool> Parse(string text)
        {
            var t = Lex(text);
            int p = 0;
            string Peek() => p < t.Count ? t[p] : null;
            string Next() => p < t.Count ? t[p++] : throw new FormatException("$filter incompleto: " + text);
            bool Is(string s) => string.Equals(Peek(), s, StringComparison.OrdinalIgnoreCase);
            void Expect(string s)
            {
                if (Next() != s) throw new FormatException($"'{s}' esperado no $filter: {text}");
            }
            string Value()
            {
                var s = Next();
                if (s.StartsWith('\'')) return s[1..];
                if (s == "null") return null;
                // a '+' offset decoded as a space by some client: "...0000000 03:00"
                if (IsDate(s) && Peek() is { Length: 5 } o && o[2] == ':' && char.IsDigit(o[0])) s += "+" + t[p++];
                return s;
            }
            Func<JsonNode, bool> Or()
            {
                var l = And();
                while (Is("or")) { p++; var a = l; var b = And(); l = n => a(n) || b(n); }
                return l;
            }
            Func<JsonNode, bool> And()
            {
                var l = Unary();
                while (Is("and")) { p++; var a = l; var b = Unary(); l = n => a(n) && b(n); }
                return l;
            }
            Func<JsonNode, bool> Unary()
            {
                if (Is("(")) { p++; var e = Or(); Expect(")"); return e; }
                if (Is("contains"))
                {
                    p++; Expect("("); var f = Next(); Expect(","); var v = Value() ?? ""; Expect(")");
                    return n => Text(n[f])?.Contains(v, StringComparison.OrdinalIgnoreCase) == true;
                }
                var field = Next();
                var op = Next().ToLowerInvariant();
                if (op == "in")
                {
                    Expect("(");
                    var list = new List<string> { Value() };
                    while (Is(",")) { p++; list.Add(Value()); }
                    Expect(")");
                    return n => list.Any(v => Same(n[field], v));
                }
                var value = Value();
                // OData defines lt, but this stub has no such case: lt falls to the
                // unknown-operator error.
                return op switch
                {
                    "eq" => n => Compare(n[field], value) == 0,
                    "ne" => n => Compare(n[field], value) != 0,
                    "gt" => n => Compare(n[field], value) > 0,
                    "ge" => n => Compare(n[field], value) >= 0,
                    "le" => n => Compare(n[field], value) <= 0,
                    _ => throw new FormatException($"Operador '{op}' desconhecido no $filter: {text}"),
                };
            }
            var filter = Or();
            if (p < t.Count) throw new FormatException($"'{t[p]}' inesperado no $filter: {text}");
            return filter;
        }

        // Tokens: ( ) , and 'strings' (kept with their opening quote, '' read as one quote), else words.
        static List<string> Lex(string s)
        {
            var t = new List<string>();
            for (int i = 0; i < s.Length;)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) i++;
                else if (c is '(' or ')' or ',') { t.Add(c.ToString()); i++; }
                else if (c == '\'')
                {
                    var sb = new StringBuilder("'");
                    for (i++; i < s.Length; i++)
                    {
                        if (s[i] != '\'') sb.Append(s[i]);
                        else if (i + 1 < s.Length && s[i + 1] == '\'') sb.Append(s[++i]);
                        else { i++; break; }
                    }
                    t.Add(sb.ToString());
                }
                else
                {
                    int j = i;
                    while (j < s.Length && !char.IsWhiteSpace(s[j]) && s[j] is not ('(' or ')' or ',' or '\'')) j++;
                    t.Add(s[i..j]);
                    i = j;
                }
            }
            return t;
        }
    }
}
