using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Control de concurrencia de los registros por usuario.
    /// </summary>
    public interface IConcurrency
    {
        /// <summary>
        /// Obtiene la fecha en que el usuario actual consultó el registro.
        /// </summary>
        /// <param name="type">Tipo de registro</param>
        /// <param name="itemId">Identificador del registro</param>
        /// <returns>Fecha de la consulta</returns>
        DateTime? GetConcurrency(RenlazaType type, int itemId);

        /// <summary>
        /// Registra que el usuario actual consultó el registro.
        /// </summary>
        /// <param name="type">Tipo de registro</param>
        /// <param name="itemId">Identificador del registro</param>
        void SetConcurrency(RenlazaType type, int itemId);
    }
}
