using Renlaza.ASMS.Entities;
using System.Collections.Generic;
using Renlaza.QUAMELIO.Entities;

namespace Renlaza.QUAMELIO.Interfaces
{
    /// <summary>
    /// Opciones de creación y consulta de view
    /// </summary>
    /// <remarks> Ejemplo de Uso:
    /// IView view = AF.GetInstance<IView>();
    /// view.METHOD();
    /// </remarks>
    public interface IView
    {
        /// <summary>
        /// Añade un nuevo select
        /// </summary>
        /// <param name="item">Objeto a Añadir</param>
        void AddSelect(ViewSelectInfo item);

        /// <summary>
        /// Actualiza un campo de un select
        /// </summary>
        /// <param name="id">Identificador de campo select</param>
        /// <param name="idOrder">Identificador del orden nuevo</param>
        void UpdateSelect(int id, int idOrder);


        /// <summary>
        /// Borra un select
        /// </summary>
        /// <param name="id">Identificador del objeto</param>
        void DeleteSelect(int id);

        /// <summary>
        /// Lista de todos los campos de las vistas
        /// </summary>
        /// <param name="viewId">identificador de la vista</param>
        /// <returns>Lista de campos</returns>
        List<ViewSelectInfo> ListSelect(int viewId);

        /// <summary>
        /// Añade un nuevo where
        /// </summary>
        /// <param name="item">Objeto a Añadir</param>
        string AddWhere(SearchCondition condition, int? parentId = null, string connector = null);

        /// <summary>
        /// Actualiza un campo de un where
        /// </summary>
        /// <param name="condition">condicion de clause</param>
        string UpdateWhere(SearchCondition condition);

        string DeleteWhere(int id);


        /// <summary>
        /// Lista de todos los campos de las vistas
        /// </summary>
        /// <param name="projectId">Objeto a Añadir</param>
        /// <returns>Lista de campos</returns>
        List<SearchCondition> ListWhere(int view);

        /// <summary>
        /// Actualiza un campo de un where
        /// </summary>
        /// <param name="id">Identificador de campo select</param>
        /// <param name="text">texto del clause</param>
        string UpdateWheres(int id, string text);

        /// <summary>
        /// Añade una nueva vista
        /// </summary>
        /// <param name="item">Objeto a Añadir</param>
        void AddView(ViewInfo item);
        
        /// <summary>
        /// Actualiza una vista
        /// </summary>
        /// <param name="item">Objeto a actualizar</param>
        void UpdateView(ViewInfo item);

        /// <summary>
        /// Borra una vista
        /// </summary>
        /// <param name="item">Objeto a borrar</param>
        void DeleteView(int id);

        /// <summary>
        /// Obtiene una vista por su id
        /// </summary>
        /// <param name="item">Objeto a añadir</param>
        /// <returns>Objeto</returns>
        ViewInfo GetObject(int id);

        /// <summary>
        /// Lista todos las vistas
        /// </summary>
        /// <returns>Lista de objetos</returns>
        List<ViewInfo> List();

        /// <summary>
        /// Lista de las vistas por proyecto
        /// </summary>
        /// <param name="projectId">Identificador de proyecto</param>
        /// <returns>Objeto</returns>
        List<ViewInfo> ListbyProject(int projectId);

        /// <summary>
        /// Lista de las vistas por proyecto
        /// </summary>
        /// <param name="projectId">Identificador de proyecto</param>
        /// <param name="type">Tipo de vista del proyecto</param>
        /// <returns>Objeto</returns>
        List<ViewInfo> ListbyProject(int projectId, RenlazaType type);

        /// <summary>
        /// Lista de campos de un modelo
        /// </summary>
        /// <param name="modelId">Identificador de modelo</param>
        /// <returns>Objeto</returns>
        List<ViewInfo> ListbyModel(int modelId);

        /// <summary>
        /// Lista de campos de un modelo
        /// </summary>
        /// <param name="modelId">Identificador de modelo</param>
        /// <returns>Objeto</returns>
        List<ViewInfo> ListbyModel(int modelId, int projectId);
        void ValidateWhere(string text, RenlazaType type);
    }
}
