using System;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Información de datos cerrados de un campo (Entidad de Atributo Abierto, Item - Atributo, Datos)
    /// </summary>
    [Serializable]
    public class FieldClosedDataInfo : FieldDataInfo
    {
        public FieldClosedDataInfo() { }

        public FieldClosedDataInfo(FieldDataInfo item)
        {
            Generic.CopyValues(item, this);
        }
    }
}
