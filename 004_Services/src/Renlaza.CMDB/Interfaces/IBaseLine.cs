using Renlaza.ASMS.Entities;
using Renlaza.CMDB.Entities;
using System;
using System.Collections.Generic;

namespace Renlaza.CMDB.Interfaces
{
    /// <summary>
    /// Interfaz para BaseLine
    /// </summary>
    public interface IBaseLine
    {
        /// <summary>
        /// Agrega un registro a la tabla baseLine para la creacion de versiones con el usuario logeado
        /// </summary>
        /// <param name="ciId"></param>
        /// <param name="type"></param>
        /// <param name="description"></param>
        void Add(int ciId, RenlazaType type, string description);

        /// <summary>
        /// Agrega un registro a la tabla baseLine para la creacion de versiones 
        /// </summary>
        /// <param name="ciId"></param>
        /// <param name="type"></param>
        /// <param name="description"></param>
        /// <param name="now"></param>
        void Add(int ciId, RenlazaType type, string description, DateTime now);

        /// <summary>
        /// Restaura la versión por su Id
        /// </summary>
        /// <param name="baseLineId"></param>
        void Restore(int baseLineId);

        /// <summary>
        /// Obtiene la lista de versiones asociadas a un elemento de configuración
        /// </summary>
        /// <param name="ciId"></param>
        /// <returns></returns>
        List<BaseLineInfo> ListbyCI(int ciId);

        /// <summary>
        /// Elimina las versiones asociadas a un elemento de configuración
        /// </summary>
        /// <param name="itemId"></param>
        void DeletebyCI(int itemId);

        /// <summary>
        /// Restaura la última versión de un elemento de configuración
        /// </summary>
        /// <param name="ciId"></param>
        void RestoreLast(int ciId);
    }
}
