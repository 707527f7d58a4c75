using Renlaza.ASMS.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Contract for registering this machine's license and for linking users and sessions to
    /// licenses. Both stream arguments belong to the caller: Register reads the license from its
    /// stream and reports the result as a bool, while GetMachineKey writes the key into the given
    /// output instead of returning it. ListInfo is filtered by application code, and ListSessions
    /// and the user methods work per license identifier.
    /// </summary>
    public interface ILicenses
    {
        /// <summary>
        /// Method for register machine
        /// </summary>
        bool Register(System.IO.Stream license);

        /// <summary>
        /// Method to get machine key
        /// </summary>
        void GetMachineKey(System.IO.Stream output);

        /// <summary>
        /// Method to get Info about licenses
        /// </summary>
        List<LicenseDescription> ListInfo(Common.Entities.ApplicationCode applicationId);

        /// <summary>
        /// Method to get Info an specific license for edition
        /// </summary>
        /// <param name="Id">License identifier.</param>
        LicenseDescription GetInfo(int Id);

        /// <summary>
        /// Method to list sessions specific by a specific license
        /// </summary>
        /// <param name="licenseId">License identifier.</param>
        List<Common.Entities.SessionLicenseInfo> ListSessions(int licenseId);
        
        /// <summary>
        /// Method to delete session by an User 
        /// </summary>
        /// <param name="userId">User id</param>
        void DeleteSession(int userId);

        /// <summary>
        /// Method that add a user to a license.
        /// </summary>
        /// <param name="licenseId">Systemline license identifier.</param>
        /// <param name="userId">User identifier.</param>
        void AddUser(int licenseId, int userId);

        /// <summary>
        /// Method that delete a user to a license.
        /// </summary>
        /// <param name="licenseId">Systemline license identifier.</param>
        /// <param name="userId">User identifier.</param>
        void DeleteUser(int licenseId, int userId);        

        /// <summary>
        /// Method that list the specialist (users - agents) along with information license, if the transaction accept nulls (0) show all being LicenseType in ansi null
        /// </summary>
        /// <param name="licenseId">Systemline license identifier, if it is ansi up 0 only users specialist by this license else all.</param>
        /// <returns>List UserInfo</returns>
        List<UserInfo> ListAllSpecialistbyLicense(int licenseId);

        /// <summary>
        /// Method that searches specialists without the license
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="licenseId">License identifier.</param>
        List<UserInfo> SearchSpecialistnoLicense(string filter, int licenseId);
    }
}
