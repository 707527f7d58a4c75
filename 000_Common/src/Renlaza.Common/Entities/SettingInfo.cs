namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Parametro de configuracion de una aplicacion
    /// </summary>
    public class SettingInfo
    {
        /// <summary>
        /// Identificador
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Aplicacion a la que pertenece
        /// </summary>
        public ApplicationCode AppCode { get; set; }

        /// <summary>
        /// Llave
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Valor
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Proyecto (null: parametro de toda la aplicacion)
        /// </summary>
        public int? ProjectId { get; set; }

        /// <summary>
        /// Descripcion
        /// </summary>
        public string Description { get; set; }
    }
}
