// Stand-in for IIS/ASP.NET hosting the ws service (014_ws). It serves a site folder that holds
// ws.dll with its .svc files, Global.asax and Web.config, on http://127.0.0.1:PORT/:
//   mono WsHost.exe SITE_FOLDER PORT
// The site runs in an AppDomain of its own, based in that folder and configured by its Web.config,
// as ASP.NET runs it (so ArqID.txt is read beside ws.dll). Each .svc file opens one WebServiceHost
// on /Name.svc for the type its Service= names, and each route that Global's Application_Start adds
// opens one on /prefix.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Reflection.Emit;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

namespace WsHost
{
    public class Site : IDisposable
    {
        private readonly AppDomain domain;
        private readonly Services services;
        public readonly string[] Addresses;

        public Site(string folder, int port)
        {
            folder = Path.GetFullPath(folder);
            domain = AppDomain.CreateDomain("ws", null, new AppDomainSetup { ApplicationBase = folder, ConfigurationFile = Path.Combine(folder, "Web.config") });
            services = (Services)domain.CreateInstanceFromAndUnwrap(typeof(Services).Assembly.Location, typeof(Services).FullName);
            Addresses = services.open(folder, port);
        }

        public void Dispose()
        {
            services.close();
            AppDomain.Unload(domain);
        }

        public static void Main(string[] args)
        {
            // Under Mono each open host keeps two pool threads waiting for its requests, and past its
            // minimum the pool grows by about one thread a second: the first request would wait some
            // 25 seconds for one. The pool reads its minimum when it starts, after this line.
            if (Environment.GetEnvironmentVariable("MONO_THREADS_PER_CPU") == null)
                Environment.SetEnvironmentVariable("MONO_THREADS_PER_CPU", "20");
            var folder = args.Length > 0 ? args[0] : ".";
            var port = args.Length > 1 ? int.Parse(args[1]) : 8080;
            using (var site = new Site(folder, port))
            {
                Console.WriteLine(string.Join(Environment.NewLine, site.Addresses));
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }

    /// <summary>
    /// The hosts, opened inside the site's AppDomain.
    /// </summary>
    public class Services : MarshalByRefObject
    {
        private readonly List<ServiceHost> hosts = new List<ServiceHost>();

        public string[] open(string folder, int port)
        {
            // Mono has no WPF, whose types Entity names: they load from the reference assemblies
            // that the build lays beside this host (tests/Helpers/wpf_for_mono.py).
            var own = Path.GetDirectoryName(typeof(Services).Assembly.Location);
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                var file = Path.Combine(own, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            var assembly = Assembly.LoadFrom(Path.Combine(folder, "ws.dll"));
            foreach (var svc in Directory.GetFiles(folder, "*.svc").OrderBy(f => f))
                add(assembly.GetType(attribute(svc, "Service"), true), $"http://127.0.0.1:{port}/{Path.GetFileName(svc)}");

            var global = assembly.GetType(attribute(Path.Combine(folder, "Global.asax"), "Inherits"), true);
            foreach (var route in routes(global.GetMethod("Application_Start", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)))
                add(route.Value, $"http://127.0.0.1:{port}/{route.Key}");
            return hosts.Select(h => h.BaseAddresses[0] + " " + h.Description.ServiceType.FullName).ToArray();
        }

        public void close() => hosts.ForEach(h => h.Close());

        /// <summary>
        /// The site lives as long as the host does.
        /// </summary>
        public override object InitializeLifetimeService() => null;

        private void add(Type service, string address)
        {
            var host = new Host(service, new Uri(address));
            host.Open();
            foreach (ChannelDispatcher dispatcher in host.ChannelDispatchers)
                dispatcher.ErrorHandlers.Add(new BadRequest());
            hosts.Add(host);
        }

        private class Host : WebServiceHost
        {
            public Host(Type service, Uri address) : base(service, address) { }

            protected override void OnOpening()
            {
                base.OnOpening();
                foreach (var endpoint in Description.Endpoints)
                    endpoint.Behaviors.Add(new Query());
            }
        }

        /// <summary>
        /// Mono's UriTemplate unescapes the query before it splits it at '&amp;' and '=', so a text
        /// value that holds an encoded &amp; (a note, a nickname) comes cut. As IIS does, the host
        /// splits the query first and unescapes each value.
        /// </summary>
        private class Query : IDispatchMessageFormatter, IEndpointBehavior
        {
            private readonly IDispatchMessageFormatter formatter;
            private readonly OperationDescription operation;

            public Query() { }

            public Query(IDispatchMessageFormatter formatter, OperationDescription operation)
            {
                this.formatter = formatter;
                this.operation = operation;
            }

            public void DeserializeRequest(Message message, object[] parameters)
            {
                formatter.DeserializeRequest(message, parameters);
                var query = System.Web.HttpUtility.ParseQueryString(message.Headers.To.Query);
                var parts = operation.Messages[0].Body.Parts;
                for (int i = 0; i < parts.Count; i++)
                    if (parts[i].Type == typeof(string) && query[parts[i].Name] != null)
                        parameters[i] = query[parts[i].Name];
            }

            public Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result) => formatter.SerializeReply(messageVersion, parameters, result);

            public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
            {
                foreach (var operation in endpointDispatcher.DispatchRuntime.Operations)
                    operation.Formatter = new Query(operation.Formatter, endpoint.Contract.Operations.Find(operation.Name));
            }

            public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }

            public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime) { }

            public void Validate(ServiceEndpoint endpoint) { }
        }

