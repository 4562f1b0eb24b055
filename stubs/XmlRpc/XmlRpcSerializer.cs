// Replacement for XML-RPC.NET's value mapping (CookComputing.XmlRpc): int, bool, double, string,
// dateTime, base64, struct as XmlRpcStruct and arrays, which come back typed when their items
// share one type (XmlRpcStruct[], string[]) and as object[] otherwise.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace CookComputing.XmlRpc
{
    public class XmlRpcStruct : Dictionary<string, object>
    {
    }

    internal static class XmlRpcSerializer
    {
        const string DateFormat = "yyyyMMdd'T'HH':'mm':'ss";

        public static XElement ToValue(object value)
        {
            object content;
            // Only XmlRpcStruct becomes a struct. XML-RPC.NET also maps the public fields and
            // properties of other classes and structs to members; this stub refuses those with
            // NotSupportedException.
            if (value is int) content = new XElement("i4", value);
            else if (value is bool) content = new XElement("boolean", (bool)value ? "1" : "0");
            else if (value is double) content = new XElement("double", ((double)value).ToString("R", CultureInfo.InvariantCulture));
            else if (value is string) content = new XElement("string", value);
            else if (value is DateTime) content = new XElement("dateTime.iso8601", ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture));
            else if (value is byte[]) content = new XElement("base64", Convert.ToBase64String((byte[])value));
            else if (value is XmlRpcStruct)
                content = new XElement("struct", ((XmlRpcStruct)value).Select(m => new XElement("member", new XElement("name", m.Key), ToValue(m.Value))));
            else if (value is Array)
                content = new XElement("array", new XElement("data", ((IEnumerable)value).Cast<object>().Select(ToValue)));
            else throw new NotSupportedException("XML-RPC has no type for " + value);
            return new XElement("value", content);
        }

        public static object FromValue(XElement value)
        {
            XElement typed = value.Elements().FirstOrDefault();
            if (typed == null) return value.Value;
            string text = typed.Value.Trim();
            switch (typed.Name.LocalName)
            {
                case "i4":
                case "int": return int.Parse(text, CultureInfo.InvariantCulture);
                case "boolean": return text == "1";
                case "double": return double.Parse(text, CultureInfo.InvariantCulture);
                case "string": return typed.Value;
                case "dateTime.iso8601": return DateTime.ParseExact(text, DateFormat, CultureInfo.InvariantCulture);
                case "base64": return Convert.FromBase64String(text);
                case "struct":
                    var members = new XmlRpcStruct();
                    foreach (XElement member in typed.Elements("member"))
                        members[member.Element("name").Value] = FromValue(member.Element("value"));
                    return members;
                case "array":
                    object[] items = typed.Element("data").Elements("value").Select(FromValue).ToArray();
                    Type type = items.Length > 0 && items.All(i => i.GetType() == items[0].GetType()) ? items[0].GetType() : typeof(object);
                    Array array = Array.CreateInstance(type, items.Length);
                    Array.Copy(items, array, items.Length);
                    return array;
                default: throw new NotSupportedException("Unknown XML-RPC type " + typed.Name);
            }
        }
    }
}
