using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Integration class
    /// </summary>
    public class IntegrationInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="IntegrationInfo"/> class.
        /// </summary>
        public IntegrationInfo()
        {
        }

        /// <summary>
        /// the Id
        /// </summary>
        public int? Id { get; set; }

        /// <summary>
        /// the description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// the name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// the type
        /// </summary>
        public RenlazaType Type { get; set; }

        /// <summary>
        /// the is active
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// the user Id
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// the user name
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// the UI URL
        /// </summary>
        public string UIUrl { get; set; }

        /// <summary>
        /// the UI user
        /// </summary>
        public string UIUser { get; set; }

        /// <summary>
        /// the UI password
        /// </summary>
        public string UIPassword { get; set; }

        /// <summary>
        /// the web service URL
        /// </summary>
        public string WebServiceUrl { get; set; }

        /// <summary>
        /// the web service user
        /// </summary>
        public string WebServiceUser { get; set; }

        /// <summary>
        /// the webservice password
        /// </summary>
        public string WebServicePassword { get; set; }

        /// <summary>
        /// the project Id
        /// </summary>
        public int? ProjectId { get; set; }

        /// <summary>
        /// the Responsible Id
        /// </summary>
        public int? ResponsibleId { get; set; }

        /// <summary>
        /// the Responsible Name
        /// </summary>
        public string ResponsibleName { get; set; }
    }
}
