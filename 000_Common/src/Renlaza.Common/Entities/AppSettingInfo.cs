namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Parametro de una aplicacion como se guarda (tabla AFW_SETTINGS). Es otra clase que <see cref="SettingInfo"/>
    /// porque un modelo de EF no admite dos entidades con el mismo nombre y la plataforma ya mapea su SettingInfo.
    /// </summary>
    public class AppSettingInfo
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
        /// Descripcion
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Proyecto (null: parametro de toda la aplicacion)
        /// </summary>
        public int? ProjectId { get; set; }
    }
}
