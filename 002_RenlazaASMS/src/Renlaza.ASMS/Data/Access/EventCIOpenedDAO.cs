namespace Renlaza.ASMS.Data.Access
{
    using Renlaza.ASMS.Data.Context;
    using Entities;

    /// <summary>
    /// Relation data access for EventCIOpenedInfo; all behavior comes from RelationDAO.
    /// </summary>
    public class EventCIOpenedDAO : RelationDAO<EventCIOpenedInfo, BaseContext>
    {
        /// <summary>
        /// Inicializa la clase
        /// </summary>
        /// <param name="context">parámetro que se transporta a la super-clase</param>
        public EventCIOpenedDAO(BaseContext context)
            : base(context)
        {
        }
    }
}
