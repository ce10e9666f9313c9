// Stand-in for the Woopsa library, which the package registry here does not serve:
// an HTTP server (the BCL's HttpListener) with routes, serving the Woopsa protocol, embedded
// resources and files, only what WoopsaHmi uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;

namespace Woopsa
{
    public enum HTTPMethod
    {
        GET,
        POST
    }

    public interface IHTTPRouteHandler
    {
        /// <summary>
        /// Answers a request whose URL lies below the route; subPath is the rest of the URL.
        /// </summary>
        void HandleRequest(HttpListenerContext context, string subPath);
    }

    public class RouteMapper
    {
        private readonly List<Tuple<string, HTTPMethod, IHTTPRouteHandler>> _routes = new List<Tuple<string, HTTPMethod, IHTTPRouteHandler>>();

        /// <summary>
        /// The handler answers every URL under /route/ for that method.
        /// </summary>
        public void Add(string route, HTTPMethod method, IHTTPRouteHandler handler)
        {
            lock (_routes)
                _routes.Add(Tuple.Create(route.Trim('/'), method, handler));
        }

        internal IHTTPRouteHandler Find(string route, string method)
        {
            lock (_routes)
                return _routes.FirstOrDefault(r => r.Item1 == route && r.Item2.ToString() == method)?.Item3;
        }
    }

