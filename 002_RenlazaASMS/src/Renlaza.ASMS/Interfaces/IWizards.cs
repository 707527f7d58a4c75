/*
 * Declares the contract for wizards: list, search, lookup by id or user, and add, update and
 * delete. Tours are attached to wizards through ITours, which pairs a wizardId with each tourId.
 */
using Renlaza.ASMS.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    public interface IWizards
    {
        List<WizardInfo> List();
        void Update(WizardInfo item);
        void Add(WizardInfo item);
        void Delete(int tourId);

        WizardInfo GetObject(int id);

        /// <summary>
        /// ListSearch and Search both take a filter string and are separate members.
        /// </summary>
        List<WizardInfo> ListSearch(string filter);
        List<WizardInfo> Search(string filter);

        List<WizardInfo> ListbyUser(int userId);
    }
}
