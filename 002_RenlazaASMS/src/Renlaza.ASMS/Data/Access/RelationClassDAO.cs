namespace Renlaza.ASMS.Data.Access
{
    using Entities;
    using System.Collections.Generic;
    using Data.Context;

    /// <summary>
    /// Data Access Component for Relation Classes
    /// </summary>
    public class RelationClassDAO 
        : BaseDAO<RelationClassInfo, BaseContext>
    {
        /// <summary>
        /// Class Constructor
        /// </summary>
        /// <param name="context">Context to inject</param>
        public RelationClassDAO(BaseContext context) : base(context)
        {
        }

        /// <summary>
        /// Returns a list of relation classes where the speciefied type serves
        /// as Source Type
        /// </summary>
        /// <param name="sourceType">Object type, 0 if undefined</param>
        public List<RelationClassInfo> ListTargets(RenlazaType sourceType)
        {
            // Matches on SourceType, so each row read here names a possible target for that
            // source. Passing 0 matches only rows stored with 0, not all rows.
            return List(x => x.SourceType == sourceType);
        }

        /// <summary>
        /// Returns a list of relation classes where the speciefied type serves
        /// as Target Type
        /// </summary>
        /// <param name="targetType">Object type, 0 if undefined</param>
        public List<RelationClassInfo> ListSources(RenlazaType targetType)
        {
            // The mirror of ListTargets: the match is on TargetType, so each row names a possible
            // source.
            return List(x => x.TargetType == targetType);
        }
    }
}
