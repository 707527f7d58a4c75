/*
 * Maps CIDWLastInfo onto the CMDB_CI_DW_LAST table, in the schema passed to the constructor, for
 * Entity Framework. The constructor maps three groups in turn: the Id key, the data columns, and a
 * run of name columns. It then excludes every property that has no column, so the model lines up
 * with the table.
 */
using Renlaza.ASMS.Entities;
using Renlaza.CMDB.Entities;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.CMDB.Data.Mapper
{
	internal class CIDWLastMapper : EntityTypeConfiguration<CIDWLastInfo>
	{
		public CIDWLastMapper(string schema)
		{
			ToTable("CMDB_CI_DW_LAST", schema);
			HasKey(x => x.Id);
			// With DatabaseGeneratedOption.None, EF does not expect the database to produce ID.
			// The caller must set Id before an insert, and two new entities with the same Id
			// collide in the context.
			Property(x => x.Id).HasColumnName("ID").HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
			Property(x => x.BarCode).HasColumnName("BARCODE");
			Property(x => x.RFID).HasColumnName("RFID");
			Property(x => x.Name).HasColumnName("NAME");
			Property(x => x.StateId).HasColumnName("STATE_ID");
			Property(x => x.ModelId).HasColumnName("MODEL_ID");
			Property(x => x.Serial).HasColumnName("SERIAL");
			Property(x => x.AssetTag).HasColumnName("ASSET_TAG");
            Property(x => x.Price).HasColumnName("PRICE");
			Property(x => x.ImpactId).HasColumnName("IMPACT_ID");
            Property(x => x.Description).HasColumnName("DESCRIPTION");
			Property(x => x.CategoryId).HasColumnName("CATEGORY_ID");
			Property(x => x.BrandId).HasColumnName("BRAND_ID");
			Property(x => x.ManufacturerId).HasColumnName("MANUFACTURER_ID");
			Property(x => x.ProviderId).HasColumnName("PROVIDER_ID");
			Property(x => x.UnitId).HasColumnName("UNIT_ID");
			Property(x => x.UnitSize).HasColumnName("UNIT_SIZE");
			Property(x => x.InstallationDate).HasColumnName("INSTALLATION_DATE");
			Property(x => x.ResponsibleId).HasColumnName("RESPONSIBLE_ID");
			Property(x => x.ReponsibleDate).HasColumnName("REPONSIBLE_DATE");
			Property(x => x.CheckinDate).HasColumnName("CHECKIN_DATE");
			Property(x => x.AcceptDate).HasColumnName("ACCEPT_DATE");
			Property(x => x.LicenseNumber).HasColumnName("LICENSE_NUMBER");
			Property(x => x.UsefulLife).HasColumnName("USEFUL_LIFE");
			Property(x => x.DepreciationMethod).HasColumnName("DEPRECIATION_METHOD");
			Property(x => x.ResidualValue).HasColumnName("RESIDUAL_VALUE");
			Property(x => x.CheckOutDate).HasColumnName("CHECKOUT_DATE");
			Property(x => x.ImageFileName).HasColumnName("IMAGE_FILE_NAME");
			Property(x => x.CostCenterId).HasColumnName("COSTCENTER_ID");
			// HasPrecision(6) keeps six fractional-second digits for these dates. CLOSED_DATE
			// below uses the same setting, and the other date columns keep the provider's default.
			Property(x => x.CreatedDate).HasColumnName("CREATED_DATE").HasPrecision(6);
			Property(x => x.ModifiedDate).HasColumnName("MODIFIED_DATE").HasPrecision(6);
			Property(x => x.ModifierId).HasColumnName("MODIFIER_ID");
			Property(x => x.AuthorId).HasColumnName("AUTHOR_ID");
			Property(x => x.Version).HasColumnName("VERSION");
			Property(x => x.InterfaceId).HasColumnName("INTERFACE_ID");
			// Some properties are named unlike their column, such as Type for TYPE_ID here and
			// PreviousStateId for PREVIOUS_STATUS_ID below. A search by column name must follow
			// these pairs.
			Property(x => x.Type).HasColumnName("TYPE_ID");
			Property(x => x.ReasonId).HasColumnName("REASON_ID");
			Property(x => x.ClosedDate).HasColumnName("CLOSED_DATE").HasPrecision(6);
			Property(x => x.PreviousStateId).HasColumnName("PREVIOUS_STATUS_ID");
			Property(x => x.IntegrationId).HasColumnName("INTEGRATION_ID");
			Property(x => x.RiskLevel).HasColumnName("RISK_LEVEL");

			// The table also stores display names beside the ids above, so one query of this
			// entity returns both. This mapping reads the names as stored and does nothing to keep
			// them in step with the rows they name.
			Property(x => x.StateName).HasColumnName("STATE_NAME");
			Property(x => x.ResponsibleName).HasColumnName("RESPONSIBLE_NAME");
			Property(x => x.ReasonName).HasColumnName("REASON_NAME");
			Property(x => x.ProviderName).HasColumnName("PROVIDER_NAME");
			Property(x => x.ManufacturerName).HasColumnName("MANUFACTURER_NAME");
			// The state colour is read as a string into StringStatusColor, and FinalStatus below
			// comes from STATE_FINAL.
			Property(x => x.StringStatusColor).HasColumnName("STATE_COLOR");
			Property(x => x.ModelName).HasColumnName("MODEL_NAME");
			Property(x => x.ImpactName).HasColumnName("IMPACT_NAME");
			Property(x => x.CategoryName).HasColumnName("CATEGORY_NAME");
			Property(x => x.CategoryImage).HasColumnName("CATEGORY_IMAGE");
			Property(x => x.BrandName).HasColumnName("BRAND_NAME");
			Property(x => x.CostCenterName).HasColumnName("COSTCENTER_NAME");
			Property(x => x.AuthorName).HasColumnName("AUTHOR_NAME");
			Property(x => x.ModifierName).HasColumnName("MODIFIER_NAME");
			Property(x => x.TypeName).HasColumnName("TYPE_NAME");
			Property(x => x.FinalStatus).HasColumnName("STATE_FINAL");
			Property(x => x.UnitName).HasColumnName("UNIT_NAME");
            Property(x => x.Note).HasColumnName("NOTE");

			// Ignored members are left out of the model, so EF neither reads nor writes them.
			// After a query they hold only what the entity's own code gives them. Removing one of
			// these lines makes EF expect a matching column.
			Ignore(x => x.ColorToHex);
			Ignore(x => x.Fields);
			Ignore(x => x.Additionals);
			Ignore(x => x.isClosed);
			Ignore(x => x.isImported);
			Ignore(x => x.QRCode);
			Ignore(x => x.HasNewNote);
			Ignore(x => x.NoteAuthor);
			Ignore(x => x.NoteText);
			Ignore(x => x.Changes);
			Ignore(x => x.LastPosition);
			Ignore(x => x.GeoFences);
		}
	}
}
