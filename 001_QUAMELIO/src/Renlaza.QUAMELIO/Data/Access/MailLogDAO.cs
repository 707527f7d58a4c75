using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Acceso a datos del log de correos recibidos y enviados
    /// </summary>
    public class MailLogDAO : BaseDAO<MailLogInfo, QUAMELIOContext>
    {
        /// <summary>
        /// Contructor principal
        /// </summary>
        /// <param name="context">Recibe el contexto</param>
        public MailLogDAO(QUAMELIOContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Fecha de llegada del último correo recibido
        /// </summary>
        /// <returns>Fecha, o null si no se ha recibido ninguno</returns>
        public DateTime? LastExecution()
        {
            return context.MailLogs.Where(x => x.Type == MailLogInfoType.Inbox).Max(x => x.Arrived);
        }

        /// <summary>
        /// Obtiene el log de un correo por su Message-ID
        /// </summary>
        /// <param name="messageId">Message-ID del correo</param>
        /// <returns>Log del correo</returns>
        public MailLogInfo GetbyId(string messageId)
        {
            return List(x => x.MessageId == messageId).FirstOrDefault();
        }

        /// <summary>
        /// Lista el log de correos de una configuración de correo
        /// </summary>
        /// <param name="configId">Id de la configuración</param>
        /// <returns>Lista de logs</returns>
        public List<MailLogInfo> ListbyConfig(int configId)
        {
            return List(x => x.ConfigId == configId);
        }
    }
}
