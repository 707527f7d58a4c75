using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Text.RegularExpressions;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Util;
using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;

namespace Renlaza.QUAMELIO.Business.Rules
{
    /// <summary>
    /// Reglas de las vistas de listas: sus columnas (select) y sus filtros (where).
    /// </summary>
    public class View : IView
    {
        private readonly QUAMELIOContext context;
        private readonly Lazy<ViewDAO> lazyModuleView;
        private readonly Lazy<ViewSelectDAO> lazyModuleSelect;
        private readonly Lazy<ViewWhereDAO> lazyModuleWhere;

        private ViewDAO moduleView => lazyModuleView.Value;
        private ViewSelectDAO moduleSelect => lazyModuleSelect.Value;
        private ViewWhereDAO moduleWhere => lazyModuleWhere.Value;

        /// <summary>
        /// Crea una nueva instancia de <see cref="View"/>.
        /// </summary>
        public View(QUAMELIOContext _context, Lazy<ViewDAO> _lazyModuleView, Lazy<ViewSelectDAO> _lazyModuleSelect, Lazy<ViewWhereDAO> _lazyModuleWhere)
        {
            context = _context;
            lazyModuleView = _lazyModuleView;
            lazyModuleSelect = _lazyModuleSelect;
            lazyModuleWhere = _lazyModuleWhere;
        }

        #region Select

        /// <summary>
        /// Añade una columna al final de la vista.
        /// </summary>
        [ExceptionCallHandler]
        public void AddSelect(ViewSelectInfo item)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    item.Position = moduleSelect.GetOrder(item.ViewId) + 1;
                    moduleSelect.Add(item);
                    UpdateSelectClause(item.ViewId);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Mueve una columna a la posición indicada y corre las que están entre ambas posiciones.
        /// </summary>
        [ExceptionCallHandler]
        public void UpdateSelect(int id, int idOrder)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    var item = moduleSelect.GetObject(id);
                    if (item.Position > idOrder)
                        moduleSelect.List(x => x.ViewId == item.ViewId && x.Position < item.Position && x.Position >= idOrder).ForEach(x => x.Position++);
                    else if (item.Position < idOrder)
                        moduleSelect.List(x => x.ViewId == item.ViewId && x.Position > item.Position && x.Position <= idOrder).ForEach(x => x.Position--);

                    item.Position = idOrder;
                    moduleSelect.Update(item);
                    UpdateSelectClause(item.ViewId);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Quita una columna de la vista.
        /// </summary>
        [ExceptionCallHandler]
        public void DeleteSelect(int id)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    var item = moduleSelect.GetObject(id);
                    moduleSelect.Delete(item);
                    UpdateSelectClause(item.ViewId);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Lista las columnas de una vista en su orden.
        /// </summary>
        [ExceptionCallHandler]
        public List<ViewSelectInfo> ListSelect(int viewId)
        {
            return moduleSelect.ListbyView(viewId);
        }

        /// <summary>
        /// Guarda en la vista la lista de miembros de sus columnas, en su orden.
        /// </summary>
        private void UpdateSelectClause(int viewId)
        {
            var view = moduleView.GetObject(viewId);
            view.SelectClause = string.Join(", ", moduleSelect.ListbyView(viewId).Select(x => x.Member));
            moduleView.Update(view);
        }

        #endregion

        #region Where

        /// <summary>
        /// Añade una condición a la vista (condition.ParentId), unida con el conector a la condición parentId o a todo el filtro.
        /// </summary>
        /// <returns>El filtro de la vista</returns>
        [ExceptionCallHandler]
        public string AddWhere(SearchCondition condition, int? parentId = null, string connector = null)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    var item = new ViewWhereInfo(condition);
                    moduleWhere.Add(item);

                    var view = moduleView.GetObject(condition.ParentId.Value);
                    view.Condition = ContiotionsTree.AddNode(item.Id, parentId, connector, view.Condition);
                    UpdateWhereClause(view);
                    transaction.Commit();
                    return view.WhereClause;
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Actualiza una condición, o el conector (And/Or) entre dos condiciones.
        /// </summary>
        /// <returns>El filtro de la vista</returns>
        [ExceptionCallHandler]
        public string UpdateWhere(SearchCondition condition)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    var view = moduleView.GetObject(condition.ParentId.Value);
                    if (condition.TableId == SearchConditionTable.And)
                        view.Condition = ContiotionsTree.UpdateConnector(condition.LeftConditionId.Value, condition.RightConditionId.Value, "&&", view.Condition);
                    else if (condition.TableId == SearchConditionTable.Or)
                        view.Condition = ContiotionsTree.UpdateConnector(condition.LeftConditionId.Value, condition.RightConditionId.Value, "||", view.Condition);
                    else
                        moduleWhere.Update(new ViewWhereInfo(condition));

