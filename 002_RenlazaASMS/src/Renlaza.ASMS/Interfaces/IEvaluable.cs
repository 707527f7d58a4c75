using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{

    /// <summary>
    /// Interface implemented by entities that can be evaluated by rules 
    /// and log the history
    /// </summary>
    public interface IEvaluable
    {
        /// <summary>
        /// Evaluate rules
        /// </summary>
        /// <param name="ids">ids</param>
        void EvaluateRules(List<int> ids);

        /// <summary>
        /// Evaluate rules
        /// </summary>
        /// <param name="id">id</param>
        void EvaluateRules(int id);
    }

}
