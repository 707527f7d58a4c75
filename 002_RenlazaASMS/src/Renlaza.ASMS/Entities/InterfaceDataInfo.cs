using System;
using System.Reflection;
namespace Renlaza.ASMS.Entities
{
    [Serializable]
    public class InterfaceDataInfo
    {
        public InterfaceDataInfo()
        {

        }
        /// <summary>
        /// Identificador de la interfaz
        /// </summary>
        public int? InterfaceId { get; set; }
        /// <summary>
        /// Alias de la interfaz
        /// </summary>
        public string Label { get; set; }
        /// <summary>
        /// Miembro en tiempo de ejecución
        /// </summary>
        public string Member { get; set; }
        /// <summary>
        /// recurso que representa la interfaz
        /// </summary>
        public string Resource { get; set; }
        /// <summary>
        /// determina si la interfaz es obligatoria
        /// </summary>
        public bool Mandatory { get; set; }
        /// <summary>
        /// determina si la interfaz es Visible
        /// </summary>
        public bool Visible { get; set; }
        /// <summary>
        /// determina si la interfaz esta Activa
        /// </summary>
        public bool Enable { get; set; }

        /// <summary>
        /// Looks up the public property named by Member on item's runtime type. A missing property
        /// gives false. A null item or a null Member throws before the lookup.
        /// </summary>
        public bool HasValue(object item)
        {
            bool result = false;
            PropertyInfo info = item.GetType().GetProperty(Member);
            if (info != null)
            {
                var tempValue = info.GetValue(item, null);
                if (tempValue != null)
                {
                    // Type names are compared as text. Strings need non-blank content. A bool?
                    // needs the value true. Any other non-null value counts, including 0 or a
                    // plain bool false.
                    if (info.PropertyType.ToString() == "System.String")
                        result = !string.IsNullOrWhiteSpace((string)tempValue);
                    else if (info.PropertyType.ToString() == "System.Nullable`1[System.Boolean]")
                        result = (bool)tempValue;
                    else
                        result = tempValue != null;
                }
            }
            return result;
        }
    }
}
