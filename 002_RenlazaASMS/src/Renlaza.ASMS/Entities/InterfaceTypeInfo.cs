/*
 * Serializable pairing of an interface id with an item type and an interface type.
 */
using System;
namespace Renlaza.ASMS.Entities
{
    [Serializable]
    public class InterfaceTypeInfo
    {
        public InterfaceTypeInfo()
        {

        }
        public int InterfaceId { get; set; }
        public RenlazaType Type { get; set; }
        public InterfaceType InterfaceType { get; set; }
    }
}
