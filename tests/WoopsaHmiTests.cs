/*
 * Runs a real WoopsaServerHmi over HTTP on a loopback port and checks what it publishes for a
 * small view-model tree: metadata, reads, writes, method and command invokes, JSON serialization
 * of subtrees, error statuses, files from a folder and embedded resources. It also checks the
 * WoopsaHmiUtils helpers. The view models at the top form the tree, with a derived child, a class
 * naming a nonexistent type, a plain nested object and a command. Each test builds a fresh Hmi,
 * which picks a free port, creates the server and a client, and disposes both at the end.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using WoopsaHmi;
using Xunit;

namespace Tests
{
    public class ChildViewModel : WoopsaHmiObject
    {
        public int Level { get; set; } = 1;
    }

    /// <summary>
    /// Root.Child is declared as ChildViewModel but holds this type, and the tests expect Extra and
    /// Leaf to be published too; the serialized form lists Extra ahead of the inherited Level.
    /// </summary>
    public class DerivedChildViewModel : ChildViewModel
    {
        public string Extra { get; set; } = "x";
        /// <summary>
        /// A plain class, not a WoopsaHmiObject, yet it is serialized as a nested object with no
        /// TypeModelFullName.
        /// </summary>
        public LeafViewModel Leaf { get; } = new LeafViewModel();
    }

    public class LeafViewModel
    {
        public bool On { get; set; } = true;
    }

    /// <summary>
    /// Reports a type name that resolves to no type, so the tests expect only the declared type's
    /// members: Extra of RenamedDerivedViewModel appears neither in its meta nor in its serialized
    /// form.
    /// </summary>
    public class RenamedViewModel : IWoopsaHmiPolymorphicObject
    {
        public string TypeModelFullName => "No.Such.Type";
    }

    public class RenamedDerivedViewModel : RenamedViewModel
    {
        public int Extra { get; set; }
    }

    public class RootViewModel : WoopsaHmiObject
    {
        public RootViewModel()
        {
            // The command parses its parameter as an integer and adds it to Count, so from 2 with
            // "3" Count reaches 5; non-numeric text makes int.Parse throw.
            Increment = new WoopsaCommand(parameter => Count += int.Parse((string)parameter));
        }

        /// <summary>
        /// The embedded quotes check that values come back JSON-escaped.
        /// </summary>
        public string Title { get; set; } = "Bench \"A\"";
        public int Count { get; set; } = 2;
        public string ResourceUrlPage { get; set; } = "/resources/Tests/page.html";
        public ChildViewModel Child { get; set; } = new DerivedChildViewModel();
        public RenamedViewModel Renamed { get; set; } = new RenamedDerivedViewModel();
        public WoopsaCommand Increment { get; }

        public double Scale(double value) => value * 2;

        /// <summary>
        /// The exception message becomes the body of the 500 response.
        /// </summary>
        public void Fail() => throw new InvalidOperationException("failed on purpose");
    }

    public class WoopsaHmiTests
    {
        [Fact]
        public void PublishesTheViewModelTreeForReadWriteAndInvoke()
        {
            var root = new RootViewModel();
            using (var hmi = new Hmi(root))
            {
                // The root is published under the name hmi.
                Assert.Contains("\"Name\":\"hmi\"", hmi.Get("woopsa/meta/").Body);
                Assert.Equal("{\"Value\":\"Bench \\\"A\\\"\",\"Type\":\"Text\"}", hmi.Get("woopsa/read/Title").Body);
                // A write answers with the new value and also reaches the underlying property.
                Assert.Equal("{\"Value\":5,\"Type\":\"Integer\"}", hmi.Post("woopsa/write/Count", "value", "5").Body);
                Assert.Equal(5, root.Count);
                // 1.5 times 2 is 3, which is written without a fraction but still typed Real.
                Assert.Equal("{\"Value\":3,\"Type\":\"Real\"}", hmi.Post("woopsa/invoke/Scale", "value", "1.5").Body);

                Assert.Equal(HttpStatusCode.NotFound, hmi.Get("woopsa/read/Missing").Status);
                var failed = hmi.Post("woopsa/invoke/Fail");
                Assert.Equal(HttpStatusCode.InternalServerError, failed.Status);
                Assert.Equal("failed on purpose", failed.Body);
            }
        }

        [Fact]
        public void SerializeReturnsTheSubtreeAsOneJsonObject()
        {
            using (var hmi = new Hmi(new RootViewModel()))
            {
                // Exact string comparison fixes the member order and the spaced colon before
                // nested objects, so any layout change in the serializer fails here.
                Assert.Equal("{\"Value\":{\"Extra\":\"x\",\"Level\":1,\"TypeModelFullName\":\"Tests.DerivedChildViewModel\",\"Leaf\" : {\"On\":true}},\"Type\":\"JsonData\"}",
                    hmi.Post("woopsa/invoke/Serialize", "Path", "Child").Body);
                // The command Increment serializes as an empty object.
                Assert.Equal("{\"Value\":{\"Title\":\"Bench \\\"A\\\"\",\"Count\":2,\"ResourceUrlPage\":\"/resources/Tests/page.html\",\"TypeModelFullName\":\"Tests.RootViewModel\","
                    + "\"Child\" : {\"Extra\":\"x\",\"Level\":1,\"TypeModelFullName\":\"Tests.DerivedChildViewModel\",\"Leaf\" : {\"On\":true}},"
                    + "\"Renamed\" : {\"TypeModelFullName\":\"No.Such.Type\"},\"Increment\" : {}},\"Type\":\"JsonData\"}",
                    hmi.Post("woopsa/invoke/Serialize", "Path", "/").Body);

                var missing = hmi.Post("woopsa/invoke/Serialize", "Path", "Nothing");
                Assert.Equal(HttpStatusCode.InternalServerError, missing.Status);
                // An unknown path surfaces as a 500 whose body is the error text, not as a 404.
                Assert.Equal("Item not found Nothing", missing.Body);
            }
        }

        [Fact]
        public void TypeModelFullNamePublishesTheDerivedViewModel()
        {
            using (var hmi = new Hmi(new RootViewModel()))
            {
                Assert.Contains("\"Name\":\"Extra\"", hmi.Get("woopsa/meta/Child").Body);
                Assert.Equal("{\"Value\":\"x\",\"Type\":\"Text\"}", hmi.Get("woopsa/read/Child/Extra").Body);
                Assert.DoesNotContain("\"Name\":\"Extra\"", hmi.Get("woopsa/meta/Renamed").Body);
            }
        }

        [Fact]
        public void ResourceUrlPropertiesArePublishedAsResourceUrl()
        {
            using (var hmi = new Hmi(new RootViewModel()))
            {
                // The property is published with the ResourceUrl type instead of Text.
                Assert.Contains("{\"Name\":\"ResourceUrlPage\",\"Type\":\"ResourceUrl\",\"ReadOnly\":false}", hmi.Get("woopsa/meta/").Body);
                Assert.Equal("{\"Value\":\"/resources/Tests/page.html\",\"Type\":\"ResourceUrl\"}", hmi.Get("woopsa/read/ResourceUrlPage").Body);
            }
        }

        [Fact]
        public void FilesAreServedOnlyFromTheGivenFolder()
        {
            // A fresh GUID-named folder keeps runs apart, and the finally block deletes it.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "sub", "a.txt"), "file content");
            try
            {
                using (var hmi = new Hmi(new RootViewModel(), folder))
                {
                    Assert.Equal("file content", hmi.Get("files/sub/a.txt").Body);
                    Assert.Equal(HttpStatusCode.NotFound, hmi.Get("files/sub/b.txt").Status);
                }
                // Without a base folder the same URL gives 404, so files are served only when a
                // folder is passed.
                using (var hmi = new Hmi(new RootViewModel()))
                    Assert.Equal(HttpStatusCode.NotFound, hmi.Get("files/sub/a.txt").Status);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void EmbeddedResourcesAreServedByAssemblyAndPath()
        {
            using (var hmi = new Hmi(new RootViewModel()))
            {
                // The URL names the assembly, Tests, and then the resource path inside it.
                var page = hmi.Get("resources/Tests/page.html");
                Assert.Equal("<p>embedded page</p>\n", page.Body);
                Assert.Equal("text/html", page.ContentType);
                Assert.Equal(HttpStatusCode.NotFound, hmi.Get("resources/Tests/missing.html").Status);
            }
        }

        [Fact]
        public void WoopsaCommandIsInvokedThroughItsItem()
        {
            var root = new RootViewModel();
            int raised = 0;
            // Counts CanExecuteChanged raises so that the invoke of OnCanExecuteChanged can be
            // checked.
            root.Increment.CanExecuteChanged += (sender, e) => raised++;
            using (var hmi = new Hmi(root))
            {
                // The command is reached through its Execute member, and with parameter 3 Count
                // goes from 2 to 5.
                Assert.Equal(HttpStatusCode.OK, hmi.Post("woopsa/invoke/Increment/Execute", "parameter", "3").Status);
                Assert.Equal(5, root.Count);
                hmi.Post("woopsa/invoke/Increment/OnCanExecuteChanged");
                Assert.Equal(1, raised);
            }
        }

        [Fact]
        public void UtilsFindTypesAndLeaveOutCollectionMembers()
        {
            Assert.Equal(typeof(DerivedChildViewModel), WoopsaHmiUtils.GetType("Tests.DerivedChildViewModel"));
            Assert.Null(WoopsaHmiUtils.GetType("No.Such.Type"));

            Assert.False(WoopsaHmiUtils.IsWoopsaHmiPublishedProperty(typeof(List<int>).GetProperty("Count")));
            Assert.False(WoopsaHmiUtils.IsWoopsaHmiPublishedProperty(typeof(Collection<int>).GetProperty("Count")));
            // A MethodInfo is passed here as well, so the check takes any member, and Move on
            // ObservableCollection is left out.
            Assert.False(WoopsaHmiUtils.IsWoopsaHmiPublishedProperty(typeof(ObservableCollection<int>).GetMethod("Move")));
            // Unlike the Count of List and Collection, the Count of Dictionary stays published.
            Assert.True(WoopsaHmiUtils.IsWoopsaHmiPublishedProperty(typeof(Dictionary<int, int>).GetProperty("Count")));
            Assert.True(WoopsaHmiUtils.IsWoopsaHmiPublishedProperty(typeof(ChildViewModel).GetProperty("Level")));
        }

        // A WoopsaServerHmi on a free localhost port, with a client for it.
        private sealed class Hmi : IDisposable
        {
            private readonly WoopsaServerHmi _server;
            private readonly HttpClient _client;

            public Hmi(RootViewModel root, string baseFilesDirectory = null)
            {
                // Binding port 0 lets the OS pick a free port, and the listener is stopped at once
                // so the server can bind that port.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                _server = WoopsaServerHmi.Create(root, baseFilesDirectory, port: port);
                // Skipping the proxy keeps localhost requests direct.
                _client = new HttpClient(new HttpClientHandler { UseProxy = false }) { BaseAddress = new Uri("http://localhost:" + port + "/") };
            }

            /// <summary>
            /// .Result blocks until the response arrives, which keeps the tests synchronous.
            /// </summary>
            public (HttpStatusCode Status, string Body, string ContentType) Get(string url) => Answer(_client.GetAsync(url).Result);

            /// <summary>
            /// nameValues alternates names and values, so an odd count makes the last name index
            /// past the end.
            /// </summary>
            public (HttpStatusCode Status, string Body, string ContentType) Post(string url, params string[] nameValues)
            {
                var fields = new List<KeyValuePair<string, string>>();
                for (int i = 0; i < nameValues.Length; i += 2)
                    fields.Add(new KeyValuePair<string, string>(nameValues[i], nameValues[i + 1]));
                return Answer(_client.PostAsync(url, new FormUrlEncodedContent(fields)).Result);
            }

            /// <summary>
            /// MediaType is null when the response has no Content-Type header.
            /// </summary>
            private static (HttpStatusCode, string, string) Answer(HttpResponseMessage response) =>
                (response.StatusCode, response.Content.ReadAsStringAsync().Result, response.Content.Headers.ContentType?.MediaType);

            public void Dispose()
            {
                _client.Dispose();
                _server.Dispose();
            }
        }
    }
}
