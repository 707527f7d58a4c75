namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Pairs an action type id with an item type.
    /// </summary>
    public class RuleActionTypeTableInfo
    {
        /// <summary>
        /// Identificador de la accion
        /// </summary>
        public int ActionTypeId { get; set; }
        /// <summary>
        /// tipo de item asociado a la accion
        /// </summary>
        public RenlazaType ItemType { get; set; }
    }
}
