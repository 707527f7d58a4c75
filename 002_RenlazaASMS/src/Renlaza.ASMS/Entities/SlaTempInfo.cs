namespace Renlaza.ASMS.Entities
{
    public class SlaTempInfo
    {
        /// <summary>
        /// identificador de SLA template
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// nombre del SLA template externo
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// descripcion del SLA template externo
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// tipo de contrato del SLA template externo
        /// </summary>
        public RenlazaType? ContractType { get; set; }
    }
}
