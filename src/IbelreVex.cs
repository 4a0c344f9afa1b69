/*
 * Declares the late-bound dispatch contract through which COM clients reach the JSON helper. It
 * covers parsing and serializing text, walking tokens by type, index, name or path, building
 * objects and arrays, removing tokens, cloning, path queries and XML conversion. Members take and
 * return Json.NET tokens, so a client holds each token as an opaque reference and passes it back
 * into later calls.
 */
using System;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;

namespace AllaRo.JSONParser
{
    /// <summary>
    /// Because this is a dispatch interface, callers bind members by these DispId numbers, so
    /// renumbering one makes existing clients invoke a different member.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("41402F76-51B2-4FE5-B0CA-EC5C0DCDCB25")]
    public interface IbelreVex
    {
        [DispId(1)]
        JObject DeserializeString(string json);
        [DispId(2)]
        string Serialize(JObject obj);
        /// <summary>
        /// Returns the numeric JTokenType value, while GetTokenTypeAsString returns its name for
        /// the same token.
        /// </summary>
        [DispId(3)]
        int GetTokenType(JToken tkn);
        [DispId(4)]
        string GetTokenTypeAsString(JToken tkn);
        [DispId(5)]
        int GetTokenChildCount(JToken tkn);
        [DispId(6)]
        JToken GetChild(JToken tkn, int index);
        [DispId(7)]
        string GetPropertyName(JProperty prop);
        [DispId(8)]
        bool GetHasValues(JToken tkn);
        [DispId(9)]
        string GetTokenValueAsString(JToken tkn);
        [DispId(10)]
        string GetTokenPath(JToken tkn);
        [DispId(11)]
        JToken GetTokenParent(JToken tkn);
        [DispId(12)]
        JToken GetAtPath(JToken start, string path);
        [DispId(13)]
        string GetValue(JToken tkn, string fieldname);
        [DispId(14)]
        JToken GetChildByName(JToken tkn, string fieldname);
        [DispId(15)]
        JObject NewJSONObject();
        /// <summary>
        /// The propName argument of the Add members only matters when the container is an object.
        /// </summary>
        [DispId(16)]
        void AddString(JToken cont, string propName, string propval);
        [DispId(17)]
        JArray NewJSONArray();
        [DispId(18)]
        void AddObject(JToken cont, string propName, JToken toadd);
        [DispId(19)]
        void AddNull(JToken cont, string propName);
        [DispId(20)]
        void AddBoolean(JToken cont, string propName, bool propval);
        [DispId(21)]
        void AddInteger(JToken cont, string propName, int propval);
        [DispId(22)]
        void RemoveFromParent(JToken tkn);
        [DispId(23)]
        void RemoveChild(JToken tkn, string propname);
        [DispId(24)]
        void RemoveAllChildren(JToken tkn);
        [DispId(25)]
        JToken DeepClone(JToken src);
        [DispId(26)]
        JToken[] SelectTokens(JToken src, string path);
        [DispId(27)]
        string XMLToJSON(string xmlsrc);
        [DispId(28)]
        string JSONToXML(string jsonsrc);
    }
}
