/*
 * Serializable data holder for a case template, with no behaviour beyond its properties. Every
 * property is nullable, so a value the template leaves unset stays null instead of taking a
 * default such as zero. Most IDs are paired with a name string that is stored alongside the ID
 * rather than looked up from it.
 */
using System;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;

namespace Renlaza.QUAMELIO.Entities
{
    [Serializable]
    public class ItemTemplateInfo
    {
        public ItemTemplateInfo() { }

        public int? Id { get; set; }
        public string Name { get; set; }
        public int? UserId { get; set; }
        public string UserName { get; set; }
        public RenlazaType? CaseType { get; set; }
        public int? ProjectId { get; set; }
        public int? CategoryId { get; set; }
        public string CategoryName { get; set; }
        public int? ResponsibleId { get; set; }
        public string ResponsibleName { get; set; }
        public int? GroupId { get; set; }
        public string GroupName { get; set; }
        public int? ServiceId { get; set; }
        public string ServiceName { get; set; }
        /// <summary>
        /// Impact, urgency and priority have IDs only, with no paired name property.
        /// </summary>
        public int? ImpactId { get; set; }
        public int? UrgencyId { get; set; }
        public int? PriorityId { get; set; }
        public int? CustomerId { get; set; }
        public string CustomerName { get; set; }
        public int? CompanyId { get; set; }
        public string CompanyName { get; set; }
        public int? CiId { get; set; }
        public string CiName { get; set; }
    }
}
