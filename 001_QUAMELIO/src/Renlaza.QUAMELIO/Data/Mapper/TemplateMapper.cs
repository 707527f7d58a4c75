/*
 * Maps the item template entity onto QUAMELIO_TEMPLATES in the caller's schema. A template row
 * stores its owner, its case type and ids for category, service, impact, urgency, priority, group,
 * responsible, customer, company, CI and project, while the matching display names stay outside
 * the table.
 */
using Renlaza.QUAMELIO.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    internal class ItemTemplateMapper : EntityTypeConfiguration<ItemTemplateInfo>
    {
        public ItemTemplateMapper(string schema)
        {
            ToTable("QUAMELIO_TEMPLATES", schema);
            HasKey(x => x.Id);

            Property(x => x.Id).HasColumnName("FL_INT_ID");
            Property(x => x.Name).HasColumnName("FL_STR_NAME");
            Property(x => x.UserId).HasColumnName("FL_INT_USER_ID");
            Property(x => x.CaseType).HasColumnName("FL_INT_TYPE_CASE_ID");
            Property(x => x.CategoryId).HasColumnName("CATEGORY_ID");
            Property(x => x.ServiceId).HasColumnName("SERVICE_ID");
            Property(x => x.ImpactId).HasColumnName("IMPACT_ID");
            Property(x => x.UrgencyId).HasColumnName("URGENCY_ID");
            Property(x => x.PriorityId).HasColumnName("PRIORITY_ID");
            Property(x => x.GroupId).HasColumnName("GROUP_ID");
            Property(x => x.ResponsibleId).HasColumnName("RESPONSIBLE_ID");
            Property(x => x.CustomerId).HasColumnName("CUSTOMER_ID");
            Property(x => x.CompanyId).HasColumnName("COMPANY_ID");
            Property(x => x.CiId).HasColumnName("CI_ID");
            Property(x => x.ProjectId).HasColumnName("PROJECT_ID");

            // Each ignored name pairs with a mapped id above; EF neither loads nor saves them, and
            // removing an Ignore would make EF expect a column for that property.
            Ignore(x => x.UserName);
            Ignore(x => x.CategoryName);
            Ignore(x => x.ResponsibleName);
            Ignore(x => x.GroupName);
            Ignore(x => x.ServiceName);
            Ignore(x => x.CustomerName);
            Ignore(x => x.CompanyName);
            Ignore(x => x.CiName);
        }
    }
}
