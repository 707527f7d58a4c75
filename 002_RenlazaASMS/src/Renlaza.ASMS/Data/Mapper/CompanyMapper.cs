/*
 * Maps CompanyInfo objects onto the ASMS_COMPANY table for Entity Framework. The constructor names
 * the table within the schema it is given, sets Id as the key, binds each stored property to its
 * column and drops the rest from the model.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;
using Renlaza.Common;

namespace Renlaza.ASMS.Data.Mapper
{
    using System.Data.Entity.Core.Mapping;

    /// <summary>
    /// Clase que nos permite mapear los clases entidad de CompanyInfo con la base de datos 
    /// </summary>
    internal class CompanyMapper : EntityTypeConfiguration<CompanyInfo>
    {
        /// <summary>
        /// Constructor por defecto del mapper de Company para mapear con la tabla
        /// Fecha Creación: 24/08/2010
        /// </summary>
        /// <param name="schema">Esquema en el que se ejecuta</param>
        public CompanyMapper(string schema)
        {
            // The schema comes from the caller rather than being fixed here, so the same mapping
            // can target the table in whichever schema it is built with.
            this.ToTable("ASMS_COMPANY", schema);
            this.HasKey(x => x.Id);
            this.Property(x => x.Id).HasColumnName("ID");
            this.Property(x => x.Name).HasColumnName("NAME");
            this.Property(x => x.Contact).HasColumnName("CONTACT");
            // Property and column names often differ, as with StatusId here. A misspelt column
            // string only fails once a query runs against the table.
            this.Property(x => x.StatusId).HasColumnName("VENDOR_STATUS");
            this.Property(x => x.Address1).HasColumnName("ADDRESS1");
            this.Property(x => x.Address2).HasColumnName("ADDRESS2");
            this.Property(x => x.Address3).HasColumnName("ADDRESS3");
            this.Property(x => x.Phone1).HasColumnName("PHONE1");
            this.Property(x => x.Phone2).HasColumnName("PHONE2");
            this.Property(x => x.Phone3).HasColumnName("PHONE3");
            this.Property(x => x.Ext).HasColumnName("EXT");
            this.Property(x => x.FaxNumber).HasColumnName("FAX");
            this.Property(x => x.Mobil).HasColumnName("MOBIL");
            this.Property(x => x.Description).HasColumnName("DESCRIPTION");
            this.Property(x => x.Email).HasColumnName("EMAIL");
            this.Property(x => x.WebSiteURL).HasColumnName("WEBSITE");
            this.Property(x => x.Nit).HasColumnName("NIT");
            this.Property(x => x.CountryId).HasColumnName("COUNTRYID");
            this.Property(x => x.CityId).HasColumnName("CITYID");
            this.Property(x => x.Location).HasColumnName("LOCATION");
            this.Property(x => x.OpenedDate).HasColumnName("CREATIONDATE");
            this.Property(x => x.ModifiedDate).HasColumnName("MODIFICATIONDATE");
            this.Property(x => x.AuthorId).HasColumnName("CREATEDBY");
            this.Property(x => x.ModifierId).HasColumnName("MODIFIEDBY");
            // Ignored properties are neither read from nor written to the table. Without these
            // calls, Entity Framework's conventions would look for columns of the same names, and
            // a load does not fill values such as CityName.
            this.Ignore(x => x.isActive);
            this.Ignore(x => x.CityName);
            this.Ignore(x => x.CountryName);
            this.Ignore(x => x.AuthorName);
            this.Ignore(x => x.ModifierName);

            // Fields and Additionals stay outside the model too, so their contents are not saved
            // with a company.
            this.Ignore(x => x.Fields);
            this.Ignore(x => x.Additionals);
        }
    }
}
