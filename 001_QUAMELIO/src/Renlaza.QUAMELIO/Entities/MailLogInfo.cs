using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Log de correos
    /// </summary>
    [Serializable]
    public class MailLogInfo
    {
        /// <summary>
        /// Id de Log
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Fecha en que fue creado el log
        /// </summary>
        public DateTime? Created { get; set; }

        /// <summary>
        /// Fecha de llegada del correo
        /// </summary>
        public DateTime? Arrived { get; set; }

        /// <summary>
        /// Item Id
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// Message Id
        /// </summary>
        public string MessageId { get; set; }

        /// <summary>
        /// Unique Id
        /// </summary>
        public string UniqueId { get; set; }

        /// <summary>
        /// Subject
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// Tipo de Log
        /// </summary>
        public MailLogInfoType Type { get; set; }

        /// <summary>
        /// Tipo de item
        /// </summary>
        public Renlaza.ASMS.Entities.RenlazaType ItemType { get; set; }

        /// <summary>
        /// Id de la configuracion del correo
        /// </summary>
        public int? ConfigId { get; set; }
    }
}
