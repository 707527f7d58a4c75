using System;
using System.Collections.Generic;
using System.Globalization;
using Renlaza.Common.Entities;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Metodos de extension sobre los metodos de <see cref="Generic"/> (copia de valores y reemplazo de texto)
    /// y deserializacion JSON de textos.
    /// </summary>
    public static class GenericExtension
    {
        /// <summary>
        /// Copia los valores no nulos de las propiedades de un objeto a las propiedades del mismo nombre de otro.
        /// </summary>
        /// <typeparam name="T">Tipo destino</typeparam>
        /// <typeparam name="T2">Tipo origen</typeparam>
        /// <param name="source">Objeto origen</param>
        /// <param name="destination">Objeto destino</param>
        /// <param name="columns">Propiedades que se copian aunque su valor sea nulo</param>
        public static void CopyValues<T, T2>(this T2 source, T destination, List<string> columns = null)
        {
            Generic.CopyValues(source, destination, columns);
        }

        /// <summary>
        /// Reemplaza en un texto las marcas {{prefijo.Propiedad}} con los valores de las propiedades del objeto.
        /// </summary>
        /// <param name="item">Objeto</param>
        /// <param name="text">Texto</param>
        /// <param name="prefix">Prefijo de las marcas</param>
        /// <param name="timeZoneInfo">Zona horaria de las fechas</param>
        /// <param name="cultureInfo">Cultura de los valores</param>
        /// <returns>Texto con los valores</returns>
        public static string ReplaceText(this object item, string text, string prefix = null, TimeZoneInfo timeZoneInfo = null, CultureInfo cultureInfo = null)
        {
            return Generic.ReplaceText(item, text, prefix, timeZoneInfo, cultureInfo);
        }

        /// <summary>
        /// Deserializa un texto JSON.
        /// </summary>
        /// <typeparam name="T">Tipo resultado</typeparam>
        /// <param name="text">Texto JSON</param>
        /// <returns>Objeto deserializado</returns>
        public static T Deserialize<T>(this string text)
        {
            return JsonSerializer.Deserialize<T>(text);
        }
    }
}
