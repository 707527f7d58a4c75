using System.Data.Entity.ModelConfiguration;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad <see cref="LdapConfigurationInfo"/>: las opciones en columnas, la asignacion de campos en JSON
    /// </summary>
    public class LdapConfigurationMapper : EntityTypeConfiguration<LdapConfigurationInfo>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="LdapConfigurationMapper"/>.
        /// </summary>
        /// <param name="schema">Esquema</param>
        public LdapConfigurationMapper(string schema)
        {
            ToTable("AFW_LDAP_CONFIGURATIONS", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("LDCO_ID");
            Property(x => x.LdapId).HasColumnName("LDCO_LDAP_ID");
            Property(x => x.IsActive).HasColumnName("LDCO_IS_ACTIVE");
            Property(x => x.FieldsData).HasColumnName("LDCO_FIELDS");
            Property(x => x.Options.LdapUser).HasColumnName("LDCO_USER");
            Property(x => x.Options.LdapPassword).HasColumnName("LDCO_PASSWORD");
            Property(x => x.Options.LdapFilterUser).HasColumnName("LDCO_FILTER_USER");
            Property(x => x.Options.LdapFilterGroup).HasColumnName("LDCO_FILTER_GROUP");
            Property(x => x.Options.PageSize).HasColumnName("LDCO_PAGE_SIZE");
            Property(x => x.Options.AddGroupHierarchy).HasColumnName("LDCO_GROUP_HIERARCHY");
            Property(x => x.ScheduleId).HasColumnName("LDCO_SCHEDULE_ID");
            Ignore(x => x.FieldsList);
            Ignore(x => x.NodeList);
            Ignore(x => x.Schedule);
        }
    }
}
