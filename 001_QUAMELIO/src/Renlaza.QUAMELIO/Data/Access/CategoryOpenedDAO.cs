/*
 * Builds filtered lists of CategoryOpenedInfo rows from the QUAMELIO context. Each public method
 * picks filters (active status, service, project, type, model, parent or root position, client)
 * and the private GeneralClause overloads turn them into one predicate expression, extended
 * through And. Every query then goes through the List override, which sorts the rows by Name.
 * Project and type filters are subqueries over ServiceOpened and CategoryTypes, and the client
 * filters are subqueries over SlaUsers, so all of them stay inside a single expression tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;

namespace Renlaza.QUAMELIO.Data.Access
{
    public class CategoryOpenedDAO : BaseDAO<CategoryOpenedInfo,QUAMELIOContext>
    {
     public CategoryOpenedDAO(QUAMELIOContext context) : base(context)
        {
        }

         /// <summary>
         /// Joins only the filters whose arguments are given, starting from an always-true
         /// predicate; with no filters every category matches.
         /// </summary>
         private Expression<Func<CategoryOpenedInfo, bool>> GeneralClause(bool onlyActive,  RenlazaType? type, int? serviceId = null,int? projectId= null,int? modelId = null)
        {
            Expression<Func<CategoryOpenedInfo, bool>> query = x => true;
         

            // Active means StatusId equals 1.
            if (onlyActive)            
                query = query.And(x => x.StatusId == 1);
            
            if (serviceId != null)
                query = query.And(x => x.ServiceId == serviceId);

            // A category belongs to a project when its ServiceId is the Id of a ServiceOpened row
            // with that ProjectId.
            if (projectId != null)
                query = query.And(x => context.ServiceOpened.Where(s => s.ProjectId == projectId).Select(s => s.Id).Contains((int)x.ServiceId));


            // Type and model are matched through CategoryTypes, and the category Id must appear as
            // CategoryId in a matching row; for example, type T with model 5 keeps only categories
            // that have a CategoryTypes row with Type T and ModelId 5, and with neither given no
            // type filter is added.
            if (type != null && modelId != null)
                query = query.And(x => context.CategoryTypes.Where(s => s.Type == type && s.ModelId == modelId).Select(s => s.CategoryId).Contains(x.Id));
           
            else if (type != null && modelId == null)
                query = query.And(x => context.CategoryTypes.Where(s => s.Type == type).Select(s => s.CategoryId).Contains(x.Id));

            else if (type == null && modelId != null)            
                query = query.And(x => context.CategoryTypes.Where(s => s.ModelId == modelId).Select(s => s.CategoryId).Contains(x.Id));
            
            
            return query;
        }

         /// <summary>
         /// Same filters as the other overload, but it accepts several types at once and has no
         /// model filter; a null array adds no type condition.
         /// </summary>
         private Expression<Func<CategoryOpenedInfo, bool>> GeneralClause(bool onlyActive, RenlazaType[] types = null, int? serviceId = null, int? projectId = null)
         {
             Expression<Func<CategoryOpenedInfo, bool>> query = x => true;


             if (onlyActive)
                 query = query.And(x => x.StatusId == 1);

             if (serviceId != null)
                 query = query.And(x => x.ServiceId == serviceId);

             if (projectId != null)
                 query = query.And(x => context.ServiceOpened.Where(s => s.ProjectId == projectId).Select(s => s.Id).Contains((int)x.ServiceId));

             // A category passes if any CategoryTypes row for it has a Type contained in the
             // array; an empty array matches nothing.
             if (types != null)                 
                 query = query.And(x => context.CategoryTypes.Where(s => types.Contains((RenlazaType)s.Type)).Select(s => s.CategoryId).Contains(x.Id));
             
             return query;
         }


         /// <summary>
         /// Every list method ends here, so all results come back ordered by Name after the base
         /// query has run.
         /// </summary>
         public override List<CategoryOpenedInfo> List(Expression<Func<CategoryOpenedInfo, bool>> filter = null)
         {
             return base.List(filter).OrderBy(x => x.Name).ThenBy(x => x.Name).ToList();
         }

         public List<CategoryOpenedInfo> ListbyProject(int projectId, bool onlyActive, RenlazaType? type = null)
         {
             return List(GeneralClause(onlyActive, type, null, projectId));
         }

         /// <summary>
         /// Combines the project, model and optional type filters; the model filter is applied only
         /// through CategoryTypes.
         /// </summary>
         public List<CategoryOpenedInfo> ListbyModel(int projectId,int modelId, bool onlyActive, RenlazaType? type)
         {
             return List(GeneralClause(onlyActive, type, null, projectId,modelId));
         }

         /// <summary>
         /// Direct children only: rows whose ParentId equals id, with the project filters also
         /// applied.
         /// </summary>
         public List<CategoryOpenedInfo> ListChildrenbyProject(int id, int projectId, bool onlyActive, RenlazaType? type = null)
         {
             Expression<Func<CategoryOpenedInfo, bool>> queryChildren = x => x.ParentId == id;
             return List(GeneralClause(onlyActive, type, null, projectId).And(queryChildren));
         }

         /// <summary>
         /// Roots are categories with no ParentId.
         /// </summary>
         public List<CategoryOpenedInfo> ListRootbyProject( int projectId, bool onlyActive, RenlazaType? type = null)
         {
             Expression<Func<CategoryOpenedInfo, bool>> queryRoot = x => !x.ParentId.HasValue;
             return List(GeneralClause(onlyActive, type, null, projectId).And(queryRoot));
         }

         /// <summary>
         /// Multi-type variant for a service, served by the array overload of GeneralClause.
         /// </summary>
         public List<CategoryOpenedInfo> ListbyService(int serviceId,bool onlyActive, RenlazaType[] types)
         {
             return List(GeneralClause(onlyActive,types,serviceId));
         }

         public List<CategoryOpenedInfo> ListbyService(int serviceId,bool onlyActive, RenlazaType? type = null)
         {
             return List(GeneralClause(onlyActive, type, serviceId));
         }

         /// <summary>
         /// A leaf is a category of the service whose Id is not the ParentId of any category in
         /// that service; with categories 1, 2 (parent 1) and 3 (parent 2), the ParentIds are 1 and
         /// 2, so only 3 is returned; no status or type filter is applied.
         /// </summary>
         public List<CategoryOpenedInfo> ListLeavesbyService(int serviceId)
         {
             return List(x => x.ServiceId == serviceId && !context.CategoriesOpened.Where(y => y.ServiceId == serviceId).Select(y => y.ParentId).Contains(x.Id));
         }

         public List<CategoryOpenedInfo> ListChildrenbyService(int id, int serviceId, bool onlyActive, RenlazaType? type)
         {
             Expression<Func<CategoryOpenedInfo, bool>> queryChildren = x => x.ParentId == id;
             return List(GeneralClause(onlyActive, type, serviceId).And(queryChildren));
         }

         public List<CategoryOpenedInfo> ListRootbyService(int serviceId,bool onlyActive, RenlazaType? type)
         {
             Expression<Func<CategoryOpenedInfo, bool>> queryRoot = x => !x.ParentId.HasValue;
             return List(GeneralClause(onlyActive, type, serviceId).And(queryRoot));
         }


         /// <summary>
         /// No service or project limit; only the status and type filters apply.
         /// </summary>
         public List<CategoryOpenedInfo> List(bool onlyActive, RenlazaType? type)
         {
             return List(GeneralClause(onlyActive, type));
         }

         public List<CategoryOpenedInfo> ListChildren(int id, bool onlyActive, RenlazaType? type = null)
         {
             Expression<Func<CategoryOpenedInfo, bool>> queryChildren = x => x.ParentId == id;
             return List(GeneralClause(onlyActive, type).And(queryChildren));
         }
         public List<CategoryOpenedInfo> ListRoot(bool onlyActive, RenlazaType? type)
         {
             Expression<Func<CategoryOpenedInfo, bool>> queryRoot = x => !x.ParentId.HasValue;
             return List(GeneralClause(onlyActive, type).And(queryRoot));
         }


        /// <summary>
        /// Active roots of the given type in the project, limited to services that an SlaUsers row
        /// links to clientId.
        /// </summary>
        public List<CategoryOpenedInfo> ListRootbyProjectandRegistryandClient(int projectId , RenlazaType type, int clientId)
        {
            Expression<Func<CategoryOpenedInfo, bool>> queryRoot = x => !x.ParentId.HasValue &&  context.SlaUsers.Where(s => s.UserId == clientId).Select(s => s.ServiceId).Contains((int)x.ServiceId);
            return List(GeneralClause(true,type,null,projectId).And(queryRoot));
        }
        public List<CategoryOpenedInfo> ListChildrenbyProjectandRegistryandClient(int id, int projectId, RenlazaType type, int clientId)
        {
            Expression<Func<CategoryOpenedInfo, bool>> queryChildren = x => x.ParentId == id && context.SlaUsers.Where(s => s.UserId == clientId).Select(s => s.ServiceId).Contains((int)x.ServiceId);
            return List(GeneralClause(true, type, null, projectId).And(queryChildren));
        }
        /// <summary>
        /// Same as the typed client root query, but with no type condition.
        /// </summary>
        public List<CategoryOpenedInfo> ListRootbyProjectandandClient(int projectId,  int clientId)
        {
            Expression<Func<CategoryOpenedInfo, bool>> queryRoot = x => !x.ParentId.HasValue && context.SlaUsers.Where(s => s.UserId == clientId).Select(s => s.ServiceId).Contains((int)x.ServiceId);
            return List(GeneralClause(true, null, null, projectId).And(queryRoot));
        }
        /// <summary>
        /// Active direct children of id in the project, limited to the client's services through
        /// SlaUsers, with no type condition.
        /// </summary>
        public List<CategoryOpenedInfo> ListChildrenbyProjectandClient(int id, int projectId, int clientId)
        {
            Expression<Func<CategoryOpenedInfo, bool>> queryChildren = x => x.ParentId == id && context.SlaUsers.Where(s => s.UserId == clientId).Select(s => s.ServiceId).Contains((int)x.ServiceId);
            return List(GeneralClause(true, null, null, projectId).And(queryChildren));
        }


    }
}
