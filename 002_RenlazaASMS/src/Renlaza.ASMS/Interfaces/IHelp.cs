using System.Collections.Generic;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface for wizards managent
    /// </summary>
    public interface IHelp
    {
        /// <summary>
        /// List tour by wizard 
        /// </summary>
        /// <param name="page">page</param>
        /// <returns>list</returns>
        List<TourInfo> ListTours(string page);

        /// <summary>
        /// list tour by user
        /// </summary>
        /// <returns>List</returns>
        List<TourInfo> ListToursbyUser();

        /// <summary>
        /// list tour by user
        /// </summary>
        /// <param name="wizardId">wizard</param>
        /// <returns>tours</returns>
        List<TourInfo> ListToursbyUser(int wizardId);

        /// <summary>
        /// List steps by wizard
        /// </summary>
        /// <param name="wizardId">wizard</param>
        /// <returns>List Steps</returns>
        List<TourStepInfo> ListStepsbyWizard(int wizardId);

        /// <summary>
        /// List all steps by page
        /// </summary>
        /// <param name="page">page</param>
        /// <returns>List Steps</returns>
        List<TourStepInfo> ListSteps(string page);

        /// <summary>
        /// Get a wizard by user
        /// </summary>
        /// <returns>WizardInfo</returns>
        WizardInfo GetWizardbyUser();


        /// <summary>
        /// List wizards by user
        /// </summary>
        /// <returns>Wizards</returns>
        List<WizardInfo> ListWizardsbyUser();

        /// <summary>
        /// Start a wizard
        /// </summary>
        /// <param name="wizardId">wizard Id</param>
        /// <param name="page">page</param>
        /// <returns>True</returns>
        bool StartWizard(int wizardId, out string page);

        /// <summary>
        /// Pause a wizard
        /// </summary>
        /// <param name="page">page</param>
        /// <returns>True</returns>
        bool PauseWizard(out string page);

        /// <summary>
        /// Resume a wizard
        /// </summary>
        /// <param name="page">page</param>
        /// <returns>True</returns>
        bool ResumeWizard(out string page);

        /// <summary>
        /// Goto next page
        /// </summary>
        /// <param name="page">page</param>
        /// <returns>True</returns>
        bool GotoNext(out string page);

        /// <summary>
        /// Goto page
        /// </summary>
        /// <param name="tourId">tourId</param>
        /// <param name="page">page</param>
        /// <returns>True</returns>
        bool Goto(int tourId, out string page);

        /// <summary>
        /// Stop wizard
        /// </summary>
        void StopWizard();        
    }

}
