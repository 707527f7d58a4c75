using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Data.Access;
using System;
using System.Collections.Generic;
using System.Security.Permissions;

namespace Renlaza.ASMS.Business.Rules
{
    public class News : INews
    {
        private readonly ASMSContext context;
        private readonly Lazy<NewsDAO> lazyModuleNews;
        private NewsDAO moduleNews => lazyModuleNews.Value;

        public News(ASMSContext _context, Lazy<NewsDAO> _LazyModuleNews)
        {
            context = _context;
            lazyModuleNews = _LazyModuleNews;
        }

        /// <summary>
        /// Consulta la lista de los news
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns>Lista de NewsInfo</returns>
        [ExceptionCallHandler]

        public List<NewsInfo> List(int projectId)
        {
            return moduleNews.List();
        }

        /// <summary>
        /// Consulta los anuncios de la base de datos
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns>La lista de anuncios</returns>
        [ExceptionCallHandler]
        public List<NewsInfo> ListbyProject(int projectId)
        {
            return moduleNews.ListbyProject(projectId);
        }

        /// <summary>
        /// Consulta los news de la base de datos mediante el filtro
        /// </summary>
        /// <param name="filter">filtro</param>
        /// <returns>La lista de los News</returns>
        [ExceptionCallHandler]
        public List<NewsInfo> SearchbyProject(string filter, int projectId)
        {
            return moduleNews.SearchbyProject(filter, projectId);
        }

        /// <summary>
        /// Consulta el objeto mediante el id indicado
        /// </summary>
        /// <param name="id">Id de news a consultar</param>
        /// <returns></returns>
        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "News.GetObject")]
        public NewsInfo GetObject(int id)
        {
            return moduleNews.GetObject(id);
        }

        /// <summary>
        /// Agrega el que se indique a la base de datos
        /// </summary>
        /// <param name="item"></param>
        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "News.Add")]
        public void Add(NewsInfo item)
        {
            using (var contextMark = context.Database.BeginTransaction())
            {
                try
                {
                    // New news items go to the end of their project's order. If GetOrder returns
                    // 4, the new item gets 5.
                    var order = moduleNews.GetOrder(item.ProjectId);
                    item.Order = order + 1;
                    var date = DateTime.Now;
                    // PublishDate is set only when Visible is 1; any other value keeps what the
                    // caller supplied. NewsDate always takes the same timestamp.
                    if (item.Visible == 1)
                    {
                        item.PublishDate = date;
                    }
                    item.NewsDate = date;
                    moduleNews.Add(item);
                    contextMark.Commit();
                }
                catch (Exception)
                {
                    contextMark.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Modifica los datos del objeto indicado
        /// </summary>
        /// <param name="item">Datos que se van a modificar</param>
        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "News.Update")]
        public void Update(NewsInfo item)
        {
            using (var contextMark = context.Database.BeginTransaction())
            {
                try
                {
                    var date = DateTime.Now;
                    // Every update of a visible item moves PublishDate to now. A hidden item keeps
                    // the PublishDate it was given, and NewsDate is never touched here.
                    if (item.Visible == 1)
                    {
                        item.PublishDate = date;
                    }
                    moduleNews.Update(item);
                    contextMark.Commit();
                }
                catch (Exception)
                {
                    contextMark.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Elimina un  news mediante el id indicado
        /// </summary>
        /// <param name="newsId">Id del news que se va a eliminar</param>
        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "News.Delete")]
        public void Delete(int newsId)
        {
            using (var contextMark = context.Database.BeginTransaction())
            {
                try
                {
                    moduleNews.Delete(newsId);
                    contextMark.Commit();
                }
                catch (Exception)
                {
                    contextMark.Rollback();
                    throw;
                }
            }
        }
        /// <summary>
        /// Actualiza el campo de orden
        /// </summary>
        /// <param name="newsId"></param>
        /// <param name="idOrder"></param>
        [ExceptionCallHandler]
        public void UpdateOrderField(int newsId, int idOrder)
        {
            using (var contextMark = context.Database.BeginTransaction())
            {
                try
                {
                    // If no item is returned, the dereference below throws and the transaction is
                    // rolled back.
                    var item = moduleNews.GetObject(newsId);
                    // Moves the item to position idOrder and shifts the items in between by one,
                    // within the same project only. Example: moving order 5 to 2 raises 2, 3, 4 to
                    // 3, 4, 5. Moving 2 to 5 lowers 3, 4, 5 to 2, 3, 4. When the positions are
                    // equal, nothing shifts.
                    if (item.Order > idOrder)
                    {
                        moduleNews.List(x => x.ProjectId == item.ProjectId && x.Order < item.Order && x.Order >= idOrder).ForEach((x) => { x.Order++; });
                    }
                    else
                    {
                        if (item.Order < idOrder)
                        {
                            moduleNews.List(x => x.ProjectId == item.ProjectId && x.Order > item.Order && x.Order <= idOrder).ForEach((x) => { x.Order--; });
                        }
                    }
                    item.Order = idOrder;
                    moduleNews.Update(item);

                    contextMark.Commit();
                }
                catch (Exception)
                {
                    contextMark.Rollback();
                    throw;
                }
            }
        }
    }
}
