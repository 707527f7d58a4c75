using System;
using System.Collections.Generic;
using System.Globalization;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Geocerca: zona geográfica contra la que se evalúan las posiciones de los elementos.
    /// </summary>
    /// <remarks>
    /// La geometría se guarda como texto WKT en orden latitud longitud:
    /// <c>POLYGON ((lat lon, lat lon, ...))</c> o <c>CIRCLE (lat lon, radio en metros)</c>.
    /// </remarks>
    [Serializable]
    public class GeoFenceInfo
    {
        /// <summary>
        /// Radio medio de la tierra en metros.
        /// </summary>
        private const double EarthRadius = 6371008.8;

        /// <summary>
        /// Identificador de la geocerca.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre de la geocerca.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Descripción de la geocerca.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Geometría de la geocerca (WKT).
        /// </summary>
        public string Geometry { get; set; }

        /// <summary>
        /// Indica si la posición está dentro de la geocerca.
        /// </summary>
        /// <param name="position">Posición a evaluar.</param>
        /// <returns><c>true</c> si la posición está dentro de la geocerca.</returns>
        public bool ContainsPoint(PositionInfo position)
        {
            if (position == null || string.IsNullOrWhiteSpace(Geometry))
                return false;

            string text = Geometry.Trim();
            int open = text.IndexOf('(');
            if (open < 0)
                return false;

            string kind = text.Substring(0, open).Trim().ToUpperInvariant();
            string[] parts = text.Substring(open).Trim('(', ')', ' ').Split(',');

            if (kind == "CIRCLE" && parts.Length == 2)
            {
                double[] center = ParsePoint(parts[0]);
                double radius = double.Parse(parts[1].Trim(), CultureInfo.InvariantCulture);
                return Distance(center[0], center[1], position.Latitude, position.Longitude) <= radius;
            }

            if (kind == "POLYGON")
            {
                var points = new List<double[]>();
                foreach (string part in parts)
                    points.Add(ParsePoint(part.Trim('(', ')', ' ')));
                return InPolygon(points, position.Latitude, position.Longitude);
            }

            return false;
        }

        /// <summary>
        /// Convierte el texto "lat lon" en un par de coordenadas.
        /// </summary>
        private static double[] ParsePoint(string text)
        {
            string[] values = text.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return new[] { double.Parse(values[0], CultureInfo.InvariantCulture), double.Parse(values[1], CultureInfo.InvariantCulture) };
        }

        /// <summary>
        /// Distancia en metros entre dos coordenadas (fórmula del haversine).
        /// </summary>
        private static double Distance(double lat1, double lon1, double lat2, double lon2)
        {
            double dLat = ToRadians(lat2 - lat1);
            double dLon = ToRadians(lon2 - lon1);
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                       Math.Cos(ToRadians(lat1)) * Math.Cos(ToRadians(lat2)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * EarthRadius * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        /// <summary>
        /// Convierte grados a radianes.
        /// </summary>
        private static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180;
        }

        /// <summary>
        /// Indica si el punto está dentro del polígono (trazado de rayos).
        /// </summary>
        private static bool InPolygon(List<double[]> points, double lat, double lon)
        {
            bool inside = false;
            for (int i = 0, j = points.Count - 1; i < points.Count; j = i++)
            {
                double[] a = points[i], b = points[j];
                if ((a[1] > lon) != (b[1] > lon) &&
                    lat < (b[0] - a[0]) * (lon - a[1]) / (b[1] - a[1]) + a[0])
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }
}
