namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Relacion de eventos
    /// </summary>
    public class EventCIClosedInfo : RelationInfo
    {
        /// <summary>
        /// Gets the information.
        /// </summary>
        /// <returns></returns>
        public EventCIOpenedInfo GetInfo()
        {
            var open = new EventCIOpenedInfo();
            Generic.CopyValues(this, open);
            return open;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventCIClosedInfo"/> class.
        /// </summary>
        public EventCIClosedInfo() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventCIClosedInfo"/> class.
        /// </summary>
        /// <param name="item">El item.</param>
        public EventCIClosedInfo(RelationInfo item)
        {
            Generic.CopyValues(item, this);
        }
    }
}
