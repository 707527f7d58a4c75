namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Informacion de la relación entre un ci y un evento
    /// </summary>
    public class EventCIOpenedInfo : RelationInfo
    {
        /// <summary>
        /// Gets the closed.
        /// </summary>
        /// <returns></returns>
        public EventCIClosedInfo GetClosed()
        {
            var closed = new EventCIClosedInfo();
            Generic.CopyValues(this, closed);
            return closed;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventCIOpenedInfo"/> class.
        /// </summary>
        public EventCIOpenedInfo() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventCIOpenedInfo"/> class.
        /// </summary>
        /// <param name="item">El item.</param>
        public EventCIOpenedInfo(RelationInfo item)
        {
            Generic.CopyValues(item, this);
        }
    }
}
