using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace AllaRo.JSONParser.Example
{
    /// <summary>
    /// Does the script host's part: there is no COM here, so the class is created directly and
    /// used only through IbelreVex, as a script's CreateObject("belreVex") would be.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            IbelreVex parser = new cbelreVex();
            JObject doc = parser.DeserializeString(File.ReadAllText(args[0]));
            if (doc == null)
            {
                Console.Error.WriteLine(args[0] + " does not hold a JSON object.");
                return 1;
            }

            for (int i = 0; i < parser.GetTokenChildCount(doc); i++)
            {
                JProperty prop = (JProperty)parser.GetChild(doc, i);
                JToken value = parser.GetChild(prop, 0);
                Console.WriteLine(parser.GetPropertyName(prop) + "\t" + parser.GetTokenTypeAsString(value) + "\t" + parser.GetTokenValueAsString(value));
            }

            Console.WriteLine(parser.JSONToXML(parser.Serialize(doc)));
            return 0;
        }
    }
}
