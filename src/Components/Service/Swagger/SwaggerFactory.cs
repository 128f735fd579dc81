/*
 * Builds a Swagger 2.0 JSON description of handler methods by reflection. ToSwagger makes one POST
 * path per method that has a parameter, with its first parameter as the body and its return type
 * as the 200 response. GetType maps each .NET type to a schema and queues class and enum types for
 * the definitions section. ToSwagger then drains that queue until writing definitions adds no new
 * types. JsonNode holds the resulting tree and prints it, tracking indentation with a static
 * counter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Assets.Scripts.Components.Service.Swagger
{
    /// <summary>
    /// Minimal JSON writer used for the API description; keys keep insertion order and string
    /// values are escaped.
    /// </summary>
    public class JsonNode
    {
        /// <summary>
        /// A repeated name makes SetProperty throw, because Dictionary.Add rejects duplicate keys.
        /// </summary>
        private readonly IDictionary<string, object> _properties = new Dictionary<string, object>();
        /// <summary>
        /// Nesting depth shared by every node. ToString raises it on entry and lowers it on exit,
        /// so a child printed from inside a parent's ToString is indented one level (3 spaces)
        /// deeper.
        /// </summary>
        private static int _increment = 0;

        /// <summary>
        /// Returns the node itself so calls can be chained. Null values are stored but skipped when
        /// printing.
        /// </summary>
        public JsonNode SetProperty<T>(string name, T obj)
        {
            _properties.Add(name, obj);
            return this;
        }

        /// <summary>
        /// Strings go through the JSON serializer so quotes and escapes are written correctly.
        /// Bools become lowercase literals. Everything else, including nested JsonNodes, uses
        /// ToString.
        /// </summary>
        private string PrintValue(object value)
        {
            if (value is string)
            {
                return JsonFx.Json.JsonWriter.Serialize(value);
            }
            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }
            return value.ToString();
        }

        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            sb.Append("{\n");
            _increment++;
            var i = 0;
            // Commas are placed using the count of non-null values. Example: values a, null, b
            // give printed = 2, so a gets a comma and b does not.
            var printed = _properties.Values.Count(v => v != null);
            foreach (var pair in _properties)
            {
                sb.Append(new string(' ', 3 * _increment));
                // Any enumerable other than a string prints as a JSON array, one element per line,
                // indented one level deeper than its key. Elements go through PrintValue, so
                // JsonNode elements nest.
                if (pair.Value is System.Collections.IEnumerable && !(pair.Value is string))
                {
                    var indent = new string(' ', 3 * _increment);
                    _increment++;
                    sb.AppendFormat("\"{0}\": [\n{1}\n{2}]", pair.Key, string.Join(",\n", (pair.Value as System.Collections.IEnumerable).Cast<object>().Select(k => new string(' ', 3 * _increment) + PrintValue(k)).ToArray()), indent);
                    _increment--;
                }
                else if (pair.Value != null)
                {
                    sb.AppendFormat("\"{0}\": {1}", pair.Key, PrintValue(pair.Value));
                }
                else
                {
                    // Null values are dropped and not counted, so no comma follows the last one
                    // printed.
                    continue;
                }
                if (i + 1 != printed)
                {
                    sb.Append(",");
                }
                sb.Append("\n");
                i++;
            }

            // Restores the depth so the closing brace lines up with the parent's key.
            _increment--;
            sb.Append(new string(' ', 3 * _increment));
            sb.Append("}");
            return sb.ToString();
        }
    }

    public class SwaggerFactory
    {
        /// <summary>
        /// Path names must be unique, because two methods mapped to the same name make the paths
        /// node throw on the duplicate key.
        /// </summary>
        public Func<MethodInfo, string> GetRequestName { get; set; }

        private readonly HashSet<Type> _knownTypes = new HashSet<Type>();
        private readonly Queue<Type> _typesToWrite = new Queue<Type>();

        public SwaggerFactory()
        {
            GetRequestName = GetRequestNameDefault;
            BasePath = "/";
        }

        public string GetRequestNameDefault(MethodInfo methodInfo)
        {
            return methodInfo.Name;
        }

        /// <summary>
        /// With useRef, a class or enum other than string or an array becomes a $ref to
        /// #/definitions/Name and is queued for the definitions section. Otherwise the type is
        /// described inline, with Nullable&lt;T&gt; unwrapped first so that int? is written as
        /// int32.
        /// </summary>
        private JsonNode GetType(Type type, bool useRef, string description)
        {
            JsonNode result = new JsonNode();
            if ((type.IsClass || type.IsEnum) && useRef && !type.IsArray && type != typeof(string))
            {
                result.SetProperty("$ref", "#/definitions/" + type.Name);
                // The known-type set guards the queue, so each type gets a single definition. A
                // class holding a property of its own type becomes a $ref instead of recursing
                // forever.
                if (!_knownTypes.Contains(type))
                {
                    _knownTypes.Add(type);
                    _typesToWrite.Enqueue(type);
                }
            }
            else
            {
                Type underlyingType = Nullable.GetUnderlyingType(type);
                if (underlyingType != null)
                {
                    type = underlyingType;
                }
                if (description != null)
                {
                    result.SetProperty("description", description);
                }


                if (type == typeof(string))
                {
                    result.SetProperty("type", "string").SetProperty("format", "string");
                }
                else if (type.IsArray)
                {
                    result.SetProperty("type", "array").SetProperty("items", GetType(type.GetElementType(), true, null));
                }
                else if (type.IsClass)
                {
                    // Each public property becomes its own schema, by reference when it is a class
                    // or enum, carrying its Description attribute text if one is present.
                    var properties = new JsonNode();
                    var typeProperties = type.GetProperties();
                    foreach (var pro in typeProperties)
                    {
                        var info = pro.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute;
                        properties.SetProperty(pro.Name, GetType(pro.PropertyType, true, info != null ? info.Description : null));
                    }

                    result.SetProperty("type", "object").SetProperty("properties", properties);
                    // Example: properties int Id, int? Age and string Name give required = Id,
                    // Name, because only Nullable<T> counts as optional.
                    var required = typeProperties.Where(k => IsRequired(k)).Select(k => k.Name).ToArray();
                    if (required.Length > 0)
                    {
                        result.SetProperty("required", required);
                    }
                }
                else if (type.IsEnum)
                {
                    // Enums are written as strings listing their member names, not their numeric
                    // values.
                    result.SetProperty("type", "string").SetProperty("enum", Enum.GetNames(type));
                }
                else if (type == typeof(Guid))
                {
                    result.SetProperty("type", "string").SetProperty("format", "uuid");
                }
                else if (type == typeof(int))
                {
                    result.SetProperty("type", "integer").SetProperty("format", "int32");
                }
                else if (type == typeof(long))
                {
                    result.SetProperty("type", "integer").SetProperty("format", "int64");
                }
                else if (type == typeof(float))
                {
                    result.SetProperty("type", "number").SetProperty("format", "float");
                }
                else if (type == typeof(double))
                {
                    result.SetProperty("type", "number").SetProperty("format", "double");
                }
                else if (type == typeof(DateTime))
                {
                    result.SetProperty("type", "string").SetProperty("format", "date-time");
                }
                else if (type == typeof(bool))
                {
                    result.SetProperty("type", "boolean");
                }
                else
                {
                    // Any other type, for example decimal, byte or an interface, stops generation
                    // with an exception.
                    throw new Exception("Not supported type " + type.FullName);
                }
            }
            return result;
        }

        private bool IsRequired(PropertyInfo propertyInfo)
        {
            return Nullable.GetUnderlyingType(propertyInfo.PropertyType) == null;
        }

        public string BasePath { get; set; }
        public string XServerUrl { get; set; }
        public string Host { get; set; }
        public string InfoVersion { get; set; }
        public string InfoDescription { get; set; }
        public string InfoTitle { get; set; }

        /// <summary>
        /// Builds the paths first, then the definitions. Each definition written can queue further
        /// types found in its properties.
        /// </summary>
        public string ToSwagger(MethodInfo[] methods)
        {
            var paths = new JsonNode();
            foreach (var method in methods)
            {
                var parameter = method.GetParameters().FirstOrDefault();
                // Methods without parameters are skipped. Only the first parameter is described,
                // as the request body.
                if (parameter == null) continue;
                var produce = "string";
                // Class return types other than string are advertised as JSON. Everything else,
                // including void and value types, is advertised as string.
                if (method.ReturnType.IsClass && method.ReturnType != typeof(string))
                {
                    produce = "application/json";
                }
                var info = method.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute;
                paths.SetProperty("/" + GetRequestName(method), new JsonNode().SetProperty("post", new JsonNode().SetProperty("consumes", new string[] { "application/json" })
                    .SetProperty("produces", new string[] { produce })
                    .SetProperty("summary", "")
                    .SetProperty("description", info != null ? info.Description : null)
                    .SetProperty("parameters", new JsonNode[] {
                         new JsonNode().SetProperty("in", "body" )
                         .SetProperty("name", "body")
                         .SetProperty("required", true)
                         .SetProperty("schema", GetType(parameter.ParameterType, true, null))
                    })
                    .SetProperty("responses", new JsonNode().SetProperty("200", new JsonNode().SetProperty("description", "---").SetProperty("schema", method.ReturnType == typeof(void) ? null : GetType(method.ReturnType, true, null))))));
                // GetType has already queued class and enum types, so these checks mostly add
                // value types and void. Those are dropped later because the definitions loop
                // writes only classes and enums.
                if (!_knownTypes.Contains(parameter.ParameterType))
                {
                    _knownTypes.Add(parameter.ParameterType);
                    _typesToWrite.Enqueue(parameter.ParameterType);
                }
                if (!_knownTypes.Contains(method.ReturnType))
                {
                    _knownTypes.Add(method.ReturnType);
                    _typesToWrite.Enqueue(method.ReturnType);
                }
            }


            var definitions = new JsonNode();
            // Runs until the queue is empty, because GetType can enqueue more types while a
            // definition is being written.
            while (_typesToWrite.Count > 0)
            {
                var writeMe = _typesToWrite.Dequeue();
                var info = writeMe.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute;
                if (writeMe.IsClass || writeMe.IsEnum)
                {
                    // string is a class but is always described inline, so it never gets a
                    // definition.
                    if (writeMe != typeof(string))
                    {
                        definitions.SetProperty(writeMe.Name, GetType(writeMe, false, info != null ? info.Description : null));
                    }
                }
            }

            // Header values left null, such as Host or InfoTitle, are omitted from the output
            // because JsonNode skips null values.
            return new JsonNode()
                    .SetProperty("swagger", "2.0")
                    .SetProperty("info", new JsonNode().SetProperty("title", InfoTitle).SetProperty("description", InfoDescription).SetProperty("version", InfoVersion))
                    .SetProperty("host", Host)
                    .SetProperty("schemes", new string[] { "http" })
                    .SetProperty("x-servers", new JsonNode[]
                    {
                        new JsonNode().SetProperty( "url", XServerUrl).SetProperty("variables", new JsonNode().SetProperty("ip-address", new JsonNode().SetProperty("default", "127.0.0.1")))
                    })
                    .SetProperty("basePath", BasePath)
                    .SetProperty("produces", new string[] { "application/json" })
                    .SetProperty("paths", paths)
                    .SetProperty("definitions", definitions).ToString();

        }
    }
}
