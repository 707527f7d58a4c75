using Renlaza.Common.Entities;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Alarmas generadas por las reglas.
    /// </summary>
    public interface IAlarms
    {
        /// <summary>
        /// Agrega una alarma.
        /// </summary>
        /// <param name="item">Alarma</param>
        void Add(AlertInfo item);
    }
}
