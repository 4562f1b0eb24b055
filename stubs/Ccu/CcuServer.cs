// Stand-in for the HomeMatic central unit (CCU). It serves its data file on 127.0.0.1:
// XML-RPC listDevices, getValue and setValue on 2001 (radio devices) and 2000 (wired devices),
// and POST /Test.exe on 8181, which answers the app's two scripts (device names with rooms and
// functions, system variables) from the same data, in ISO-8859-1 as the unit sends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using CookComputing.XmlRpc;

namespace Ccu
{
    public sealed class CcuServer : IDisposable
    {
        public const int WiredPort = 2000, RadioPort = 2001, ScriptPort = 8181;

        readonly XElement data;
        readonly HttpListener listener = new HttpListener();

        /// <summary>
        /// Where each setValue from the app is written as a line, so that one sees what reaches the
        /// unit; the console when run as a program.
        /// </summary>
        public TextWriter Log = TextWriter.Null;

        CcuServer(string dataFile)
        {
            data = XElement.Load(dataFile ?? Path.Combine(AppContext.BaseDirectory, "ccu.xml"));
            foreach (int port in new[] { WiredPort, RadioPort, ScriptPort })
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        /// <summary>
        /// Serves the data file (the shipped ccu.xml when null) until disposed.
        /// </summary>
        public static CcuServer Start(string dataFile = null)
        {
            var server = new CcuServer(dataFile);
            server.listener.Start();
            Task.Run(server.Serve);
            return server;
        }

        public void Dispose() { listener.Close(); }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            string request = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding).ReadToEnd();
            int port = context.Request.LocalEndPoint.Port;
            byte[] answer;
            if (port == ScriptPort)
            {
                context.Response.ContentType = "text/plain";
                answer = Encoding.Latin1.GetBytes(RunScript(request));
            }
            else
            {
                context.Response.ContentType = "text/xml";
                answer = Encoding.UTF8.GetBytes(XmlRpc(XElement.Parse(request), port == WiredPort).ToString());
            }
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }

        XElement XmlRpc(XElement call, bool wired)
        {
            object[] args = call.Elements("params").Elements("param").Select(p => XmlRpcSerializer.FromValue(p.Element("value"))).ToArray();
            object result;
            try
            {
                switch ((string)call.Element("methodName"))
                {
                    case "listDevices": result = ListDevices(wired); break;
                    case "getValue": result = GetValue((string)args[0], (string)args[1], wired); break;
                    case "setValue":
                        SetValue((string)args[0], (string)args[1], args[2], wired);
                        Log.WriteLine("setValue " + args[0] + " " + args[1] + " = " + Convert.ToString(args[2], CultureInfo.InvariantCulture));
                        result = "";
                        break;
                    // Only listDevices, getValue and setValue are answered. Any other method the
                    // unit's XML-RPC interface offers, such as init or getParamset, gets a fault
                    // with code -1 from this stub.
                    default: throw new ArgumentException("Unbekannte Methode " + call.Element("methodName"));
                }
            }
            catch (ArgumentException e)
            {
                var fault = new XmlRpcStruct { { "faultCode", -1 }, { "faultString", e.Message } };
                return new XElement("methodResponse", new XElement("fault", XmlRpcSerializer.ToValue(fault)));
            }
            return new XElement("methodResponse", new XElement("params", new XElement("param", XmlRpcSerializer.ToValue(result))));
        }

        IEnumerable<XElement> Devices(bool wired)
        {
            return data.Elements("device").Where(d => ((string)d.Attribute("interface") == "wired") == wired);
        }

        XmlRpcStruct[] ListDevices(bool wired)
        {
            var list = new List<XmlRpcStruct>();
            foreach (XElement device in Devices(wired))
            {
                list.Add(new XmlRpcStruct
                {
                    { "ADDRESS", (string)device.Attribute("address") },
                    { "TYPE", (string)device.Attribute("type") },
                    { "FIRMWARE", (string)device.Attribute("firmware") },
                    { "CHILDREN", device.Elements("channel").Select(c => (string)c.Attribute("address")).ToArray() },
                });
                foreach (XElement channel in device.Elements("channel"))
                    list.Add(new XmlRpcStruct
                    {
                        { "ADDRESS", (string)channel.Attribute("address") },
                        { "TYPE", (string)channel.Attribute("type") },
                        { "PARENT", (string)device.Attribute("address") },
                        { "PARENT_TYPE", (string)device.Attribute("type") },
                        { "DIRECTION", (int)channel.Attribute("direction") },
                    });
            }
            return list.ToArray();
        }

        /// <summary>
        /// The stored value of a channel on this port's interface; a fault for an unknown address
        /// or key.
        /// </summary>
        public object GetValue(string address, string key, bool wired)
        {
            lock (data) return XmlRpcSerializer.FromValue(Value(address, key, wired));
        }

        public void SetValue(string address, string key, object value, bool wired)
        {
            XElement stored = XmlRpcSerializer.ToValue(value);
            stored.SetAttributeValue("key", key);
            lock (data) Value(address, key, wired).ReplaceWith(stored);
        }

        XElement Value(string address, string key, bool wired)
        {
            XElement channel = Devices(wired).Elements("channel").FirstOrDefault(c => (string)c.Attribute("address") == address);
            if (channel == null) throw new ArgumentException("Unbekannte Adresse " + address);
            XElement value = channel.Elements("value").FirstOrDefault(v => (string)v.Attribute("key") == key);
            if (value == null) throw new ArgumentException("Unbekannter Parameter " + key + " für " + address);
            return value;
        }

        /// <summary>
        /// Prints what the posted script prints on the unit, followed by the unit's closing XML
        /// line: the device listing for the ID_DEVICES script, the variable listing for the
        /// ID_SYSTEM_VARIABLES script, nothing for any other.
        /// </summary>
        string RunScript(string script)
        {
            var output = new StringBuilder();
            // The posted script is never run here, unlike on the unit, which executes it. Only
            // whether its text contains ID_DEVICES (checked first) or ID_SYSTEM_VARIABLES picks a
            // fixed listing built from the data file, and the rest of the script is ignored.
            if (script.Contains("ID_DEVICES"))
                foreach (XElement device in data.Elements("device"))
                {
                    output.Append(device.Attribute("address").Value + ":" + device.Attribute("name").Value + "\n");
                    foreach (XElement channel in device.Elements("channel"))
                        output.Append(":" + channel.Attribute("address").Value + ";" + channel.Attribute("name").Value
                            + ";" + Names(channel, "rooms") + ";" + Names(channel, "functions") + "\n");
                }
            else if (script.Contains("ID_SYSTEM_VARIABLES"))
                foreach (XElement variable in data.Elements("variable"))
                    output.Append(string.Join("|", new[] { "id", "timestamp", "name", "value", "type", "subtype", "unit", "min", "max", "visible", "archive", "list" }
                        .Select(a => variable.Attribute(a).Value)) + "\n");
            return output + "<xml><exec>/Test.exe</exec></xml>";
        }

        static string Names(XElement channel, string attribute)
        {
            return string.Concat(channel.Attribute(attribute).Value.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(n => n + "!"));
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            using (CcuServer server = CcuServer.Start(args.Length > 0 ? args[0] : null))
            {
                server.Log = TextWriter.Synchronized(Console.Out);
                Console.WriteLine("CCU-Stand-in auf 127.0.0.1, Ports 2000, 2001 und 8181. Ende mit Strg+C.");
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}