        /// <summary>
        /// A request whose error escapes its operation's processing (a malformed query value) gets
        /// from Mono a SOAP fault that its web encoder can't write, and that write ends the process.
        /// As IIS does, the host answers it 400 Bad Request, with the error's message (a JSON
        /// string). An error within the operation's processing keeps Mono's own fault (500).
        /// </summary>
        private class BadRequest : IErrorHandler
        {
            public bool HandleError(Exception error) => false;

            public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
            {
                if (OperationContext.Current != null)
                    return;
                fault = Message.CreateMessage(version, null, new JsonString(error.Message));
                fault.Properties[WebBodyFormatMessageProperty.Name] = new WebBodyFormatMessageProperty(WebContentFormat.Json);
                var http = new HttpResponseMessageProperty { StatusCode = HttpStatusCode.BadRequest };
                http.Headers[HttpResponseHeader.ContentType] = "application/json; charset=utf-8";
                fault.Properties[HttpResponseMessageProperty.Name] = http;
            }
        }

        private class JsonString : BodyWriter
        {
            private readonly string text;

            public JsonString(string text) : base(true) => this.text = text;

            protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
            {
                writer.WriteStartElement("root");
                writer.WriteAttributeString("type", "string");
                writer.WriteString(text);
                writer.WriteEndElement();
            }
        }

        private static string attribute(string file, string name) => Regex.Match(File.ReadAllText(file), name + "=\"([^\"]+)\"").Groups[1].Value;

        /// <summary>
        /// Mono has no ServiceRoute, so Application_Start can't run here: the routes it adds are read
        /// from its code instead, each prefix (ldstr) with the service type (ldtoken) that follows it.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, Type>> routes(MethodInfo start)
        {
            var opCodes = typeof(OpCodes).GetFields().Select(f => (OpCode)f.GetValue(null)).ToDictionary(o => (ushort)o.Value);
            var il = start.GetMethodBody().GetILAsByteArray();
            string prefix = null;
            for (int i = 0; i < il.Length;)
            {
                var code = opCodes[il[i] == 0xFE ? (ushort)(0xFE00 | il[i + 1]) : il[i]];
                i += code.Size;
                if (code == OpCodes.Ldstr)
                    prefix = start.Module.ResolveString(BitConverter.ToInt32(il, i));
                else if (code == OpCodes.Ldtoken && prefix != null)
                {
                    yield return new KeyValuePair<string, Type>(prefix, start.Module.ResolveType(BitConverter.ToInt32(il, i)));
                    prefix = null;
                }
                i += operandSize(code.OperandType, il, i);
            }
        }

        private static int operandSize(OperandType type, byte[] il, int i)
        {
            switch (type)
            {
                case OperandType.InlineNone: return 0;
                case OperandType.ShortInlineBrTarget:
                case OperandType.ShortInlineI:
                case OperandType.ShortInlineVar: return 1;
                case OperandType.InlineVar: return 2;
                case OperandType.InlineI8:
                case OperandType.InlineR: return 8;
                case OperandType.InlineSwitch: return 4 + 4 * BitConverter.ToInt32(il, i);
                default: return 4;
            }
        }
    }
}
