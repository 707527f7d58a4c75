using System.Linq;
using Renlaza.Common.Exceptions;
using Renlaza.ASMS.Exceptions;
using System.Data.Entity;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.QUAMELIO.Data.Context;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Clase MailConfig encargada del acceso a base de datos
    /// </summary>
    public class MailConfigDAO : BaseDAO<MailConfigInfo, QUAMELIOContext>
    {
        /// <summary>
        /// Constructor de clase
        /// </summary>
        /// <param name="context">Contexto sobre el cual operaran los métodos</param>
        public MailConfigDAO(QUAMELIOContext context) : base(context)
        {
        }

        /// <summary>
        /// Borra un elemento dado su identificador
        /// </summary>
        /// <param name="id">identificador del elemento</param>
        public void Delete(int id)
        {
            // Only Id is set on this instance. Every other field keeps its default.
            Delete(new MailConfigInfo()
            {
                Id = id
            });
        }

        /// <summary>
        /// Actualiza el item especificado en el contexto
        /// </summary>
        /// <param name="item">item a actualizar</param>
        [ExceptionCallHandler(PolicyType.BLL)]
        public override void Update(MailConfigInfo item)
        {
            // Modified marks every column for writing. The exclusions below must come after this,
            // since they switch single columns back off.
            context.Entry(item).State = EntityState.Modified;
            // A blank Password keeps the stored DBPassword unchanged.
            if (string.IsNullOrWhiteSpace(item.Password))
                context.Entry(item).Property(x => x.DBPassword).IsModified = false;
            // A null LastExecution keeps the stored value, so this method cannot clear it.
            if (!item.LastExecution.HasValue)
                context.Entry(item).Property(x => x.LastExecution).IsModified = false;
            context.SaveChanges();
        }

        /// <summary>
        /// Obtiene la configuración del buzón asociada a la programación especificada
        /// </summary>
        /// <param name="scheduleId">identificador de la programación</param>
        /// <returns>información de configuración del buzón</returns>
        [ExceptionCallHandler(PolicyType.BLL)]
        public virtual MailConfigInfo GetbySchedule(int scheduleId)
        {
            // Null when no configuration has this schedule. With no ordering, several matches give
            // no fixed choice.
            return context.MailConfigs.FirstOrDefault(x => x.ScheduleId == scheduleId);
        }
    }
}