                    UpdateWhereClause(view);
                    transaction.Commit();
                    return view.WhereClause;
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Borra una condición de la vista.
        /// </summary>
        /// <returns>El filtro de la vista</returns>
        [ExceptionCallHandler]
        public string DeleteWhere(int id)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    var item = moduleWhere.GetObject(id);
                    moduleWhere.Delete(item);

                    var view = moduleView.GetObject(item.ParentId.Value);
                    view.Condition = ContiotionsTree.DeleteNode(item.Id, view.Condition);
                    UpdateWhereClause(view);
                    transaction.Commit();
                    return view.WhereClause;
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Lista las condiciones de una vista como árbol (con los nodos And/Or).
        /// </summary>
        [ExceptionCallHandler]
        public List<SearchCondition> ListWhere(int view)
        {
            var list = moduleWhere.ListbyView(view).Select(x => (SearchCondition)x).ToList();
            var item = moduleView.GetObject(view);
            if (item != null)
                list = ContiotionsTree.ConvertList(list, item.Condition);
            return list;
        }

        /// <summary>
        /// Cambia el árbol de condiciones de la vista por el texto indicado (por ejemplo "C1 || C2").
        /// </summary>
        /// <returns>El árbol de condiciones validado</returns>
        [ExceptionCallHandler]
        public string UpdateWheres(int id, string text)
        {
            var view = moduleView.GetObject(id);
            view.Condition = ContiotionsTree.Validate(text);
            UpdateWhereClause(view);
            return view.Condition;
        }

        /// <summary>
        /// Valida que el texto sea un filtro válido sobre los elementos del tipo indicado.
        /// </summary>
        [ExceptionCallHandler]
        public void ValidateWhere(string text, RenlazaType type)
        {
            DynamicExpressionParser.ParseLambda(RuleCompiler.GetContextType(type), typeof(bool), text);
        }

        /// <summary>
        /// Arma el filtro de la vista cambiando en su árbol cada condición Cn por su texto, y lo guarda.
        /// </summary>
        private void UpdateWhereClause(ViewInfo view)
        {
            var conditions = moduleWhere.ListbyView(view.Id).ToDictionary(x => x.Id, x => x.Text);
            view.WhereClause = view.Condition == null ? null
                : Regex.Replace(view.Condition, @"C(\d+)", m => conditions[int.Parse(m.Groups[1].Value)]);
            moduleView.Update(view);
        }

        #endregion

        #region View

        /// <summary>
        /// Añade una vista.
        /// </summary>
        [ExceptionCallHandler]
        public void AddView(ViewInfo item)
        {
            moduleView.Add(item);
        }

        /// <summary>
        /// Actualiza los datos de una vista (no sus columnas ni su filtro).
        /// </summary>
        [ExceptionCallHandler]
        public void UpdateView(ViewInfo item)
        {
            moduleView.UpdateView(item);
        }

        /// <summary>
        /// Borra una vista con sus columnas y condiciones.
        /// </summary>
        [ExceptionCallHandler]
        public void DeleteView(int id)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    moduleSelect.DeletebyView(id);
                    moduleWhere.DeletebyView(id);
                    moduleView.Delete(id);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Obtiene una vista por su id.
        /// </summary>
        [ExceptionCallHandler]
        public ViewInfo GetObject(int id)
        {
            return moduleView.GetObject(id);
        }

        /// <summary>
        /// Lista todas las vistas.
        /// </summary>
        [ExceptionCallHandler]
        public List<ViewInfo> List()
        {
            return moduleView.List();
        }

        /// <summary>
        /// Lista las vistas de un proyecto.
        /// </summary>
        [ExceptionCallHandler]
        public List<ViewInfo> ListbyProject(int projectId)
        {
            return moduleView.ListbyProject(projectId);
        }

        /// <summary>
        /// Lista las vistas de un tipo del proyecto y las predefinidas de ese tipo.
        /// </summary>
        [ExceptionCallHandler]
        public List<ViewInfo> ListbyProject(int projectId, RenlazaType type)
        {
            return moduleView.ListbyProject(projectId, type);
        }

        /// <summary>
        /// Lista las vistas de un modelo.
        /// </summary>
        [ExceptionCallHandler]
        public List<ViewInfo> ListbyModel(int modelId)
        {
            return moduleView.ListbyModel(modelId);
        }

        /// <summary>
        /// Lista las vistas de un modelo en un proyecto.
        /// </summary>
        [ExceptionCallHandler]
        public List<ViewInfo> ListbyModel(int modelId, int projectId)
        {
            return moduleView.ListbyModel(modelId, projectId);
        }

        #endregion
    }
}
