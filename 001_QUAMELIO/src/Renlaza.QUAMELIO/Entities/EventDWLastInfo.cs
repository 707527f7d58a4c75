using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Event last data info.
    /// </summary>
    [Serializable]
    public class EventDWLastInfo : EventInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventDWLastInfo"/> class.
        /// </summary>
        public EventDWLastInfo()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventDWLastInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public EventDWLastInfo(EventInfo item)
        {
            // This is built the same way as EventDWInfo. Note is declared on this class and stays
            // null unless Generic.CopyValues or later code writes it.
            Generic.CopyValues(item, this);
        }

        /// <summary>
        /// Gets or sets the note.
        /// </summary>
        /// <value>The note.</value>
        public string Note { get; set; }
    }

    /// <summary>
    /// Event item relationship information (used for warehouse).
    /// </summary>
    public class EventItemDWInfo : RelationInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventItemDWInfo"/> class.
        /// </summary>
        public EventItemDWInfo()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventItemDWInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public EventItemDWInfo(RelationInfo item)
        {
            // EventItemDWInfo has no [Serializable] attribute, unlike EventSelfDWInfo below, so
            // runtime serialization refuses it. SourceName, TargetName and UserName are declared
            // here and stay null unless the copy or later code sets them.
            Generic.CopyValues(item, this);
        }

        /// <summary>
        /// Gets or sets the name of the source.
        /// </summary>
        /// <value>The name of the source.</value>
        public string SourceName { get; set; }

        /// <summary>
        /// Gets or sets the name of the target.
        /// </summary>
        /// <value>The name of the target.</value>
        public string TargetName { get; set; }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName { get; set; }
    }

    /// <summary>
    /// Event auto relationship information (used for warehouse).
    /// </summary>
    [Serializable]
    public class EventSelfDWInfo : RelationInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventSelfDWInfo"/> class.
        /// </summary>
        public EventSelfDWInfo()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventSelfDWInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public EventSelfDWInfo(RelationInfo item)
        {
            // This has the same shape as EventItemDWInfo but is marked [Serializable]. Each class
            // declares its own SourceName, TargetName and UserName, so keep them in step when
            // adding members.
            Generic.CopyValues(item, this);
        }

        /// <summary>
        /// Gets or sets the name of the source.
        /// </summary>
        /// <value>The name of the source.</value>
        public string SourceName { get; set; }

        /// <summary>
        /// Gets or sets the name of the target.
        /// </summary>
        /// <value>The name of the target.</value>
        public string TargetName { get; set; }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName { get; set; }
    }
}
