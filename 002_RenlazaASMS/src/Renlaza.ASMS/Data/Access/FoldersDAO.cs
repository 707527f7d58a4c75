namespace Renlaza.ASMS.Data.Access
{
    using System.Collections.Generic;
    using System.Linq;
    using Context;
    using Entities;

    public class FoldersDAO : BaseDAO<FolderInfo, BaseContext>
    {
        public FoldersDAO(BaseContext context) : base(context)
        {
        }

        public void Delete(int id)
        {
            Delete(new FolderInfo { Id = id });
        }

        /// <summary>
        /// List records
        /// </summary>
        /// <param name="onlyActive">Filter of record actives</param>
        /// <param name="type">Type of folder</param>
        /// <param name="projectId">Id of Project</param>
        public List<FolderInfo> List(bool onlyActive, RenlazaType? type = null, int? projectId = null)
        {
            return List(GeneralClause(onlyActive, type, projectId));
        }

        public List<FolderInfo> List(bool onlyActive, RenlazaType[] types, int? projectId = null)
        {
            return List(GeneralClause(onlyActive, types, projectId));
        }

        /// <summary>
        /// List record by itemId
        /// </summary>
        /// <param name="onlyActive">Filter of record actives</param>
        /// <param name="projectId">Id of project</param>
        /// <param name="itemId">Id of item</param>
        /// <param name="type">Type of item</param>
        /// <param name="closed">Filter if folders are opened or closed</param>
        /// <returns>List of FolderInfo</returns>
        public List<FolderInfo> ListbyItem(bool onlyActive, int itemId, RenlazaType type, int? projectId = null,
            bool closed = false)
        {
            // When closed is true, links come from FolderItemCloseds; otherwise they come from
            // FolderItemOpeneds. Here type filters the item link, not the folder's type.
            if (closed)
            {
                // The cast picks the RenlazaType? overload of GeneralClause, because a bare null
                // would be ambiguous with the RenlazaType[] one. No folder-type filter applies.
                return List(GeneralClause(onlyActive, (RenlazaType?)null, projectId)
                    .And(x => context.FolderItemCloseds.Where(y => y.ItemId == itemId && y.Type == type).Select(y => y.FolderId).Contains(x.Id)));
            }
            return List(GeneralClause(onlyActive, (RenlazaType?)null, projectId)
                .And(x => context.FolderItemOpeneds.Where(y => y.ItemId == itemId && y.Type == type).Select(y => y.FolderId).Contains(x.Id)));
        }

        /// <summary>
        /// List records of children folders by folder
        /// </summary>
        /// <param name="id">Folder id</param>
        public List<FolderInfo> ListChildren(int id, bool onlyActive, RenlazaType? type = null, int? projectId = null)
        {
            return List(GeneralClause(onlyActive, type, projectId)
                .And(x => x.ParentId == id));
        }

        public List<FolderInfo> ListChildren(int id, bool onlyActive, RenlazaType[] types, int? projectId = null)
        {
            return List(GeneralClause(onlyActive, types, projectId)
                .And(x => x.ParentId == id));
        }

        /// <summary>
        /// List records of root folders
        /// </summary>
        /// <param name="onlyActive">Filter of record actives</param>
        /// <param name="type">Type of folder</param>
        /// <param name="projectId">Id of project</param>
        public List<FolderInfo> ListRoot(bool onlyActive, RenlazaType? type = null, int? projectId = null)
        {
            // Root folders are those with a null ParentId.
            return List(GeneralClause(onlyActive, type, projectId).And(x => x.ParentId == null));
        }

        /// <summary>
        /// "Where" clause generator
        /// </summary>
        /// <param name="onlyActive">Filter of record actives</param>
        /// <param name="type">Type of folder</param>
        /// <param name="projectId">Id of project</param>
        private System.Linq.Expressions.Expression<System.Func<FolderInfo, bool>> GeneralClause(bool onlyActive, RenlazaType? type, int? projectId = null)
        {
            System.Linq.Expressions.Expression<System.Func<FolderInfo, bool>> expression = x => true;

            if (onlyActive)
            {
                // onlyActive keeps only folders with StatusId 1; false applies no status filter at
                // all.
                expression = expression.And(x => x.StatusId == 1);
            }

            if (projectId != null)
            {
                // A null projectId means folders of every project, not folders without a project.
                expression = expression.And(x => x.ProjectId == projectId);
            }

            if (type != null)
            {
                // A folder can have several FolderTypes rows, and it matches if any of them has
                // the type.
                expression =
                    expression.And(x => context.FolderTypes.Where(t => t.Type == type).Select(s => s.FolderId).Contains(x.Id));
            }

            return expression;
        }

        private System.Linq.Expressions.Expression<System.Func<FolderInfo, bool>> GeneralClause(bool onlyActive, RenlazaType[] types, int? projectId = null)
        {
            System.Linq.Expressions.Expression<System.Func<FolderInfo, bool>> expression = x => true;

            if (onlyActive)
            {
                expression = expression.And(x => x.StatusId == 1);
            }

            if (projectId != null)
            {
                expression = expression.And(x => x.ProjectId == projectId);
            }

            if (types != null)
            {
                // A null array applies no type filter, while an empty array matches no folders
                // since Contains is false for every row.
                expression =
                    expression.And(x => context.FolderTypes.Where(s => types.Contains(s.Type)).Select(s => s.FolderId).Contains(x.Id));
            }

            return expression;
        }

        /// <summary>
        /// Searches of folders by project
        /// </summary>
        /// <param name="filter">The free text</param>
        /// <param name="projectId">Id of project</param>
        public List<FolderInfo> ListSearch(string filter, int projectId)
        {
            var expression = GeneralClause(false, (RenlazaType?)null, projectId);

            // Null or empty text lists every folder of the project, active or not. The name match
            // is not upper-cased, so its case sensitivity follows the database collation.
            if (!string.IsNullOrEmpty(filter))
            {
                expression = expression.And(x => x.Name.Contains(filter));
            }

            return List(expression
            );
        }
    }
}
