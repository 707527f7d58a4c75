/*
 * Two serializable records for saved views: ViewInfo holds a view's select and where clause texts,
 * type, optional project and model scope and a built-in flag, and ViewSelectInfo describes one
 * named column entry tied to a view by the ViewId integer.
 */
using System;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;


namespace Renlaza.QUAMELIO.Entities
{
    [Serializable]
    public class ViewInfo
    {
        public ViewInfo() { }

        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string WhereClause { get; set; }
        public string SelectClause { get; set; }
        public RenlazaType Type { get; set; }
        public int? ProjectId { get; set; }
        public int? ModelId { get; set; }
        public string Condition { get; set; }
        public bool IsBuiltin { get; set; }
    }

    [Serializable]
    public class ViewSelectInfo
    {
        public ViewSelectInfo() { }

        public int Id { get; set; }
        public string Member { get; set; }
        public string Name { get; set; }
        public string Key { get; set; }
        public int ColumnId { get; set; }
        public int ViewId { get; set; }
        /// <summary>
        /// Null when no position is set; nothing here orders entries by it.
        /// </summary>
        public int? Position { get; set; }
    }
}
