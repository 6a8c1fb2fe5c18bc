/*
 * Converts objects to and from JSON with Newtonsoft.Json. Serialize produces compact JSON and then
 * reformats it with four-space indentation.
 */
using Newtonsoft.Json;
using System.IO;

namespace ParaHelper.Utilities
{
    public static class SerializeUtil
    {
        public static string Serialize(object obj)
        {
            return FormatJsonString(JsonConvert.SerializeObject(obj));
        }

        public static T Deserialize<T>(string str)
        {
            return JsonConvert.DeserializeObject<T>(str);
        }

        public static string FormatJsonString(string str)
        {
            JsonSerializer serializer = new JsonSerializer();
            TextReader tr = new StringReader(str);
            JsonTextReader jtr = new JsonTextReader(tr);
            // Parsing the text into an untyped object and writing it back re-indents any JSON.
            // When the text parses to null, such as the literal null, it is returned unchanged.
            object obj = serializer.Deserialize(jtr);
            if (obj != null)
            {
                StringWriter sw = new StringWriter();
                JsonTextWriter jtw = new JsonTextWriter(sw)
                {
                    Formatting = Formatting.Indented,
                    Indentation = 4,
                    IndentChar = ' '
                };
                serializer.Serialize(jtw, obj);
                return sw.ToString();
            }
            else
            {
                return str;
            }
        }
    }
}
