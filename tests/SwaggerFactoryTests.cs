using System.ComponentModel;
using System.Linq;
using Assets.Scripts.Components.Service.Swagger;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Valvatro.Tests
{
    public class SwaggerFactoryTests
    {
        public class PingRequest { public string Text { get; set; } public int? Count { get; set; } }
        public class PingResult { public bool Alive { get; set; } public long[] Values { get; set; } }
        public enum Mode { Fast, Slow }
        public class ModeRequest { public Mode Mode { get; set; } }

        private class Service
        {
            [Description("Ping the player")]
            public PingResult On(PingRequest request) { return null; }
            public string On(ModeRequest request) { return null; }
            public void Stop() { }
        }

        [Fact]
        public void DocumentParsesWithOnePostPathPerOnMethod()
        {
            var factory = new SwaggerFactory
            {
                InfoTitle = "Api", InfoDescription = "Requests", InfoVersion = "1", Host = "127.0.0.1:8990",
                XVerverUrl = "http://127.0.0.1:8990/",
                GetRequestName = m => m.GetParameters()[0].ParameterType.Name.Replace("Request", "")
            };
            var methods = typeof(Service).GetMethods().Where(m => m.Name == "On" || m.Name == "Stop").ToArray();

            var doc = JObject.Parse(factory.ToSwagger(methods));

            var paths = (JObject)doc["paths"];
            Assert.Equal(new[] { "/Ping", "/Mode" }, paths.Properties().Select(p => p.Name).ToArray());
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
