// Stand-in for the Teamplan host's TQL engine: evaluates "select <columns> from <table>
// [where <condition> [or <condition>]]" over the project's objects. Conditions are
// "<column> < <value>" and "<column> ~ '<text>'" (contains, ignoring case), in parentheses or not;
// a value is 'text' or date 'today hh:mm:ss'.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Teamplan
{
    internal class Tql
    {
        private readonly List<string> Tokens;
        private int Pos;

        public Tql(string text)
        {
            Tokens = Regex.Matches(text, @"'[^']*'|\w+|[(),<~]").Cast<Match>().Select(m => m.Value).ToList();
        }

        public object[][] Execute(Project prj)
        {
            Expect("select");
            var columns = new List<string> { Next() };
            while (Is(",")) columns.Add(Next());
            Expect("from");
            string table = Next();
            IEnumerable<object> objects =
                table.Equals("progressperiod", StringComparison.OrdinalIgnoreCase) ? (IEnumerable<object>)prj.ProgressPeriods :
                table.Equals("taskbase", StringComparison.OrdinalIgnoreCase) ? prj.Tasks :
                throw new ArgumentException("Unknown table '" + table + "'");
            Func<object, bool> where = o => true;
            if (Is("where")) where = Or();
            if (Pos < Tokens.Count) throw new ArgumentException("Unexpected '" + Tokens[Pos] + "'");
            return objects.Where(where).Select(o => columns.Select(c => Value(o, c)).ToArray()).ToArray();
        }

        private Func<object, bool> Or()
        {
            Func<object, bool> left = Condition();
            while (Is("or"))
            {
                Func<object, bool> l = left, r = Condition();
                left = o => l(o) || r(o);
            }
            return left;
        }

        private Func<object, bool> Condition()
        {
            if (Is("("))
            {
                Func<object, bool> inner = Or();
                Expect(")");
                return inner;
            }
            string column = Next();
            string op = Next();
            object value = Literal();
            if (op == "<") return o => ((IComparable)Value(o, column)).CompareTo(value) < 0;
            if (op == "~") return o => Convert.ToString(Value(o, column)).IndexOf((string)value, StringComparison.OrdinalIgnoreCase) >= 0;
            throw new ArgumentException("Unknown operator '" + op + "'");
        }

        private object Literal()
        {
            bool date = Is("date");
            string text = Next();
            if (!text.StartsWith("'")) throw new ArgumentException("Expected a quoted value at '" + text + "'");
            text = text.Trim('\'');
            if (!date) return text;
            if (text.StartsWith("today")) return DateTime.Today + TimeSpan.Parse(text.Substring(5).Trim());
            return DateTime.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>A column's value: the object's field or property of that name, ignoring case; enums as their name.</summary>
        private static object Value(object o, string column)
        {
            MemberInfo member = o.GetType().GetMember(column, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase).FirstOrDefault()
                ?? throw new ArgumentException("Unknown column '" + column + "'");
            object value = member is FieldInfo field ? field.GetValue(o) : ((PropertyInfo)member).GetValue(o);
            return value is Enum ? value.ToString() : value;
        }

        private string Next()
        {
            if (Pos >= Tokens.Count) throw new ArgumentException("Unexpected end of query");
            return Tokens[Pos++];
        }

        private bool Is(string token)
        {
            if (Pos >= Tokens.Count || !Tokens[Pos].Equals(token, StringComparison.OrdinalIgnoreCase)) return false;
            Pos++;
            return true;
        }

        private void Expect(string token)
        {
            if (!Is(token)) throw new ArgumentException("Expected '" + token + "'");
        }
    }
}
