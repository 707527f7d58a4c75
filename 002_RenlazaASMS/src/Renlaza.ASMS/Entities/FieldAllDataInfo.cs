using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Datos completos de pregunta
    /// </summary>
    public class FieldAllDataInfo : FieldDataInfo
    {
        public FieldAllDataInfo() { }

    }
}
