/*
 * Stores one parameter of a rule action and converts a list of them to and from a JSON object
 * keyed by parameter id. ToJson URL-encodes each value before serializing, and FromJson
 * URL-decodes each value after deserializing, so only the id and value of each entry survive a
 * round trip.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Renlaza.Common.Entities;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Clase de parametros de accion
    /// </summary>
    [Serializable]
    public class RuleParamInfo
    {
        public RuleParamInfo()
        {
        }

        /// <summary>
        /// Identificador del parametro
        /// </summary>
        public string ParamId { get; set; }
        /// <summary>
        /// identificador de la accion
        /// </summary>
        public int ActionId { get; set; }
        /// <summary>
        /// valor del parametro
        /// </summary>
        public string Value { get; set; }
    }

    public static class RuleParamListExtension
    {

        public static string ToJson(this List<RuleParamInfo> list)
        {
            // A null list yields an empty string rather than JSON.
            string result = "";
            if (list != null)
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                foreach (var item in list)
                {
                    // Add throws on a null or duplicate ParamId, and a value such as "a b" is
                    // stored as "a+b".
                    data.Add(item.ParamId, HttpUtility.UrlEncode(item.Value));
                }
                result = JsonSerializer.Serialize(data);
            }
            return result;
        }

        public static void FromJson(this List<RuleParamInfo> list, string paramstext)
        {
            // Null, empty or whitespace-only text leaves the list unchanged.
            if (paramstext != null && !string.IsNullOrWhiteSpace(paramstext))
            {
                Dictionary<string, string> data = JsonSerializer.Deserialize<Dictionary<string, string>>(paramstext);
                foreach (var item in data)
                {
                    RuleParamInfo info = new RuleParamInfo();
                    info.ParamId = item.Key;
                    info.Value = HttpUtility.UrlDecode(item.Value);
                    // Entries are appended to whatever the list already holds, and ActionId keeps
                    // its default of 0 because the JSON carries no action.
                    list.Add(info);
                }
            }
        }
    }
}
