/*
 * Exercises the parser library the way a script would, calling every job through the IbelreVex
 * interface on a cbelreVex instance. The first region covers normal parsing, inspection, lookup,
 * building, editing and XML conversion, and the second covers the null, empty and error paths.
 * Most tests create their document with DeserializeString and pass the returned tokens back into
 * the other calls, so those tests also depend on parsing working. Expected strings pin the exact
 * compact text the library writes.
 */
using System;
using Newtonsoft.Json.Linq;
using Xunit;

namespace AllaRo.JSONParser.Tests
{
    /// <summary>
    /// Calls the library as a script does: through the IbelreVex dispatch interface.
    /// </summary>
    public class cbelreVexTests
    {
        /// <summary>
        /// xUnit creates a new instance of the test class for each test, so every test gets its own
        /// parser and no state carries over between tests.
        /// </summary>
        private readonly IbelreVex parser = new cbelreVex();

        #region Jobs

        [Fact]
        public void DeserializeStringParsesAnObject()
        {
            JObject doc = parser.DeserializeString("{\"name\":\"pen\",\"count\":2}");

            Assert.Equal("pen", (string)doc["name"]);
            Assert.Equal(2, (int)doc["count"]);
        }

        [Fact]
        public void SerializeWritesCompactText()
        {
            string json = "{\"a\":[1,true,null],\"b\":{\"c\":\"x\"}}";

            // Parsing and then serializing must give back the same compact text, so key order and
            // the boolean and null values survive the round trip unchanged.
            Assert.Equal(json, parser.Serialize(parser.DeserializeString(json)));
        }

        [Fact]
        public void InspectsTokens()
        {
            JObject doc = parser.DeserializeString("{\"a\":{\"b\":[10,\"x\"]}}");

            JToken prop = parser.GetChild(doc, 0);
            Assert.Equal((int)JTokenType.Property, parser.GetTokenType(prop));
            Assert.Equal("Property", parser.GetTokenTypeAsString(prop));
            Assert.Equal("a", parser.GetPropertyName((JProperty)prop));
            Assert.True(parser.GetHasValues(prop));

            // Walks from property a to its value object, then to property b, then to the array: on
            // a JProperty child 0 is its value, and on a JObject child 0 is its first property.
            JToken arr = parser.GetChild(parser.GetChild(parser.GetChild(prop, 0), 0), 0);
            Assert.Equal(2, parser.GetTokenChildCount(arr));
            JToken item = parser.GetChild(arr, 1);
            Assert.Equal("x", parser.GetTokenValueAsString(item));
            Assert.Equal("10", parser.GetTokenValueAsString(parser.GetChild(arr, 0)));
            // The path names properties by name and array entries by zero-based index, so the
            // second entry of b under a is a.b[1].
            Assert.Equal("a.b[1]", parser.GetTokenPath(item));
            Assert.Same(arr, parser.GetTokenParent(item));
        }

        [Fact]
        public void FindsByNameAndPath()
        {
            JObject doc = parser.DeserializeString("{\"name\":\"list\",\"items\":[{\"id\":1},{\"id\":2}]}");

            Assert.Equal("list", parser.GetValue(doc, "name"));
            Assert.Equal(JTokenType.Array, parser.GetChildByName(doc, "items").Type);
            // GetAtPath takes a JSONPath starting at $, and index 1 picks the second item, whose
            // id is 2.
            Assert.Equal("2", parser.GetTokenValueAsString(parser.GetAtPath(doc, "$.items[1].id")));
            // The [*] wildcard matches every array entry, so both ids come back in document order.
            JToken[] ids = parser.SelectTokens(doc, "$.items[*].id");
            Assert.Equal(new[] { 1, 2 }, Array.ConvertAll(ids, t => (int)t));
        }

        [Fact]
        public void BuildsADocument()
        {
            JObject obj = parser.NewJSONObject();
            JArray arr = parser.NewJSONArray();
            parser.AddString(obj, "s", "t");
            parser.AddInteger(obj, "i", 3);
            parser.AddBoolean(obj, "b", true);
            parser.AddNull(obj, "n");
            // Array entries have no name, so null is passed.
            parser.AddInteger(arr, null, 1);
            parser.AddObject(obj, "list", arr);

            // Properties appear in the order they were added, and the array, filled before it was
            // attached, shows its one item.
            Assert.Equal("{\"s\":\"t\",\"i\":3,\"b\":true,\"n\":null,\"list\":[1]}", parser.Serialize(obj));
        }

