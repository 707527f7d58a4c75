using Renlaza.ASMS.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Administración de las marcas y los archivos de sus consolas.
    /// </summary>
    public interface IBrands
    {
        /// <summary>
        /// Lista las marcas.
        /// </summary>
        /// <returns>Lista de marcas</returns>
        List<BrandInfo> List();

        /// <summary>
        /// Busca las marcas.
        /// </summary>
        /// <param name="filter">Texto a buscar</param>
        /// <returns>Lista de marcas</returns>
        List<BrandInfo> Search(string filter);

        /// <summary>
        /// Agrega una marca.
        /// </summary>
        /// <param name="item">Marca</param>
        void Add(BrandInfo item);

        /// <summary>
        /// Actualiza una marca.
        /// </summary>
        /// <param name="item">Marca</param>
        void Update(BrandInfo item);

        /// <summary>
        /// Actualiza el archivo de una consola de la marca.
        /// </summary>
        /// <param name="item">Archivo de la consola</param>
        void UpdateConsole(BrandConsoleInfo item);

        /// <summary>
        /// Elimina una marca.
        /// </summary>
        /// <param name="brandId">Identificador de la marca</param>
        void Delete(int brandId);

        /// <summary>
        /// Obtiene una marca.
        /// </summary>
        /// <param name="id">Identificador de la marca</param>
        /// <returns>Marca</returns>
        BrandInfo GetObject(int id);

        /// <summary>
        /// Obtiene un archivo de consola.
        /// </summary>
        /// <param name="id">Identificador del archivo</param>
        /// <returns>Archivo de la consola</returns>
        BrandConsoleInfo GetConsole(int id);

        /// <summary>
        /// Obtiene el archivo de una consola de la marca.
        /// </summary>
        /// <param name="brandId">Identificador de la marca</param>
        /// <param name="consoleType">Tipo de consola</param>
        /// <returns>Archivo de la consola</returns>
        BrandConsoleInfo GetConsole(int brandId, RenlazaConsoleType consoleType);

        /// <summary>
        /// Obtiene el archivo por defecto de una consola.
        /// </summary>
        /// <param name="consoleId">Tipo de consola</param>
        /// <returns>Archivo de la consola</returns>
        BrandConsoleInfo GetDefaultConsole(RenlazaConsoleType consoleId);
    }
}
