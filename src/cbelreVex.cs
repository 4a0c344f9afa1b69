/*
 * Implements the dispatch interface as stateless wrappers over Json.NET, with no fields shared
 * between calls. Tokens come from DeserializeString, NewJSONObject or NewJSONArray and are handed
 * back by the caller to the navigation, Add, Remove and query methods, which read or change them
 * in place. Serialize, DeserializeString and GetChildByName catch exceptions and return an empty
 * string or null. The other members let Json.NET and cast exceptions reach the COM caller, for
 * example on null tokens, wrong token kinds or bad indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;
using System.Xml;
using System.Xml.Linq;
using System.IO;

namespace AllaRo.JSONParser
{
    /// <summary>
    /// COM entry point that scripts create by the ProgId. ClassInterfaceType.None exposes only the
    /// IbelreVex dispatch interface, so any new member must also be declared there.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("belreVex")]
    [Guid("82EE46EF-D273-419E-842F-255C280D3DD9")]
    public class cbelreVex : IbelreVex
    {
        #region IbelreVex Members

        /// <summary>
        /// A serialized object is at least "{}", so an empty string can only mean the call failed.
        /// </summary>
        public string Serialize(JObject obj)
        {
            try
            {
                return JsonConvert.SerializeObject(obj);
            }
            catch(Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Text that parses but is not an object, such as "[1,2]", cannot become a JObject and
        /// yields null, the same as malformed text.
        /// </summary>
        public JObject DeserializeString(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<JObject>(json);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// SelectToken returns null when nothing matches and throws when the path matches several
        /// tokens, so use SelectTokens for multi-match paths.
        /// </summary>
        public JToken GetAtPath(JToken start, string path)
        {
            return start.SelectToken(path);
        }

        /// <summary>
        /// Counts the token's children: properties of an object, items of an array, and zero for a
        /// scalar; {"a":1,"b":2} gives 2.
        /// </summary>
        public int GetTokenChildCount(JToken tkn)
        {
            return tkn.Count();
        }

        /// <summary>
        /// On an object a missing field gives null rather than an exception.
        /// </summary>
        public string GetValue(JToken tkn, string fieldname)
        {
            return tkn.Value<string>(fieldname);
        }

        /// <summary>
        /// Indexes outside 0 to count minus 1 throw. An object's children are JProperty tokens, so
        /// GetChild(prop, 0) reaches a property's value.
        /// </summary>
        public JToken GetChild(JToken tkn, int index)
        {
            return tkn.Children().ElementAt(index);
        }

        public string GetPropertyName(JProperty prop)
        {
            return prop.Name;
            
        }

        public string GetTokenPath(JToken tkn)
        {
            return tkn.Path;
        }

        public JToken GetTokenParent(JToken tkn)
        {
            return tkn.Parent;
        }

        /// <summary>
        /// Only scalar types produce text. Objects, arrays, properties, null and undefined fall to
        /// the default and return "". Byte data converts to a Base64 string.
        /// </summary>
        public string GetTokenValueAsString(JToken tkn)
        {
            switch (tkn.Type)
            {
                case JTokenType.Boolean:
                    return tkn.Value<string>();
                case JTokenType.Float:
                    return tkn.Value<string>();
                case JTokenType.Date:
                    return tkn.Value<string>();
                case JTokenType.String:
                    return tkn.Value<string>();
                case JTokenType.Integer:
                    return tkn.Value<string>();
                case JTokenType.Uri:
                    return (string)tkn;
                case JTokenType.Guid:
                    return (string)tkn;
                case JTokenType.Comment:
                    return tkn.Value<string>();
                case JTokenType.TimeSpan:
                    return (string)tkn;
                case JTokenType.Bytes:
                    return (string)tkn;
                default:
                    return "";

            }
        }

        /// <summary>
        /// True only for a container or property with at least one child. A scalar gives false even
        /// though it holds a value.
        /// </summary>
        public bool GetHasValues(JToken tkn)
        {
            return tkn.HasValues;
        }

        /// <summary>
        /// For example, an object gives 1 and an array gives 2.
        /// </summary>
        public int GetTokenType(JToken tkn)
        {
            return (int)tkn.Type;
        }

        public string GetTokenTypeAsString(JToken tkn)
        {
            return tkn.Type.ToString();
        }

        /// <summary>
        /// Null means either the name is absent from an object or the token cannot be indexed by
        /// name, such as an array or scalar, whose exception is swallowed.
        /// </summary>
        public JToken GetChildByName(JToken tkn, string fieldname)
        {
            if (tkn == null) return null;
            try
            {
                return tkn[fieldname];
            }
            catch (Exception)
            {
                
            }

            return null;
        }

        /// <summary>
        /// The new container has no parent until AddObject places it into another container.
        /// </summary>
        public JObject NewJSONObject()
        {
            return new JObject();
        }

        public JArray NewJSONArray()
        {
            return new JArray();
        }

        /// <summary>
        /// On an object this adds a named property and throws if the name already exists. On an
        /// array it appends and ignores propName. Any other token is left unchanged without an
        /// error.
        /// </summary>
        public void AddString(JToken cont, string propName, string propval)
        {
            switch(cont.Type)
            {
                case JTokenType.Object:
                    ((JObject)cont).Add(propName, propval);
                    break;
                case JTokenType.Array:
                    ((JArray)cont).Add(propval);
                    break;
                default:
                    break;
            }
        }

        public void AddInteger(JToken cont, string propName, int propval)
        {
            switch (cont.Type)
            {
                case JTokenType.Object:
                    ((JObject)cont).Add(propName, propval);
                    break;
                case JTokenType.Array:
                    ((JArray)cont).Add(propval);
                    break;
                default:
                    break;
            }
        }

        public void AddBoolean(JToken cont, string propName, bool propval)
        {
            switch (cont.Type)
            {
                case JTokenType.Object:
                    ((JObject)cont).Add(propName, propval);
                    break;
                case JTokenType.Array:
                    ((JArray)cont).Add(propval);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The value is stored as a JSON null token, not omitted.
        /// </summary>
        public void AddNull(JToken cont, string propName)
        {
            switch (cont.Type)
            {
                case JTokenType.Object:
                    ((JObject)cont).Add(propName, null);
                    break;
                case JTokenType.Array:
                    ((JArray)cont).Add(null);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// On an object, toadd is wrapped in a new property named propName.
        /// </summary>
        public void AddObject(JToken cont, string propName, JToken toadd)
        {
            switch (cont.Type)
            {
                case JTokenType.Object:
                    ((JObject)cont).Add(new JProperty(propName, toadd));
                    break;
                case JTokenType.Array:
                    ((JArray)cont).Add(toadd);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Throws when the token has no parent, such as a root returned by DeserializeString.
        /// </summary>
        public void RemoveFromParent(JToken tkn)
        {
            tkn.Remove();
        }

        /// <summary>
        /// A non-object token fails the cast and throws. A name that is absent is ignored.
        /// </summary>
        public void RemoveChild(JToken tkn, string propname)
        {
            ((JObject)tkn).Remove(propname);
        }

        /// <summary>
        /// The object stays attached to its parent but is left with no properties.
        /// </summary>
        public void RemoveAllChildren(JToken tkn)
        {
            ((JObject)tkn).RemoveAll();
        }

        /// <summary>
        /// The copy has no parent, so changes to it do not affect src.
        /// </summary>
        public JToken DeepClone(JToken src)
        {
            return src.DeepClone();
        }

        /// <summary>
        /// No match gives an empty array rather than null.
        /// </summary>
        public JToken[] SelectTokens(JToken src, string path)
        {
            return src.SelectTokens(path).ToArray();
        }


        public string XMLToJSON(string xmlsrc)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xmlsrc);
            return JsonConvert.SerializeXmlNode(doc);

        }

        public string JSONToXML(string jsonsrc)
        {

            try
            {
                // The JSON must be an object whose single property becomes the root element;
                // {"a":{"b":"1"}} gives <a><b>1</b></a>.
                XmlDocument doc = JsonConvert.DeserializeXmlNode(jsonsrc);
                using (StringWriter sw = new StringWriter())
                {
                    using (XmlWriter xw = XmlWriter.Create(sw))
                    {
                        doc.WriteTo(xw);
                        // The writer buffers output, so it is flushed before the StringWriter's
                        // text is read.
                        xw.Flush();
                        return sw.GetStringBuilder().ToString();
                    }
                }
            }
            catch (Exception x)
            {
                throw x;
            }
        }


        #endregion
}
}
