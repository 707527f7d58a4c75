using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web.Script.Serialization;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Apariencia de una consola para una marca: colores, imágenes, textos y fuentes con los que se genera su hoja de estilos.
    /// </summary>
    [Serializable]
    public class BrandConsoleInfo
    {
        /// <summary>
        /// Identificador del registro.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Consola a la que aplica.
        /// </summary>
        public RenlazaConsoleType ConsoleType { get; set; }

        /// <summary>
        /// Identificador de la marca (vacío en las consolas por defecto).
        /// </summary>
        public int? BrandId { get; set; }

        /// <summary>
        /// Indica si es la consola integrada (plantilla por defecto).
        /// </summary>
        public bool isBuiltin { get; set; }

        /// <summary>
        /// Contenido de la hoja de estilos.
        /// </summary>
        public string File { get; set; }

        /// <summary>
        /// HTML de la consola.
        /// </summary>
        public string Html { get; set; }

        /// <summary>
        /// Ruta, relativa al directorio de la aplicación, de la hoja de estilos.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Colores (nombre, valor hexadecimal).
        /// </summary>
        public Dictionary<string, string> Colors { get; set; }

        /// <summary>
        /// Imágenes (nombre, dirección).
        /// </summary>
        public Dictionary<string, string> Images { get; set; }

        /// <summary>
        /// Imágenes del carrusel (nombre, dirección).
        /// </summary>
        public Dictionary<string, string> Carusel { get; set; }

        /// <summary>
        /// Textos (nombre, valor).
        /// </summary>
        public Dictionary<string, string> Texts { get; set; }

        /// <summary>
        /// Fuentes (nombre, valor).
        /// </summary>
        public Dictionary<string, string> Fonts { get; set; }

        /// <summary>
        /// Colores serializados para la base de datos.
        /// </summary>
        [ScriptIgnore]
        public string ColorsDB
        {
            get { return Serialize(Colors); }
            set { Colors = Deserialize(value); }
        }

        /// <summary>
        /// Imágenes serializadas para la base de datos.
        /// </summary>
        [ScriptIgnore]
        public string ImagesDB
        {
            get { return Serialize(Images); }
            set { Images = Deserialize(value); }
        }

        /// <summary>
        /// Imágenes del carrusel serializadas para la base de datos.
        /// </summary>
        [ScriptIgnore]
        public string CaruselDB
        {
            get { return Serialize(Carusel); }
            set { Carusel = Deserialize(value); }
        }

        /// <summary>
        /// Textos serializados para la base de datos.
        /// </summary>
        [ScriptIgnore]
        public string TextsDB
        {
            get { return Serialize(Texts); }
            set { Texts = Deserialize(value); }
        }

        /// <summary>
        /// Fuentes serializadas para la base de datos.
        /// </summary>
        [ScriptIgnore]
        public string FontsDB
        {
            get { return Serialize(Fonts); }
            set { Fonts = Deserialize(value); }
        }

        /// <summary>
        /// Aclara u oscurece un color.
        /// </summary>
        /// <param name="color">Color original.</param>
        /// <param name="correctionFactor">Factor entre -1 y 1: negativo oscurece, positivo aclara.</param>
        /// <returns>Color corregido.</returns>
        public static Color ChangeColorBrightness(Color color, float correctionFactor)
        {
            float red = color.R, green = color.G, blue = color.B;

            if (correctionFactor < 0)
            {
                correctionFactor = 1 + correctionFactor;
                red *= correctionFactor;
                green *= correctionFactor;
                blue *= correctionFactor;
            }
            else
            {
                red = (255 - red) * correctionFactor + red;
                green = (255 - green) * correctionFactor + green;
                blue = (255 - blue) * correctionFactor + blue;
            }

            return Color.FromArgb(color.A, (int)red, (int)green, (int)blue);
        }

        /// <summary>
        /// Serializa un diccionario a JSON.
        /// </summary>
        private static string Serialize(Dictionary<string, string> values)
        {
            return values == null ? null : new JavaScriptSerializer().Serialize(values);
        }

        /// <summary>
        /// Deserializa un diccionario desde JSON.
        /// </summary>
        private static Dictionary<string, string> Deserialize(string value)
        {
            return string.IsNullOrEmpty(value) ? new Dictionary<string, string>() : new JavaScriptSerializer().Deserialize<Dictionary<string, string>>(value);
        }
    }
}