    public class WebServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        /// <summary>
        /// Listens on http://localhost:port/ and answers the requests one at a time.
        /// </summary>
        public WebServer(int port)
        {
            // Only localhost is bound in this stub, unlike Woopsa's WebServer, which listens on
            // every interface.
            _listener.Prefixes.Add("http://localhost:" + port + "/");
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public RouteMapper Routes { get; } = new RouteMapper();

        public void Dispose()
        {
            _listener.Close();
        }

        internal static void Respond(HttpListenerResponse response, int statusCode, string contentType, byte[] body)
        {
            response.StatusCode = statusCode;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }

        internal static void Respond(HttpListenerResponse response, int statusCode, string contentType, string body)
        {
            Respond(response, statusCode, contentType + "; charset=utf-8", Encoding.UTF8.GetBytes(body));
        }

        internal static void RespondNotFound(HttpListenerResponse response)
        {
            Respond(response, 404, "text/plain", "Not found");
        }

        /// <summary>
        /// The first segment of a '/'-separated path; rest is what follows it, "" where nothing does.
        /// </summary>
        internal static string FirstSegment(string path, out string rest)
        {
            int slash = path.IndexOf('/');
            rest = slash < 0 ? "" : path.Substring(slash + 1);
            return slash < 0 ? path : path.Substring(0, slash);
        }

        internal static string ContentType(string path)
        {
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".html":
                case ".htm":
                    return "text/html";
                case ".js":
                    return "application/javascript";
                case ".css":
                    return "text/css";
                case ".svg":
                    return "image/svg+xml";
            }
            return "application/octet-stream";
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                string subPath;
                string route = FirstSegment(Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/'), out subPath);
                IHTTPRouteHandler handler = Routes.Find(route, context.Request.HttpMethod);
                try
                {
                    if (handler == null)
                        RespondNotFound(context.Response);
                    else
                        handler.HandleRequest(context, subPath);
                }
                catch (Exception e)
                {
                    Respond(context.Response, 500, "text/plain", ((e as TargetInvocationException)?.InnerException ?? e).Message);
                }
                context.Response.Close();
            }
        }
    }

    public class WoopsaServer : IHTTPRouteHandler, IDisposable
    {
        private readonly WoopsaObject _root;

        /// <summary>
        /// Serves the Woopsa protocol for root under routePrefix: GET meta/path and read/path,
        /// POST write/path (form field value) and invoke/path/method (a form field per argument).
        /// </summary>
        public WoopsaServer(WoopsaObject root, int port, string routePrefix)
        {
            _root = root;
            WebServer = new WebServer(port);
            WebServer.Routes.Add(routePrefix, HTTPMethod.GET, this);
            WebServer.Routes.Add(routePrefix, HTTPMethod.POST, this);
        }

        public WebServer WebServer { get; }

        public void Dispose()
        {
            WebServer.Dispose();
        }

        void IHTTPRouteHandler.HandleRequest(HttpListenerContext context, string subPath)
        {
            string path;
            string verb = WebServer.FirstSegment(subPath, out path);
            IWoopsaElement element = _root.ByPath(path);
            Dictionary<string, string> form = ReadForm(context.Request);
            string answer = null;
            if (verb == "meta" && element is IWoopsaContainer)
                answer = Meta((IWoopsaContainer)element);
            else if ((verb == "read" || verb == "write") && element is WoopsaProperty)
            {
                WoopsaProperty property = (WoopsaProperty)element;
                if (verb == "write")
                    property.Write(WoopsaValue.ToWoopsaValue(form["value"], property.Type));
                answer = ValueAnswer(property.Value);
            }
            else if (verb == "invoke" && element is WoopsaMethod)
            {
                WoopsaMethod method = (WoopsaMethod)element;
                foreach (WoopsaMethodArgumentInfo argument in method.ArgumentInfos)
                    if (!form.ContainsKey(argument.Name))
                        throw new ArgumentException("Missing argument " + argument.Name);
                answer = ValueAnswer(method.Invoke(method.ArgumentInfos.Select(argument => WoopsaValue.ToWoopsaValue(form[argument.Name], argument.Type)).ToList()));
            }
            if (answer == null)
                WebServer.RespondNotFound(context.Response);
            else
                WebServer.Respond(context.Response, 200, "application/json", answer);
        }

        private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            if (!request.HasEntityBody)
                return form;
            using (StreamReader reader = new StreamReader(request.InputStream, request.ContentEncoding))
                foreach (string field in reader.ReadToEnd().Split('&'))
                {
                    int equal = field.IndexOf('=');
                    if (equal > 0)
                        form[WebUtility.UrlDecode(field.Substring(0, equal))] = WebUtility.UrlDecode(field.Substring(equal + 1));
                }
            return form;
        }

        private static string ValueAnswer(IWoopsaValue value)
        {
            StringBuilder answer = new StringBuilder("{");
            bool quote = !WoopsaFormat.IsBare(value.Type);
            WoopsaFormat.SerializeKeyValue(answer, "Value", value.AsText, quote, quote);
            answer.Append(',');
            WoopsaFormat.SerializeKeyValue(answer, "Type", value.Type.ToString(), true, true);
            return answer.Append('}').ToString();
        }

        private static string Meta(IWoopsaContainer container)
        {
            IWoopsaObject woopsaObject = container as IWoopsaObject;
            IEnumerable<WoopsaProperty> properties = woopsaObject?.Properties.OfType<WoopsaProperty>() ?? Enumerable.Empty<WoopsaProperty>();
            IEnumerable<WoopsaMethod> methods = woopsaObject?.Methods ?? Enumerable.Empty<WoopsaMethod>();
            return "{\"Name\":" + WoopsaFormat.ToJsonString(container.Name)
                + ",\"Properties\":[" + string.Join(",", properties.Select(property => "{\"Name\":" + WoopsaFormat.ToJsonString(property.Name)
                    + ",\"Type\":\"" + property.Type + "\",\"ReadOnly\":" + (property.IsReadOnly ? "true" : "false") + "}"))
                + "],\"Methods\":[" + string.Join(",", methods.Select(method => "{\"Name\":" + WoopsaFormat.ToJsonString(method.Name)
                    + ",\"ReturnType\":\"" + method.ReturnType + "\",\"ArgumentInfos\":[" + string.Join(",", method.ArgumentInfos.Select(argument =>
                        "{\"Name\":" + WoopsaFormat.ToJsonString(argument.Name) + ",\"Type\":\"" + argument.Type + "\"}")) + "]}"))
                + "],\"Items\":[" + string.Join(",", container.Items.Select(item => WoopsaFormat.ToJsonString(item.Name))) + "]}";
        }
    }

    /// <summary>
    /// Serves embedded resources. With a null assembly, the first segment after the route names a
    /// loaded assembly and the rest is the resource's path after the assembly's name, '/' read as
    /// '.': /resources/MyApp/web/index.html is resource MyApp.web.index.html of assembly MyApp.
    /// </summary>
    public class RouteHandlerEmbeddedResources : IHTTPRouteHandler
    {
        private readonly string _resourcePathInAssembly;
        private readonly Assembly _assembly;

        public RouteHandlerEmbeddedResources(string resourcePathInAssembly, Assembly assembly)
        {
            _resourcePathInAssembly = resourcePathInAssembly;
            _assembly = assembly;
        }

        public void HandleRequest(HttpListenerContext context, string subPath)
        {
            Assembly assembly = _assembly;
            if (assembly == null)
            {
                string assemblyName = WebServer.FirstSegment(subPath, out subPath);
                assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == assemblyName);
            }
            string resourceName = string.Join(".", new[] { assembly?.GetName().Name, _resourcePathInAssembly, subPath.Replace('/', '.') }
                .Where(part => !string.IsNullOrEmpty(part)));
            using (Stream stream = assembly?.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                {
                    WebServer.RespondNotFound(context.Response);
                    return;
                }
                MemoryStream content = new MemoryStream();
                stream.CopyTo(content);
                WebServer.Respond(context.Response, 200, WebServer.ContentType(resourceName), content.ToArray());
            }
        }
    }

    /// <summary>
    /// Serves the file at the rest of the URL below the base folder.
    /// </summary>
    public class RouteHandlerFileSystem : IHTTPRouteHandler
    {
        private readonly string _baseDirectory;

        public RouteHandlerFileSystem(string baseDirectory)
        {
            _baseDirectory = Path.GetFullPath(baseDirectory).TrimEnd(Path.DirectorySeparatorChar);
        }

        public void HandleRequest(HttpListenerContext context, string subPath)
        {
            string path = Path.GetFullPath(Path.Combine(_baseDirectory, subPath));
            if (path.StartsWith(_baseDirectory + Path.DirectorySeparatorChar) && File.Exists(path))
                WebServer.Respond(context.Response, 200, WebServer.ContentType(path), File.ReadAllBytes(path));
            else
                WebServer.RespondNotFound(context.Response);
        }
    }
}
