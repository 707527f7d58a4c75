/*
 * Maps the integration entity to the ASMS_INTEGRATIONS table in the given schema, with a single ID
 * key and one column for each property except two ignored names.
 */
#region

using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

#endregion

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Clase encargada de mapear Integration.
    /// </summary>
    internal class IntegrationMapper: EntityTypeConfiguration<IntegrationInfo>
    {
        #region Constructores

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        /// <param name="schema">Esquema de base de datos</param>
        public IntegrationMapper(string schema)
        {
            ToTable("ASMS_INTEGRATIONS", schema);

            HasKey(x => x.Id);

            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.Name).HasColumnName("NAME");
            Property(x => x.Description).HasColumnName("DESCRIPTION");
            // The item type is stored in ITEM_TYPE_ID, the same column name the field history and
            // survey data tables use.
            Property(x => x.Type).HasColumnName("ITEM_TYPE_ID");
            Property(x => x.IsActive).HasColumnName("ACTIVE");
            Property(x => x.UserId).HasColumnName("USER_ID");
            // The interface and web service URLs, users and passwords are mapped as ordinary
            // string columns, with no conversion in the mapping.
            Property(x => x.UIUrl).HasColumnName("GUI_URL");
            Property(x => x.UIUser).HasColumnName("GUI_USER");
            Property(x => x.UIPassword).HasColumnName("GUI_PASSWORD");
            Property(x => x.WebServiceUrl).HasColumnName("WEBSERVICE_URL");
            Property(x => x.WebServiceUser).HasColumnName("WEBSERVICE_USER");
            Property(x => x.WebServicePassword).HasColumnName("WEBSERVICE_PASSWORD");
            Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
            Property(x => x.ResponsibleId).HasColumnName("RESPONSIBLE_ID");

            // UserName and ResponsibleName have no columns, so loading an integration leaves them
            // unset; UserId and ResponsibleId are the stored values.
            Ignore(x => x.UserName);
            Ignore(x => x.ResponsibleName);
        }

        #endregion
    }
}
