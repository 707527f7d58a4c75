using Renlaza.ASMS.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Administración de los banners.
    /// </summary>
    public interface IBanner
    {
        /// <summary>
        /// Lista los banners de un proyecto.
        /// </summary>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <returns>Lista de banners</returns>
        List<BannerInfo> List(int projectId);

        /// <summary>
        /// Lista los banners de un proyecto validando permisos.
        /// </summary>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <returns>Lista de banners</returns>
        List<BannerInfo> ListbyProject(int projectId);

        /// <summary>
        /// Busca los banners de un proyecto.
        /// </summary>
        /// <param name="filter">Texto a buscar</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <returns>Lista de banners</returns>
        List<BannerInfo> SearchbyProject(string filter, int projectId);

        /// <summary>
        /// Agrega un banner.
        /// </summary>
        /// <param name="item">Banner</param>
        void Add(BannerInfo item);

        /// <summary>
        /// Actualiza un banner.
        /// </summary>
        /// <param name="item">Banner</param>
        void Update(BannerInfo item);

        /// <summary>
        /// Elimina un banner.
        /// </summary>
        /// <param name="bannerId">Identificador del banner</param>
        void Delete(int bannerId);

        /// <summary>
        /// Obtiene un banner.
        /// </summary>
        /// <param name="id">Identificador del banner</param>
        /// <returns>Banner</returns>
        BannerInfo GetObject(int id);
    }
}
