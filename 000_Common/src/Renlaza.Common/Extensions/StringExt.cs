using System;
using System.Globalization;

namespace Renlaza.Common.Extensions
{
    /// <summary>
    /// Extensiones de texto
    /// </summary>
    public static class StringExt
    {
        /// <summary>
        /// Convierte un texto al tipo indicado (tambien enumeraciones y tipos nullable, con cultura invariante).
        /// </summary>
        /// <typeparam name="T">Tipo resultado</typeparam>
        /// <param name="value">Texto</param>
        /// <param name="defaultValue">Valor si el texto es null o no se puede convertir</param>
        /// <returns>Valor convertido</returns>
        public static T Parse<T>(this string value, T defaultValue)
        {
            if (value == null)
            {
                return defaultValue;
            }
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                return (T)(type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
            {
                return defaultValue;
            }
        }
    }
}
