// Stand-in for the DTInterim.asmx and DTUpdates.asmx web services: a small SOAP 1.1 server on
// HttpListener that answers every operation the program's proxies call from a data folder.
// A request for something the folder does not hold gets a SOAP fault.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;

namespace WebServices
{
    /// <summary>
    /// Answers SOAP 1.1 requests that arrive on an HttpListener, reading each answer from files
    /// under the data folder. OnRequest takes the first element of the request's Body as the
    /// operation and turns its child elements into named arguments. Answer maps those arguments to
    /// a file, and Response wraps the result followed by the ref values in order. A missing file, a
    /// missing argument or an unknown operation becomes a SOAP fault with status 500. Start must be
    /// called first. OnRequest calls BeginGetContext again before handling each request, so the
    /// next request can arrive meanwhile, and the shared versions map is therefore locked.
    /// ValidateSerialNumber answers "Not Validated,0," followed by the database name, whatever the
    /// serial number.
    /// </summary>
    public class SoapServer
    {
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly string dataDir;
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, string> versions = new Dictionary<string, string>();

        /// <param name="dataDir">the folder the answers are read from</param>
        /// <param name="prefix">the address both services sit under, e.g. http://localhost/DetectorToolsWS/</param>
        public SoapServer(string dataDir, string prefix)
        {
            this.dataDir = dataDir;
            listener.Prefixes.Add(prefix);
        }

        public static void Main(string[] args)
        {
            SoapServer server = new SoapServer(args[0], args.Length > 1 ? args[1] : "http://localhost/DetectorToolsWS/");
            server.Start();
            Console.WriteLine("Serving " + args[0]);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        public void Stop()
        {
            listener.Close();
        }

        private void OnRequest(IAsyncResult ar)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(ar);
                listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return;
            }
            XmlDocument request = new XmlDocument();
            request.Load(context.Request.InputStream);
            XmlElement call = (XmlElement)request.GetElementsByTagName("Body", SoapNs)[0].FirstChild;
            string answer;
            try
            {
                Dictionary<string, string> args = call.ChildNodes.OfType<XmlElement>().ToDictionary(e => e.LocalName, e => e.InnerText);
                answer = Response(call.LocalName, call.NamespaceURI, Answer(call.LocalName, args));
                context.Response.StatusCode = 200;
            }
            catch (Exception e)
            {
                answer = "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>" + Escape(e.Message) + "</faultstring><detail /></soap:Fault>";
                context.Response.StatusCode = 500;
            }
            byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + SoapNs
                + "\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><soap:Body>" + answer + "</soap:Body></soap:Envelope>");
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private static string Escape(string text)
        {
            return System.Security.SecurityElement.Escape(text);
        }

        /// <summary>The response element: the result first, then the ref parameters in order.</summary>
        private static string Response(string op, string ns, List<KeyValuePair<string, object>> values)
        {
            StringBuilder sb = new StringBuilder("<" + op + "Response xmlns=\"" + ns + "\">");
            foreach (KeyValuePair<string, object> v in values)
            {
                if (v.Value == null)
                    sb.Append("<" + v.Key + " xsi:nil=\"true\" />");
                else
                    sb.Append("<" + v.Key + ">" + Escape(Text(v.Value)) + "</" + v.Key + ">");
            }
            return sb.Append("</" + op + "Response>").ToString();
        }

        private static string Text(object value)
        {
            if (value is byte[]) return Convert.ToBase64String((byte[])value);
            if (value is bool) return (bool)value ? "true" : "false";
            return value.ToString();
        }

        private static List<KeyValuePair<string, object>> Values(string op, string result, params object[] refs)
        {
            List<KeyValuePair<string, object>> list = new List<KeyValuePair<string, object>>();
            list.Add(new KeyValuePair<string, object>(op + "Result", result));
            for (int i = 0; i < refs.Length; i += 2)
                list.Add(new KeyValuePair<string, object>((string)refs[i], refs[i + 1]));
            return list;
        }

        /// <summary>A file of the data folder; a request for one it does not hold fails.</summary>
        private string DataFile(params string[] parts)
        {
            string path = Path.Combine(dataDir, Path.Combine(parts));
            if (!File.Exists(path))
                throw new FileNotFoundException("Not held: " + string.Join("/", parts));
            return path;
        }

        /// <summary>The line of databases.csv (type,name,date) for a database type; null when none.</summary>
        private string[] Database(string type)
        {
            return File.ReadAllLines(DataFile("databases.csv")).Select(l => l.Split(',')).FirstOrDefault(f => f[0] == type);
        }

        private List<KeyValuePair<string, object>> Answer(string op, Dictionary<string, string> args)
        {
            switch (op)
            {
                case "ServiceVersion":
                    return Values(op, File.ReadAllText(DataFile("ServiceVersion.txt")).Trim());
                case "GetGarmevikSoftwareVersions":
                    string held = File.ReadAllText(DataFile("software", "versions.csv")).Trim();
                    return Values(op, held == args["strCSVVersions"] ? "Current" : "Update", "strCSVVersions", held);
                case "GetGarmevikSoftwareFiles":
                    return Values(op, "Success", "byteEncFile", File.ReadAllBytes(DataFile("software", args["bFileType"] + "_" + args["bMajor"] + ".bin")));
                case "GetGarmevikSoftwareDirectory":
                    return Values(op, "Success", "baEncData", File.ReadAllBytes(DataFile("software", args["bFileType"] + "_" + args["bMajor"] + "_" + args["nSection"] + ".bin")));
                case "GetAssembledSoftwareFile":
                    return Values(op, "Success", "byteFile", File.ReadAllBytes(DataFile("assembled", args["strDeviceName"] + ".bin")));
                case "GetDatabaseFile":
                    string[] db = Database(args["nDBValidationType"]) ?? throw new ArgumentException("No database of type " + args["nDBValidationType"]);
                    return Values(op, "Success", "byteEncFile", File.ReadAllBytes(DataFile("databases", db[0] + ".bin")), "strEncCurrentDBDate", db[2]);
                case "GetDatabaseRMQFile":
                    return Values(op, "Success", "byteEncFile", File.ReadAllBytes(DataFile("rmq", args["nDBType"] + ".bin")));
                case "GetDatabaseRMQFileVersion":
                    return Values(op, "Success", "strEncVersion", File.ReadAllText(DataFile("rmq", args["nDBType"] + ".version")).Trim());
                case "UpdateVersions":
                    lock (versions)
                    {
                        versions[args["strEncSerialNum"] + "|" + args["strEncVersionType"]] = args["strEncVersion"];
                        return Values(op, "Success", "nRecords", versions.Count);
                    }
                case "ValidateSerialNumber":
                    // A licence check: this stand-in never validates a serial number.
                    string[] validated = Database(args["nDBType"]);
                    return Values(op, "Not Validated,0," + (validated == null ? "Unknown" : validated[1]), "nDBType", int.Parse(args["nDBType"]));
                case "CheckForUpdates":
                    string newest = File.ReadAllText(DataFile("updates", args["strProgram"] + ".version")).Trim();
                    return Values(op, newest, "blCurrent", new Version(args["strVersion"]) >= new Version(newest));
                case "GetUpdates":
                    return Values(op, "Success", "baEncZip", File.ReadAllBytes(DataFile("updates", args["strProgram"] + ".zip")));
            }
            throw new NotSupportedException("Unknown operation " + op);
        }
    }
}
