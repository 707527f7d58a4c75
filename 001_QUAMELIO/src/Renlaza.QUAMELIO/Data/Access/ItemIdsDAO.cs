/*
 * Looks up the ItemIdsInfo row for a project and item type, first running an update on that same
 * row that leaves its values unchanged, then reading it through the context.
 */
namespace Renlaza.QUAMELIO.Data.Access
{
    using System;
    using System.Linq;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Migrations;
    using System.Data.Entity;
    using System.Linq.Expressions;
    using Renlaza.Common;
    using Renlaza.QUAMELIO.Entities;
    using Renlaza.ASMS;
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Entities;
    using Renlaza.QUAMELIO.Data.Context;
 
    public class ItemIdsDAO : BaseDAO<ItemIdsInfo, QUAMELIOContext>
    {
        #region Constructor

        /// <summary>
        /// Constructor with context
        /// </summary>
        /// <param name="context">DB context</param>
        public ItemIdsDAO(QUAMELIOContext context) : base(context)
        {  
        }

        #endregion

        public ItemIdsInfo GetObject(int projectId, RenlazaType type)
        {
            try
            {
                // Setting PROJECT_ID to itself changes no data, but the database still takes a
                // write lock on the matching rows and keeps it for any enclosing transaction. If
                // this command fails, the exception is swallowed and the read still runs.
                context.Database.ExecuteSqlCommand("UPDATE QUAMELIO_ITEM_IDS SET PROJECT_ID = PROJECT_ID WHERE (PROJECT_ID = {0}) AND (ITEM_TYPE_ID = {1})", projectId, (int)type);
            }
            catch (Exception)
            {

            }
            // Returns null when no row matches both the project id and the type.
            return context.ItemIds.FirstOrDefault(x => x.ProjectId == projectId && x.Type == type);
        }
    }
}