        [Fact]
        public void EditsADocument()
        {
            string json = "{\"a\":1,\"b\":2,\"c\":{\"d\":3}}";
            JObject doc = parser.DeserializeString(json);
            // The clone is taken before the edits, and the last assertion shows it keeps the
            // original text after doc is emptied.
            JToken copy = parser.DeepClone(doc);

            // Removing child 0 takes out property a itself, not only its value, and b is then
            // removed by name, which leaves only c.
            parser.RemoveFromParent(parser.GetChild(doc, 0));
            parser.RemoveChild(doc, "b");
            Assert.Equal("{\"c\":{\"d\":3}}", parser.Serialize(doc));

            parser.RemoveAllChildren(doc);
            Assert.Equal(0, parser.GetTokenChildCount(doc));
            Assert.Equal(json, parser.Serialize((JObject)copy));
        }

        [Fact]
        public void ConvertsXMLToJSON()
        {
            Assert.Equal("{\"r\":{\"a\":\"1\",\"b\":\"x\"}}", parser.XMLToJSON("<r><a>1</a><b>x</b></r>"));
        }

        [Fact]
        public void ConvertsJSONToXML()
        {
            string xml = parser.JSONToXML("{\"r\":{\"a\":1,\"b\":\"x\"}}");

            // Only the end of the output is compared, so anything written before the root element
            // does not affect the test.
            Assert.EndsWith("<r><a>1</a><b>x</b></r>", xml);
        }

        #endregion

        #region Rules and error paths

        /// <summary>
        /// Both an array at the top level and cut-off text must give null rather than throw.
        /// </summary>
        [Theory]
        [InlineData("[1,2]")]
        [InlineData("{\"a\":")]
        public void DeserializeStringGivesNullForNonObjectOrBadText(string json)
        {
            Assert.Null(parser.DeserializeString(json));
        }

        [Fact]
        public void GetChildByNameGivesNullWhenNothingFits()
        {
            JObject doc = parser.DeserializeString("{\"a\":[1]}");

            Assert.Null(parser.GetChildByName(doc, "missing"));
            // Asking an array for a named child and passing a null token both give null.
            Assert.Null(parser.GetChildByName(doc["a"], "a"));
            Assert.Null(parser.GetChildByName(null, "a"));
        }

        [Fact]
        public void AddIgnoresNameOnArrayAndDropsValueOnScalar()
        {
            JArray arr = parser.NewJSONArray();
            JValue scalar = new JValue(5);

            parser.AddString(arr, "ignored", "v");
            // A scalar cannot hold children, so this call leaves it unchanged with the value 5.
            parser.AddString(scalar, "p", "v");

            Assert.Equal("[\"v\"]", arr.ToString(Newtonsoft.Json.Formatting.None));
            Assert.Equal("5", parser.GetTokenValueAsString(scalar));
        }

        [Fact]
        public void GetTokenValueAsStringGivesEmptyForObjectAndNull()
        {
            Assert.Equal("", parser.GetTokenValueAsString(parser.NewJSONObject()));
            // An object and a JSON null both give the empty string, not null.
            Assert.Equal("", parser.GetTokenValueAsString(JValue.CreateNull()));
        }

        [Fact]
        public void GetTokenValueAsStringWritesGuidUriBytesAndTimeSpan()
        {
            Assert.Equal("00000000-0000-0000-0000-000000000000", parser.GetTokenValueAsString(new JValue(Guid.Empty)));
            Assert.Equal("http://example.org/a?b=1", parser.GetTokenValueAsString(new JValue(new Uri("http://example.org/a?b=1"))));
            Assert.Equal("AQID", parser.GetTokenValueAsString(new JValue(new byte[] { 1, 2, 3 })));
            Assert.Equal("01:30:00", parser.GetTokenValueAsString(new JValue(TimeSpan.FromMinutes(90))));
        }

        [Fact]
        public void SelectTokensGivesEmptyArrayWhenNothingMatches()
        {
            Assert.Empty(parser.SelectTokens(parser.DeserializeString("{\"a\":1}"), "$.b"));
        }

        [Fact]
        public void JSONToXMLThrowsForTwoTopLevelProperties()
        {
            // XML needs a single root element, so an object with two top-level properties cannot
            // be converted.
            Assert.ThrowsAny<Exception>(() => parser.JSONToXML("{\"a\":1,\"b\":2}"));
        }

        #endregion
    }
}
