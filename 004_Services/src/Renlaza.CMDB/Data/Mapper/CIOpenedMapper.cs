/*
 * Configures how CIOpenedInfo is stored, using the Entity Framework 6 fluent API. The constructor
 * binds the entity to the CMDB_CI table in the caller's schema and sets its key. It then maps each
 * persisted property to an explicitly named column and excludes the rest from the model. All the
 * work happens in the constructor, so the mapping is fixed once an instance is built.
 */
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.CMDB.Data.Mapper
{
	using Entities;

	#region Using

	#endregion
	/// <summary>
	/// Properties of CIOpenedInfo that are neither mapped nor ignored here still fall under Entity
	/// Framework's default naming conventions.
	/// </summary>
	internal class CIOpenedMapper : EntityTypeConfiguration<CIOpenedInfo>
	{
		/// <summary>
		/// Constructor 
		/// </summary>
		/// <param name="schema">Esquema de BD</param>
		public CIOpenedMapper(string schema)
		{
			// The schema comes from the caller, so the same mapping can target CMDB_CI in
			// different database schemas.
			ToTable("CMDB_CI", schema);

			// Id alone is the key, so two instances with the same Id are treated as the same row
			// by the context.
			HasKey(x => x.Id);

			Property(x => x.Id).HasColumnName("ID");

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

			// The property and its column are both spelled REPONSIBLE; renaming only one side
			// breaks the match.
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

			// HasPrecision(6) gives these timestamps and CLOSED_DATE six fractional-second digits;
			// the other date columns keep the provider default.
			Property(x => x.CreatedDate).HasColumnName("CREATED_DATE").HasPrecision(6);
			Property(x => x.ModifiedDate).HasColumnName("MODIFIED_DATE").HasPrecision(6);

			Property(x => x.ModifierId).HasColumnName("MODIFIER_ID");

			Property(x => x.AuthorId).HasColumnName("AUTHOR_ID");

			Property(x => x.Version).HasColumnName("VERSION");

			Property(x => x.InterfaceId).HasColumnName("INTERFACE_ID");

			// Here the column names do not follow the property names: Type maps to TYPE_ID and
			// PreviousStateId to PREVIOUS_STATUS_ID.
			Property(x => x.Type).HasColumnName("TYPE_ID");

			Property(x => x.ReasonId).HasColumnName("REASON_ID");

			Property(x => x.ClosedDate).HasColumnName("CLOSED_DATE").HasPrecision(6);

			Property(x => x.PreviousStateId).HasColumnName("PREVIOUS_STATUS_ID");

			Property(x => x.IntegrationId).HasColumnName("INTEGRATION_ID");

			Property(x => x.RiskLevel).HasColumnName("RISK_LEVEL");

			// Ignored properties are left out of the model. They are never selected from or saved
			// to CMDB_CI, so a query does not fill them.
			Ignore(x => x.StateName);
			Ignore(x => x.ResponsibleName);
			Ignore(x => x.ReasonName);
			Ignore(x => x.ProviderName);

			Ignore(x => x.ManufacturerName);
			Ignore(x => x.StringStatusColor);

			Ignore(x => x.ModelName);
			Ignore(x => x.ImpactName);
			Ignore(x => x.CategoryName);
			Ignore(x => x.CategoryImage);
			Ignore(x => x.BrandName);
			Ignore(x => x.CostCenterName);
			Ignore(x => x.AuthorName);
			Ignore(x => x.ModifierName);
			Ignore(x => x.TypeName);

			Ignore(x => x.FinalStatus);

			Ignore(x => x.UnitName);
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
