/*
 * Lists FolderItemClosedInfo records through the shared BaseDAO.
 */
using System.Collections.Generic;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Access
{
    public class FolderItemClosedDAO : BaseDAO<FolderItemClosedInfo, BaseContext>
    {
        public FolderItemClosedDAO(BaseContext context) : base(context) {}

        public List<FolderItemClosedInfo> ListbyItem(int itemId, RenlazaType type)
        {
            // Both item id and type must match, so equal ids under other types are excluded.
            return this.List(x => x.ItemId == itemId && x.Type == type);
        }
    }
}
