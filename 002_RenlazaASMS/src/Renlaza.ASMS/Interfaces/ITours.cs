/*
 * Declares the contract for guided tours and their steps. Tours can be listed by page, user or
 * wizard. They are linked to wizards through wizard and tour id pairs. Steps are listed by page,
 * user or tour and are ordered individually.
 */
using Renlaza.ASMS.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    public interface ITours
    {
        List<TourInfo> List();
        void Update(TourInfo item);
        void Add(TourInfo item);
        void Delete(int tourId);

        TourInfo GetObject(int id);
        List<TourInfo> ListSearch(string filter);
        List<TourInfo> Search(string filter);
        /// <summary>
        /// Takes a wizardId with the filter, like the other members linking tours to wizards.
        /// </summary>
        List<TourInfo> SearchnoWizard(string filter, int wizardId);

        List<TourInfo> ListbyPage(string page);

        List<TourInfo> ListbyUser(int userId);

        List<TourInfo> ListbyWizard(int wizardId);
        void AddWizard(int wizardId, int tourId);
        void DeleteWizard(int wizardId, int tourId);

        List<TourStepInfo> ListStepByPage(string page);
        List<TourStepInfo> ListStepByUser(int userId);
        List<TourStepInfo> ListStepByTour(int tourId);


        void AddStep(TourStepInfo item);
        void UpdateStep(TourStepInfo item);
        /// <summary>
        /// Steps are addressed by an int parameter named identity.
        /// </summary>
        void DeleteStep(int identity);
        TourStepInfo GetStep(int identity);

        /// <summary>
        /// UpdateStepOrder sets one step's order; UpdateOrder sets order for a tour within a given
        /// wizard, keyed by both ids.
        /// </summary>
        void UpdateStepOrder(int stepId, int order);
        void UpdateOrder(int wizardId, int tourId, int order);
    }
}
