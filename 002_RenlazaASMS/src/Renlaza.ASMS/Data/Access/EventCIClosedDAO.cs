namespace Renlaza.ASMS.Data.Access
{
    using Renlaza.ASMS.Entities;
    using Data.Context;

    /// <summary>
    /// Relation data access for EventCIClosedInfo; all behavior comes from RelationDAO.
    /// </summary>
    public class EventCIClosedDAO : RelationDAO<EventCIClosedInfo, BaseContext>
    {
        /// <summary>
        /// Inicializa la clase
        /// </summary>
        /// <param name="context">parámetro que se transporta a la super-clase</param>
        public EventCIClosedDAO(BaseContext context)
            : base(context)
        {
        }
    }
}
