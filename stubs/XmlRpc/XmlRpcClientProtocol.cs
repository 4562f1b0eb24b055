// Replacement for XML-RPC.NET's client (CookComputing.XmlRpc): the methodCall named by the calling
// method's [XmlRpcBegin] is posted to Url over HTTP; the callback runs on a pool thread, and
// EndInvoke returns the value or throws the fault or transport error.
using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace CookComputing.XmlRpc
{
    public class XmlRpcClientProtocol
    {
        static readonly HttpClient http = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        public XmlRpcClientProtocol()
        {
            XmlRpcUrlAttribute url = GetType().GetCustomAttribute<XmlRpcUrlAttribute>();
            if (url != null) Url = url.Uri;
        }

        public string Url { get; set; }

        /// <summary>
        /// Milliseconds until a call fails.
        /// </summary>
        public int Timeout { get; set; } = 100000;

        public event XmlRpcResponseEventHandler ResponseEvent;

        public IAsyncResult BeginInvoke(MethodBase mb, object[] parameters, AsyncCallback callback, object outerAsyncState)
        {
            XElement call = new XElement("methodCall",
                new XElement("methodName", mb.GetCustomAttribute<XmlRpcBeginAttribute>().Method),
                new XElement("params", parameters.Select(p => new XElement("param", XmlRpcSerializer.ToValue(p)))));
            Task<object> task = Invoke(Url, call.ToString(), Timeout);
            if (callback != null) task.ContinueWith(t => callback(t));
            return task;
        }

        public object EndInvoke(IAsyncResult asr)
        {
            return ((Task<object>)asr).GetAwaiter().GetResult();
        }

        async Task<object> Invoke(string url, string call, int timeout)
        {
            using (var cancel = new CancellationTokenSource(timeout))
            {
                HttpResponseMessage response = await http.PostAsync(url, new StringContent(call, Encoding.UTF8, "text/xml"), cancel.Token);
                response.EnsureSuccessStatusCode();
                XElement answer = XElement.Parse(await response.Content.ReadAsStringAsync(cancel.Token));
                if (ResponseEvent != null) ResponseEvent(this, new XmlRpcResponseEventArgs());
                XElement fault = answer.Element("fault");
                if (fault != null)
                {
                    var detail = (XmlRpcStruct)XmlRpcSerializer.FromValue(fault.Element("value"));
                    // A fault surfaces as a plain Exception with the code and string in its
                    // message, not as XML-RPC.NET's XmlRpcFaultException with FaultCode and
                    // FaultString. Transport failures come from HttpClient (HttpRequestException,
                    // or TaskCanceledException on timeout), not as WebException.
                    throw new Exception("XML-RPC fault " + detail["faultCode"] + ": " + detail["faultString"]);
                }
                return XmlRpcSerializer.FromValue(answer.Element("params").Element("param").Element("value"));
            }
        }
    }

    public delegate void XmlRpcResponseEventHandler(object sender, XmlRpcResponseEventArgs args);

    public class XmlRpcResponseEventArgs : EventArgs
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class XmlRpcUrlAttribute : Attribute
    {
        public XmlRpcUrlAttribute(string uri) { Uri = uri; }

        public string Uri { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class XmlRpcBeginAttribute : Attribute
    {
        public XmlRpcBeginAttribute(string method) { Method = method; }

        public string Method { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class XmlRpcEndAttribute : Attribute
    {
    }
}
