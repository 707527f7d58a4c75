using System.Web.Script.Serialization;

namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Serializacion JSON
    /// </summary>
    public static class JsonSerializer
    {
        /// <summary>
        /// Serializa un objeto a JSON.
        /// </summary>
        /// <param name="item">Objeto</param>
        /// <returns>Texto JSON</returns>
        public static string Serialize(object item)
        {
            return new JavaScriptSerializer().Serialize(item);
        }

        /// <summary>
        /// Deserializa un texto JSON.
        /// </summary>
        /// <typeparam name="T">Tipo resultado</typeparam>
        /// <param name="text">Texto JSON</param>
        /// <returns>Objeto deserializado</returns>
        public static T Deserialize<T>(string text)
        {
            return new JavaScriptSerializer().Deserialize<T>(text);
        }
    }
}
