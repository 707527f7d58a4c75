/*
 * Tells Entity Framework how to read and write CIDWInfo rows in the CMDB_CI_DW table of the schema
 * passed in, pairing each property with a column name. The key is the item id plus its modified
 * date, so the table can hold several rows per item. Descriptive values such as state, model or
 * brand names are mapped as columns of this table, and properties with no column are left out of
 * the model.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;
using Renlaza.CMDB.Entities;

namespace Renlaza.CMDB.Data.Mapper
{
    /// <summary>
    /// Representa el mapeo de una table de CMDB_CI_DW hacia el repositorio.
    /// </summary>
    class CIDWMapper : EntityTypeConfiguration<CIDWInfo>
    {
        /// <summary>
        /// Crea una mapeo de una tabla en la base de datos de CIDW
        /// </summary>
        /// <param name="schema">valores del esquema de la base de datos</param>
        public CIDWMapper(string schema)
        {
            // The schema comes from the caller, so the same mapping serves whatever database
            // schema the context is built with.
            this.ToTable("CMDB_CI_DW", schema);
            // With this composite key an Id alone does not identify a row; each stored
            // modification date gives a separate entity, so finds and updates must supply both
            // values, for example Id 42 with two different MODIFIED_DATE values yields two
            // distinct entities.
            this.HasKey(x => new { x.Id, x.ModifiedDate });

            this.Property(x => x.Id)
                .HasColumnName("ID");
            this.Property(x => x.BarCode)
                .HasColumnName("BARCODE");
            this.Property(x => x.RFID)
                .HasColumnName("RFID");
            this.Property(x => x.Name)
                .HasColumnName("NAME");
            this.Property(x => x.StateId)
                .HasColumnName("STATE_ID");
            this.Property(x => x.ModelId)
                .HasColumnName("MODEL_ID");
            this.Property(x => x.Serial)
                .HasColumnName("SERIAL");
            this.Property(x => x.AssetTag)
                .HasColumnName("ASSET_TAG");
            this.Property(x => x.Price)
                .HasColumnName("PRICE");
            this.Property(x => x.ImpactId)
                .HasColumnName("IMPACT_ID");
            this.Property(x => x.Description)
                .HasColumnName("DESCRIPTION");
            this.Property(x => x.CategoryId)
                .HasColumnName("CATEGORY_ID");
            this.Property(x => x.BrandId)
                .HasColumnName("BRAND_ID");
            this.Property(x => x.ManufacturerId)
                .HasColumnName("MANUFACTURER_ID");
            this.Property(x => x.ProviderId)
                .HasColumnName("PROVIDER_ID");
            this.Property(x => x.UnitId)
                .HasColumnName("UNIT_ID");
            this.Property(x => x.UnitSize)
                .HasColumnName("UNIT_SIZE");
            this.Property(x => x.InstallationDate)
                .HasColumnName("INSTALLATION_DATE");
            this.Property(x => x.ResponsibleId)
                .HasColumnName("RESPONSIBLE_ID");
            this.Property(x => x.ReponsibleDate)
                .HasColumnName("REPONSIBLE_DATE");
            this.Property(x => x.CheckinDate)
                .HasColumnName("CHECKIN_DATE");
            this.Property(x => x.AcceptDate)
                .HasColumnName("ACCEPT_DATE");
            this.Property(x => x.LicenseNumber)
                .HasColumnName("LICENSE_NUMBER");
            this.Property(x => x.UsefulLife)
                .HasColumnName("USEFUL_LIFE");
            this.Property(x => x.DepreciationMethod)
                .HasColumnName("DEPRECIATION_METHOD");
            this.Property(x => x.ResidualValue)
                .HasColumnName("RESIDUAL_VALUE");
            this.Property(x => x.CheckOutDate)
                .HasColumnName("CHECKOUT_DATE");
            this.Property(x => x.ImageFileName)
                .HasColumnName("IMAGE_FILE_NAME");
            this.Property(x => x.CostCenterId)
                .HasColumnName("COSTCENTER_ID");
            // Precision 6 keeps fractional seconds down to the microsecond when Entity Framework
            // sends or compares this date.
            this.Property(x => x.CreatedDate)
                .HasColumnName("CREATED_DATE")
                .HasPrecision(6);
            // Because ModifiedDate is part of the key, its precision matters most here: two
            // changes to the same Id a few milliseconds apart keep different key values instead of
            // being rounded to the same one, and a key read back matches the stored value when
            // used in a WHERE clause.
            this.Property(x => x.ModifiedDate)
                .HasColumnName("MODIFIED_DATE")
                .HasPrecision(6);
            this.Property(x => x.ModifierId)
                .HasColumnName("MODIFIER_ID");
            this.Property(x => x.AuthorId)
                .HasColumnName("AUTHOR_ID");
            this.Property(x => x.Version)
                .HasColumnName("VERSION");
            this.Property(x => x.InterfaceId)
                .HasColumnName("INTERFACE_ID");
            // The Type property holds the type identifier stored in TYPE_ID, while its readable
            // label comes from TYPE_NAME further down.
            this.Property(x => x.Type)
                .HasColumnName("TYPE_ID");
            this.Property(x => x.ReasonId)
                .HasColumnName("REASON_ID");
            this.Property(x => x.ClosedDate)
                .HasColumnName("CLOSED_DATE")
                .HasPrecision(6);
            // The property and column differ in wording here (state versus status), so search for
            // this column by the name given, not by the property name.
            this.Property(x => x.PreviousStateId)
                .HasColumnName("PREVIOUS_STATUS_ID");
            this.Property(x => x.IntegrationId)
                .HasColumnName("INTEGRATION_ID");
            this.Property(x => x.RiskLevel)
                .HasColumnName("RISK_LEVEL");
            // From here the name, color and image columns are read straight from this table, so
            // these values arrive with the entity without querying the related tables.
            this.Property(x => x.StateName)
                .HasColumnName("STATE_NAME");
            this.Property(x => x.ResponsibleName)
                .HasColumnName("RESPONSIBLE_NAME");
            this.Property(x => x.ReasonName)
                .HasColumnName("REASON_NAME");
            this.Property(x => x.ProviderName)
                .HasColumnName("PROVIDER_NAME");
            this.Property(x => x.ManufacturerName)
                .HasColumnName("MANUFACTURER_NAME");
            // The color is kept as the stored string in STATE_COLOR; ColorToHex, ignored below,
            // has no column of its own.
            this.Property(x => x.StringStatusColor)
                .HasColumnName("STATE_COLOR");
            this.Property(x => x.ModelName)
                .HasColumnName("MODEL_NAME");
            this.Property(x => x.ImpactName)
                .HasColumnName("IMPACT_NAME");
            this.Property(x => x.CategoryName)
                .HasColumnName("CATEGORY_NAME");
            this.Property(x => x.CategoryImage)
                .HasColumnName("CATEGORY_IMAGE");
            this.Property(x => x.BrandName)
                .HasColumnName("BRAND_NAME");
            this.Property(x => x.CostCenterName)
                .HasColumnName("COSTCENTER_NAME");
            this.Property(x => x.AuthorName)
                .HasColumnName("AUTHOR_NAME");
            this.Property(x => x.ModifierName)
                .HasColumnName("MODIFIER_NAME");
            this.Property(x => x.TypeName)
                .HasColumnName("TYPE_NAME");
            this.Property(x => x.FinalStatus)
                .HasColumnName("STATE_FINAL");
            this.Property(x => x.UnitName)
                .HasColumnName("UNIT_NAME");
            this.Property(x => x.Note)
                .HasColumnName("NOTE");

            //Ignorar todos los atributos que trae por default de ci
            this.Ignore(x => x.ColorToHex);
            // Each property ignored from here on is left out of the model, so Entity Framework
            // neither expects a column for it nor fills it when loading; a new scalar property on
            // CIDWInfo needs either a mapping above or an Ignore here, otherwise by convention
            // Entity Framework tries to map it to a column named after it.
            this.Ignore(x => x.Fields);
            this.Ignore(x => x.Additionals);
            this.Ignore(x => x.isClosed);
            this.Ignore(x => x.isImported);
            this.Ignore(x => x.QRCode);
            this.Ignore(x => x.HasNewNote);
            this.Ignore(x => x.NoteAuthor);
            this.Ignore(x => x.NoteText);
            this.Ignore(x => x.Changes);
            this.Ignore(x => x.LastPosition);
            this.Ignore(x => x.GeoFences);
        }
    }
}
