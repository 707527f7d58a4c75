/*
 * Serializable record that pairs one CI id with one baseline id; both integers stay zero until
 * assigned.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Renlaza.CMDB.Entities
{
    [SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2601:EnableNullabilityInMemberDeclarations", Justification = "Base de la Linea")]
    [System.Serializable]
    public class BaseLineCIInfo
    {
        public int CIId { get; set; }

        public int BaseLineId { get; set; }

        public BaseLineCIInfo()
        { }
    }
}
