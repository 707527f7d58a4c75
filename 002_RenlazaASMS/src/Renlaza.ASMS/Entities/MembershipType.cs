namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Tipo de pertenencia de un campo o tiempo a una categoría.
    /// </summary>
    public enum MembershipType
    {
        /// <summary>
        /// Incluido.
        /// </summary>
        Include = 1,

        /// <summary>
        /// Excluido.
        /// </summary>
        Exclude = 2
    }
}
