using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Contract for a control that edits the parameters of a rule action. The host sets the
    /// nullable context properties. FormView_Validate returns false on failure and passes the
    /// message out through Error.
    /// </summary>
    public interface IRuleActionControl
    {
        /// <summary>
        /// Project or resource id.
        /// </summary>
        int? projectId { get; set; }

        /// <summary>
        /// Type of regstry to use in action (Ticket, Resource). 
        /// </summary>

        RenlazaType? regType { get; set; }

        /// <summary>
        /// Model id.
        /// </summary>
        int? modelId { get; set; }

        /// <summary>
        /// Action type.
        /// </summary>
        ActionType? actionType { get; set; }

        /// <summary>
        /// Method to get parameters from control.
        /// </summary>
        List<RuleParamInfo> FormView_GetObject();

        /// <summary>
        /// Method to set parametes to control.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        void FormView_SetObject(List<RuleParamInfo> parameters);

        /// <summary>
        /// Method to validate control values.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="Error">The validation error.</param>
        bool FormView_Validate(List<RuleParamInfo> parameters, out string Error);
    }
}
