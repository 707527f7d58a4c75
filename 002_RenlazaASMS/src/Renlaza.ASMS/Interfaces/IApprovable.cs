using System;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interfaz que implementan las entidades que pueden ser aprobadas
    /// (registros con nombre por RenlazaType en las fábricas).
    /// </summary>
    public interface IApprovable
    {
        /// <summary>
        /// Aprueba el registro pasándolo al estado indicado.
        /// </summary>
        /// <param name="itemId">Identificador del registro</param>
        /// <param name="stateId">Estado al que pasa el registro</param>
        /// <param name="reasonId">Motivo del cambio de estado</param>
        /// <param name="now">Fecha de la aprobación</param>
        /// <param name="userId">Usuario que aprueba</param>
        void Approve(int itemId, int stateId, int? reasonId, DateTime now, int userId);
    }
}
