/*
 * Maps WebServiceInfo to the ASMS_WEBSERVICES table in a schema chosen by the caller, with Id as
 * the key.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class WebServiceMapper : EntityTypeConfiguration<WebServiceInfo>
    {

        public WebServiceMapper(string schema)
        {

            #region Parameters properties

            this.ToTable("ASMS_WEBSERVICES", schema);

            this.HasKey((x) => x.Id);

            // The key column uses the prefix WEBL_, while every other column here starts with
            // WEB_.
            this.Property((x) => x.Id).HasColumnName("WEBL_ID");
            this.Property((x) => x.Url).HasColumnName("WEB_URL");
            // The Type property is stored in the WEB_METHOD column.
            this.Property((x) => x.Type).HasColumnName("WEB_METHOD");
            this.Property((x) => x.ItemId).HasColumnName("WEB_ITEM");
            this.Property((x) => x.Value).HasColumnName("WEB_VALUE");
            this.Property((x) => x.UserName).HasColumnName("WEB_USER");
            this.Property((x) => x.Paswword).HasColumnName("WEB_PASSWORD");

            #endregion
        }
    }
}
