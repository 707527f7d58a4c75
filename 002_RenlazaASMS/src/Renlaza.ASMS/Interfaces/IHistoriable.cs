using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface implemented by entities that have register the history
    /// </summary>
    public interface IHistoriable
    {
        /// <summary>
        /// Add a note of the history
        /// </summary>
        /// <param name="note">History information</param>
        void AddNote(HistoryInfo note);
    }
}
