using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Entities;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using SortDirectionCode = Renlaza.ASMS.Entities.SortDirectionCode;

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// Business rules for dashboards. Each board is filed under a root folder of an application,
    /// and that folder is looked up through the content module.
    /// </summary>
    public class Dashboards : IDashboards
    {
        #region Miembros

        /// <summary>
        /// Propiedad que obtiene o establece la referencia del modulo de Dashboards
        /// </summary>
        private readonly Lazy<IDashboard> lazyModuleDashboard;

        /// <summary>
        /// Instancia lazy del modulo de contenidos
        /// </summary>
        private Lazy<IContentManager> lazyModuleContent;

        /// <summary>
        /// Propiedad que obtiene o establece la referencia del modulo de Dashboards
        /// </summary>
        private IDashboard moduleDashboard { get { return this.lazyModuleDashboard.Value; } }

        /// <summary>
        /// Propiedad que obtiene o establece la referencia del modulo de contenidos
        /// </summary>
        private IContentManager moduleContent { get { return this.lazyModuleContent.Value; } }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public Dashboards(
            Lazy<IDashboard> _lazyModuleDashboard
            , Lazy<IContentManager> _lazyModuleContent)
        {
            // The modules are not resolved here; each one is created on its first access through
            // moduleDashboard or moduleContent.
            lazyModuleDashboard = _lazyModuleDashboard;
            lazyModuleContent = _lazyModuleContent;
        }

        #endregion

        #region consultar

        /// <summary>
        /// Obtiene un tablero por id
        /// </summary>
        /// <param name="id">identificador del tablero</param>
        /// <returns>tablero encontrado</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public DashBoardInfo GetObject(int id)
        {
            return moduleDashboard.GetBoard(id);
        }

        #endregion


        #region Actualizar

        /// <summary>
        /// actualiza un tablero asociado a un contenido
        /// </summary>
        /// <param name="item">info a editar</param>
        public void Update(DashBoardInfo item)
        {
            // Only name, description, active flag, frequency and definition are copied onto the
            // stored board. FolderId and Order keep their stored values. An Id that finds no board
            // is ignored silently.
            var board = moduleDashboard.GetBoard(item.Id);
            if (board != null)
            {
                board.Name = item.Name;
                board.Description = item.Description;
                board.IsActive = item.IsActive;
                board.Frecuency = item.Frecuency;
                board.Definition = item.Definition;
                moduleDashboard.UpdateBoard(board);
            }
        }

        #endregion //Actualizar

        #region Modificar

        /// <summary>
        /// inserta un nuevo tablero dentro de un contenido
        /// </summary>
        /// <param name="item">info a insertar</param>
        public void Add(DashBoardInfo item)
        {
            //Se busca el folder raíz de la aplicación donde se crea el tablero
            var idApp = (ApplicationCode?)item.FolderId; // Cuando mandan la app por el servicio, deben enviar el mismo valor tanto en el campo application como en el campo folderid
            // The incoming FolderId carries an ApplicationCode, not a folder id. It is cast here
            // and then replaced by a real root folder id. A null FolderId gives a null app and an
            // empty folder list, so no board is created.
            var folderId = GetFolders(idApp);
            // If the application has no root folder, the method returns without creating the board
            // and without raising any error.
            if (folderId.Count > 0)
            {
                item.FolderId = folderId[0];
                // New boards always start at Order 0.
                item.Order = 0;
                moduleDashboard.CreateBoard(item);
            }
        }

        /// <summary>
        /// Elimina un tablero 
        /// </summary>
        /// <param name="id">id info a eliminar</param>
        public void Delete(int id)
        {
            moduleDashboard.DeleteBoard(id);
        }
        #endregion //Modificar

        #region consultar

        /// <summary>
        /// obtiene todos los tableros
        /// </summary>
        /// <returns>lista de tableros</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<DashBoardInfo> List(ApplicationCode? app = null)
        {
            var search = GetSearch(null, app);
            return moduleDashboard.SearchBoard(search).Data;
        }

        /// <summary>
        /// Busca una tablero dado un filtro
        /// </summary>
        /// <param name="filter">filtro a buscar</param>
        /// <returns>tableros encontrados</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<DashBoardInfo> Search(string filter, ApplicationCode? app = null)
        {
            var search = GetSearch(filter, app);
            return moduleDashboard.SearchBoard(search).Data;
        }

        #endregion

        #region Funciones auxiliares

        /// <summary>
        /// metodo para retornar una expression para realizar una busqueda
        /// </summary>
        /// <param name="text">texto a buscar</param>
        /// <returns>expresion de busqueda</returns>
        SearchExpression<DashBoardInfo> GetSearch(string text, ApplicationCode? app = null)
        {
            SearchExpression<DashBoardInfo> search = new SearchExpression<DashBoardInfo>
            {
                PageSize = 0,
                ColumnOrder = "Name",
                SortDirection = SortDirectionCode.ASC
            };
            var foldersIds = GetFolders(app);
            // The text is trimmed and upper-cased once and then compared with the upper-cased
            // name, so " pan " matches "Panel".
            if (!string.IsNullOrWhiteSpace(text))
                text = text.Trim().ToUpper();

            // If an app has no root folders, foldersIds is empty and both app filters match
            // nothing. With no text and no app, every board matches.
            if (!string.IsNullOrWhiteSpace(text) && app != null)
                search.Expression = x => x.Name.ToUpper().Contains(text) && foldersIds.Contains(x.FolderId);
            else if (string.IsNullOrWhiteSpace(text) && app != null)
                search.Expression = x => foldersIds.Contains(x.FolderId);
            else if (!string.IsNullOrWhiteSpace(text) && app == null)
                search.Expression = x => x.Name.ToUpper().Contains(text);
            else
                search.Expression = x => true;
            return search;
        }

        /// <summary>
        /// Obtiene los ids de los folders raices
        /// </summary>
        /// <param name="app">aplicación de los folders</param>
        /// <returns>ids de los folders raices</returns>
        List<int> GetFolders(ApplicationCode? app)
        {
            // A null app skips the folder query and returns an empty list.
            var folderId = new List<int>();
            if (app != null)
            {
                //Se buscan los folders raíz de la aplicación
                SearchExpression<FolderInfo> expressionroot = new SearchExpression<FolderInfo>
                {
                    PageSize = 0,
                    ColumnOrder = "Id",
                    SortDirection = SortDirectionCode.DES,
                    Expression = x => x.Application == app.Value && !x.ParentId.HasValue
                };
                // Root folders are sorted by Id in descending order. When an application has
                // several roots, Add takes the one with the highest Id.
                folderId = moduleContent.SearchFolder(expressionroot).Data.Select(x => x.Id).ToList();
            }
            return folderId;
        }

        #endregion //Metodos
    }
}
