using System;

namespace Renlaza.ASMS.Entities
{
    public class LicenseDescription
    {
        public LicenseDescription()
        {
        }
        /// <summary>
        /// Producto
        /// </summary>

        public string Product { get; set; }
        /// <summary>
        /// tipo de licencia
        /// </summary>
        public string LicenseType { get; set; }
        /// <summary>
        /// fecha de expiracion
        /// </summary>
        public DateTime ExpiryDate { get; set; }
        /// <summary>
        /// numero de usuarios concuerrentes
        /// </summary>
        public int ConcurrentUsersNumber { get; set; }
        /// <summary>
        /// numero de usuarios nombrados
        /// </summary>
        public int NamedUsers { get; set; }
        /// <summary>
        /// nuero mesas de ayuda
        /// </summary>
        public int DeviceNumber { get; set; }
        /// <summary>
        /// nombre de la compañia
        /// </summary>
        public string CompanyName { get; set; }
        /// <summary>
        /// Each Has* flag is an independent bool that defaults to false. A new instance enables no
        /// module until the flag is set, and its ExpiryDate is DateTime.MinValue until assigned.
        /// </summary>
        public int Id { get; set; }
        public bool IsActive { get; set; }
        public bool HasIncidents { get; set; }
        public bool HasProblems { get; set; }
        public bool HasChanges { get; set; }
        public bool HasServiceCalls { get; set; }
        public bool HasKnowledge { get; set; }
        public bool HasAssets { get; set; }
        public bool HasServiceLevel { get; set; }
        public bool HasServiceCatalog { get; set; }
        public bool HasServicePortfolio { get; set; }
        public bool HasFinancial { get; set; }
        public bool HasRelease { get; set; }
        public bool HasEvent { get; set; }
    }
}
