/*
 * Builds a Swagger document from the three On overloads and the parameterless Stop of a nested
 * service, then checks the resulting JSON. GetRequestName strips "Request" from the parameter type
 * name, so PingRequest becomes the path /Ping, and the request, result and enum types appear under
 * definitions. The JSON must first pass System.Text.Json, which rejects trailing commas, before
 * Newtonsoft reads it for the assertions.
 */
using System.ComponentModel;
using System.Linq;
using Assets.Scripts.Components.Service.Swagger;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Valvatro.Tests
{
    public class SwaggerFactoryTests
    {
        /// <summary>
        /// Only Text is expected in the required list: the nullable Count stays optional and keeps
        /// the int32 format of int.
        /// </summary>
        public class PingRequest { public string Text { get; set; } public int? Count { get; set; } }
        public class PingResult { public bool Alive { get; set; } public long[] Values { get; set; } }
        public enum Mode { Fast, Slow }
        public class ModeRequest { public Mode Mode { get; set; } }
        public class StopRequest { }

        private class Service
        {
            /// <summary>
            /// The Description text becomes the operation description of /Ping.
            /// </summary>
            [Description("Ping the player")]
            public PingResult On(PingRequest request) { return null; }
            /// <summary>
            /// A string result makes produces hold "string" instead of "application/json".
            /// </summary>
            public string On(ModeRequest request) { return null; }
            public void On(StopRequest request) { }
            public void Stop() { }
        }

        [Fact]
        public void DocumentParsesWithOnePostPathPerOnMethod()
        {
            var factory = new SwaggerFactory
            {
                // No version: the info node ends with a null, left out.
                InfoTitle = "Api", InfoDescription = "Requests", Host = "127.0.0.1:8990",
                XServerUrl = "http://127.0.0.1:8990/",
                GetRequestName = m => m.GetParameters()[0].ParameterType.Name.Replace("Request", "")
            };
            // Stop is passed along with the On overloads, but the expected paths are only the
            // three that come from request types.
            var methods = typeof(Service).GetMethods().Where(m => m.Name == "On" || m.Name == "Stop").ToArray();

            string json = factory.ToSwagger(methods);
            // A strict parser: no trailing comma.
            System.Text.Json.JsonDocument.Parse(json).Dispose();
            var doc = JObject.Parse(json);

            var paths = (JObject)doc["paths"];
            Assert.Equal(new[] { "/Ping", "/Mode", "/Stop" }, paths.Properties().Select(p => p.Name).ToArray());
            Assert.Null(doc["info"]["version"]);
            // A void method answers with no schema.
            Assert.Null(paths["/Stop"]["post"]["responses"]["200"]["schema"]);
            Assert.Equal("Ping the player", (string)paths["/Ping"]["post"]["description"]);
            Assert.True((bool)paths["/Ping"]["post"]["parameters"][0]["required"]);
            Assert.Equal("application/json", (string)paths["/Ping"]["post"]["produces"][0]);
            Assert.Equal("string", (string)paths["/Mode"]["post"]["produces"][0]);
            var ping = doc["definitions"]["PingRequest"];
            Assert.Equal(new[] { "Text" }, ping["required"].Select(t => (string)t).ToArray());
            Assert.Equal("int32", (string)ping["properties"]["Count"]["format"]);
            Assert.Equal("boolean", (string)doc["definitions"]["PingResult"]["properties"]["Alive"]["type"]);
            Assert.Equal(new[] { "Fast", "Slow" }, doc["definitions"]["Mode"]["enum"].Select(t => (string)t).ToArray());
        }
    }
}
