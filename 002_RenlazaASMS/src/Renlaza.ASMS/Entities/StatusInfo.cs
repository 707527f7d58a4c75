using System;
using System.Drawing;
using System.Globalization;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Estado de un modelo (de casos, servicios, CIs, artículos, ...) y utilidades de conversión de colores.
    /// </summary>
    [Serializable]
    public class StatusInfo
    {
        /// <summary>
        /// Identificador del estado
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre del estado
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Descripción del estado
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Color de fondo en texto "R,G,B", como se guarda en la base de datos
        /// </summary>
        public string BackgroundColorRgb { get; set; }

        /// <summary>
        /// Proyecto al que pertenece el estado
        /// </summary>
        public int? ProjectId { get; set; }

        /// <summary>
        /// Modelo al que pertenece el estado
        /// </summary>
        public int? ModelId { get; set; }

        /// <summary>
        /// Tipo de objeto del estado
        /// </summary>
        public RenlazaType Type { get; set; }

        /// <summary>
        /// Comportamiento (etapa) del estado
        /// </summary>
        public int? Behavior { get; set; }

        /// <summary>
        /// 1 si es un estado final, 0 si no
        /// </summary>
        public int Final { get; set; }

        /// <summary>
        /// 1 si es un estado inicial, 0 si no
        /// </summary>
        public int Initial { get; set; }

        /// <summary>
        /// Indica si es un estado inicial
        /// </summary>
        public bool IsInitial { get { return Initial == 1; } set { Initial = value ? 1 : 0; } }

        /// <summary>
        /// Indica si es un estado final
        /// </summary>
        public bool IsFinal { get { return Final == 1; } set { Final = value ? 1 : 0; } }

        /// <summary>
        /// Color de fondo
        /// </summary>
        public Color BackgroundRGBColor
        {
            get { return StringtoColor(BackgroundColorRgb); }
            set { BackgroundColorRgb = ColortoString(value); }
        }

        /// <summary>
        /// Color de fondo en hexadecimal (#RRGGBB)
        /// </summary>
        public string BackgroundRGBHex
        {
            get { return ColortoHex(BackgroundRGBColor); }
        }

        /// <summary>
        /// Color opuesto al color de fondo
        /// </summary>
        public Color ForegroundRGBColor
        {
            get { return StringtoInv(BackgroundRGBColor); }
        }

        /// <summary>
        /// Color opuesto al color de fondo en texto "R,G,B"
        /// </summary>
        public string ForegroundColorRgb
        {
            get { return ColortoString(ForegroundRGBColor); }
        }

        /// <summary>
        /// Convierte un color a texto "R,G,B"
        /// </summary>
        /// <param name="color">Color</param>
        /// <returns>Texto "R,G,B"; null si el color está vacío</returns>
        public static string ColortoString(Color color)
        {
            if (color.IsEmpty)
                return null;
            return color.R + "," + color.G + "," + color.B;
        }

        /// <summary>
        /// Convierte un texto "R,G,B" a color
        /// </summary>
        /// <param name="value">Texto "R,G,B"</param>
        /// <returns>Color; vacío si no hay texto</returns>
        public static Color StringtoColor(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return Color.Empty;
            string[] parts = value.Split(',');
            return Color.FromArgb(int.Parse(parts[0].Trim(), CultureInfo.InvariantCulture),
                                  int.Parse(parts[1].Trim(), CultureInfo.InvariantCulture),
                                  int.Parse(parts[2].Trim(), CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Convierte un color a hexadecimal (#RRGGBB)
        /// </summary>
        /// <param name="color">Color</param>
        /// <returns>Texto #RRGGBB</returns>
        public static string ColortoHex(Color color)
        {
            return "#" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
        }

        /// <summary>
        /// Convierte un texto hexadecimal (#RRGGBB o #RGB) a color
        /// </summary>
        /// <param name="hex">Texto hexadecimal</param>
        /// <returns>Color</returns>
        public static Color HexToColor(string hex)
        {
            return ColorTranslator.FromHtml(hex);
        }

        /// <summary>
        /// Retorna el color opuesto (invertido) de un color
        /// </summary>
        /// <param name="color">Color</param>
        /// <returns>Color invertido</returns>
        public static Color StringtoInv(Color color)
        {
            return Color.FromArgb(255 - color.R, 255 - color.G, 255 - color.B);
        }
    }
}
