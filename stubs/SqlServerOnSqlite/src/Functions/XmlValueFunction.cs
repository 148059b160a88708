// Part of the SQL Server stand-in (see SqlServerOnSqliteFactory): the xml column method x.value('xpath', 'type'),
// which the translator rewrites to xmlvalue(x, 'xpath'); the node's text, or NULL when the column or node is missing.
using System;
using System.Globalization;
using System.Xml.Linq;
using System.Xml.XPath;
using Mono.Data.Sqlite;

namespace TortaVia.Stubs.SqlServerOnSqlite.Functions
{
    [SqliteFunction(Name = "xmlvalue", Arguments = 2, FuncType = FunctionType.Scalar)]
    internal sealed class XmlValueFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull || string.IsNullOrWhiteSpace(Convert.ToString(args[0], CultureInfo.InvariantCulture))) return DBNull.Value;
            var node = XDocument.Parse(Convert.ToString(args[0], CultureInfo.InvariantCulture)).XPathEvaluate(Convert.ToString(args[1], CultureInfo.InvariantCulture).Trim());
            foreach (object item in (System.Collections.IEnumerable)node)
                return item is XElement e ? e.Value : item is XAttribute a ? a.Value : item.ToString();
            return DBNull.Value;
        }
    }
}
