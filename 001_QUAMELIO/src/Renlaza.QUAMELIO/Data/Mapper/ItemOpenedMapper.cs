/*
 * Tells Entity Framework how to store ItemOpened entities in the QUAMELIO_ITEM table, inside a
 * schema chosen by the caller. The constructor does all of the work. It names the table, makes Id
 * the key, and binds each stored property to a fixed upper-case column. It then removes the other
 * properties from the model so that EF never reads or writes them. A property left off both lists
 * falls back to EF's convention, which expects a column named exactly like the property, so new
 * members of ItemOpened need an entry in one of the two groups.
 */
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
	/// <summary>
	/// A class to create de ItemOpened table.
	/// </summary>
	internal class ItemOpenedMapper : EntityTypeConfiguration<ItemOpened>
	{
		/// <summary>
		/// Creates the mapping for the given schema.
		/// </summary>
		public ItemOpenedMapper(string schema)
		{
			// The schema is not fixed here, so the same mapping can point at different schemas
			// depending on what the caller passes. The table name stays the same.
			this.ToTable("QUAMELIO_ITEM", schema);

			//Keys
			this.HasKey(x => x.Id);

			//Properties
			this.Property(x => x.Id).HasColumnName("ID");
			// Each column name below is set explicitly, so renaming a C# property does not change
			// the database column, while changing a string here does.
			this.Property(x => x.IdbyProject).HasColumnName("ID_BY_PROJECT");
			this.Property(x => x.Rev).HasColumnName("REV");
			this.Property(x => x.Subject).HasColumnName("SUBJECT");
			// The property is named Type, but it is stored in an ID column. The value read and
			// written is whatever TYPE_ID holds, and no type name is loaded with it.
			this.Property(x => x.Type).HasColumnName("TYPE_ID");
			this.Property(x => x.StateId).HasColumnName("STATE_ID");
			this.Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
			this.Property(x => x.ReasonId).HasColumnName("REASON_ID");
			this.Property(x => x.CategoryId).HasColumnName("CATEGORY_ID");
			this.Property(x => x.ServiceId).HasColumnName("SERVICE_ID");
			this.Property(x => x.ImpactId).HasColumnName("IMPACT_ID");
			this.Property(x => x.UrgencyId).HasColumnName("URGENCY_ID");
			this.Property(x => x.PriorityId).HasColumnName("PRIORITY_ID");
			this.Property(x => x.RegistryTypeId).HasColumnName("REGISTRY_TYPE_ID");
			this.Property(x => x.Description).HasColumnName("DESCRIPTION");
            // The plain-text copies of Description, Commentary and Cause have columns of their
            // own. Nothing in this mapping keeps them in step with the HTML versions, so whatever
            // code sets one must also set the other.
            this.Property(x => x.DescriptionNoHtml).HasColumnName("DESCRIPTION_NOHTML");
            this.Property(x => x.GroupId).HasColumnName("GROUP_ID");
			this.Property(x => x.ResponsibleId).HasColumnName("RESPONSIBLE_ID");
			this.Property(x => x.CustomerId).HasColumnName("CUSTOMER_ID");
			this.Property(x => x.AuthorId).HasColumnName("AUTHOR_ID");
			this.Property(x => x.CompanyId).HasColumnName("COMPANY_ID");
			this.Property(x => x.CiId).HasColumnName("CI_ID");
			this.Property(x => x.ModifierId).HasColumnName("MODIFIER_ID");
			this.Property(x => x.ReceptorId).HasColumnName("RECEPTOR_ID");
			// All four timestamps use precision 6, so six fractional-second digits survive a round
			// trip. A value with finer ticks is stored with only six digits, so comparing it to
			// the in-memory original may not match exactly.
			this.Property(x => x.OpenedDate).HasPrecision(6).HasColumnName("OPENED_DATE");
			this.Property(x => x.ClosedDate).HasPrecision(6).HasColumnName("CLOSED_DATE");
			this.Property(x => x.ModifiedDate).HasPrecision(6).HasColumnName("MODIFIED_DATE");
			this.Property(x => x.CreatedDate).HasPrecision(6).HasColumnName("CREATED_DATE");
			// The calendar IDs and the SLA, UC and OLA IDs are separate columns. Each is stored as
			// its own raw ID and is not linked to the others by this mapping.
			this.Property(x => x.CalendarSlaId).HasColumnName("CALENDAR_SLA_ID");
			this.Property(x => x.CalendarUcId).HasColumnName("CALENDAR_UC_ID");
			this.Property(x => x.CalendarOlaId).HasColumnName("CALENDAR_OLA_ID");
			this.Property(x => x.Commentary).HasColumnName("COMMENTARY");
            this.Property(x => x.CommentaryNoHtml).HasColumnName("COMMENTARY_NOHTML");
            this.Property(x => x.Cause).HasColumnName("CAUSE");
            this.Property(x => x.CauseNoHtml).HasColumnName("CAUSE_NOHTML");
            this.Property(x => x.ModelId).HasColumnName("MODEL_ID");
			this.Property(x => x.SlaId).HasColumnName("SLA_ID");
			this.Property(x => x.UcId).HasColumnName("UC_ID");
			this.Property(x => x.OlaId).HasColumnName("OLA_ID");
			this.Property(x => x.ProviderId).HasColumnName("PROVIDER_ID");
			this.Property(x => x.UnitId).HasColumnName("UNIT_ID");
			// The extra numeric slots run from 1 to 10, and each suffix matches its column suffix.
			// For example, AddInt7 is stored in ADD_INT_7. The string, date, float and bool groups
			// follow the same pattern.
			this.Property(x => x.AddInt1).HasColumnName("ADD_INT_1");
			this.Property(x => x.AddInt2).HasColumnName("ADD_INT_2");
			this.Property(x => x.AddInt3).HasColumnName("ADD_INT_3");
			this.Property(x => x.AddInt4).HasColumnName("ADD_INT_4");
			this.Property(x => x.AddInt5).HasColumnName("ADD_INT_5");
			this.Property(x => x.AddInt6).HasColumnName("ADD_INT_6");
			this.Property(x => x.AddInt7).HasColumnName("ADD_INT_7");
			this.Property(x => x.AddInt8).HasColumnName("ADD_INT_8");
			this.Property(x => x.AddInt9).HasColumnName("ADD_INT_9");
			this.Property(x => x.AddInt10).HasColumnName("ADD_INT_10");
			this.Property(x => x.AddStr1).HasColumnName("ADD_STR_1");
			this.Property(x => x.AddStr2).HasColumnName("ADD_STR_2");
			this.Property(x => x.AddStr3).HasColumnName("ADD_STR_3");
			this.Property(x => x.AddStr4).HasColumnName("ADD_STR_4");
			this.Property(x => x.AddStr5).HasColumnName("ADD_STR_5");
			this.Property(x => x.AddStr6).HasColumnName("ADD_STR_6");
			this.Property(x => x.AddStr7).HasColumnName("ADD_STR_7");
			this.Property(x => x.AddStr8).HasColumnName("ADD_STR_8");
			this.Property(x => x.AddStr9).HasColumnName("ADD_STR_9");
			this.Property(x => x.AddStr10).HasColumnName("ADD_STR_10");
			// Unlike the four main timestamps, the extra dates set no precision, so their column
			// precision comes from EF's defaults.
			this.Property(x => x.AddDate1).HasColumnName("ADD_DATE_1");
			this.Property(x => x.AddDate2).HasColumnName("ADD_DATE_2");
			this.Property(x => x.AddDate3).HasColumnName("ADD_DATE_3");
			this.Property(x => x.AddDate4).HasColumnName("ADD_DATE_4");
			this.Property(x => x.AddDate5).HasColumnName("ADD_DATE_5");
			this.Property(x => x.AddDate6).HasColumnName("ADD_DATE_6");
			this.Property(x => x.AddDate7).HasColumnName("ADD_DATE_7");
			this.Property(x => x.AddDate8).HasColumnName("ADD_DATE_8");
			this.Property(x => x.AddDate9).HasColumnName("ADD_DATE_9");
			this.Property(x => x.AddDate10).HasColumnName("ADD_DATE_10");
			this.Property(x => x.AddFloat1).HasColumnName("ADD_FLOAT_1");
			this.Property(x => x.AddFloat2).HasColumnName("ADD_FLOAT_2");
			this.Property(x => x.AddFloat3).HasColumnName("ADD_FLOAT_3");
			this.Property(x => x.AddFloat4).HasColumnName("ADD_FLOAT_4");
			this.Property(x => x.AddFloat5).HasColumnName("ADD_FLOAT_5");
			this.Property(x => x.AddFloat6).HasColumnName("ADD_FLOAT_6");
			this.Property(x => x.AddFloat7).HasColumnName("ADD_FLOAT_7");
			this.Property(x => x.AddFloat8).HasColumnName("ADD_FLOAT_8");
			this.Property(x => x.AddFloat9).HasColumnName("ADD_FLOAT_9");
			this.Property(x => x.AddFloat10).HasColumnName("ADD_FLOAT_10");
			// The bool slots close the extras block, which holds fifty mapped slots in total: ten
			// each of int, string, date, float and bool.
			this.Property(x => x.AddBool1).HasColumnName("ADD_BOOL_1");
			this.Property(x => x.AddBool2).HasColumnName("ADD_BOOL_2");
			this.Property(x => x.AddBool3).HasColumnName("ADD_BOOL_3");
			this.Property(x => x.AddBool4).HasColumnName("ADD_BOOL_4");
			this.Property(x => x.AddBool5).HasColumnName("ADD_BOOL_5");
			this.Property(x => x.AddBool6).HasColumnName("ADD_BOOL_6");
			this.Property(x => x.AddBool7).HasColumnName("ADD_BOOL_7");
			this.Property(x => x.AddBool8).HasColumnName("ADD_BOOL_8");
			this.Property(x => x.AddBool9).HasColumnName("ADD_BOOL_9");
			this.Property(x => x.AddBool10).HasColumnName("ADD_BOOL_10");
            this.Property(x => x.SurveyToken).HasColumnName("SURVEY_TOKEN");
            // The column name does not follow the property name here. PreviousStateId is stored in
            // PREVIOUS_STATUS_ID, so a query written by hand against the table must use that
            // column name.
            this.Property(x => x.PreviousStateId).HasColumnName("PREVIOUS_STATUS_ID");
            this.Property(x => x.Cost).HasColumnName("COST");
            this.Property(x => x.Price).HasColumnName("PRICE");
            this.Property(x => x.Effort).HasColumnName("EFFORT");
            // The cost model and the income and cost centre IDs are mapped as plain values. No
            // relationship is configured, so EF will not load or check the related rows.
            this.Property(x => x.CostModelId).HasColumnName("COST_MODEL_ID");
            this.Property(x => x.IncomeCenterId).HasColumnName("INCOME_CENTER_ID");
            this.Property(x => x.CostCenterId).HasColumnName("COST_CENTER_ID");
            this.Property(x => x.InterfaceId).HasColumnName("INTERFACE_ID");
            this.Property(x => x.IntegrationId).HasColumnName("INTEGRATION_ID");
            // The Available* amounts sit next to Cost, Price and Effort as separate columns. This
            // mapping does not compute either set from the other.
            this.Property(x => x.AvailableCost).HasColumnName("AVAILABLE_COST");
            this.Property(x => x.AvailableEffort).HasColumnName("AVAILABLE_EFFORT");
			this.Property(x => x.AvailablePrice).HasColumnName("AVAILABLE_PRICE");
			this.Property(x => x.AvailableCount).HasColumnName("AVAILABLE_COUNT");
			// AuthorEmail is stored directly on the row, apart from AuthorId. The ignored
			// AuthorName further down gets no column at all.
			this.Property(x => x.AuthorEmail).HasColumnName("AUTHOR_EMAIL");

			//Ignores
			this.Ignore(x => x.ProjectName);
			// Ignored properties exist only in memory. EF leaves them at whatever the entity gives
			// them when it loads a row, and it drops them on save. Many of them sit beside a
			// mapped ID, as CategoryName sits beside CategoryId, so code other than EF has to fill
			// them.
			this.Ignore(x => x.CategoryHierarchy);
			this.Ignore(x => x.AuthorName);
			this.Ignore(x => x.RegistryTypeName);
			this.Ignore(x => x.PriorityName);
			this.Ignore(x => x.GroupName);
			this.Ignore(x => x.ResponsibleName);
			this.Ignore(x => x.CategoryName);
			this.Ignore(x => x.CompanyName);
			this.Ignore(x => x.CustomerName);
			this.Ignore(x => x.StateName);
			this.Ignore(x => x.ServiceName);
			this.Ignore(x => x.CiName);
			this.Ignore(x => x.CiAssetTag);
			this.Ignore(x => x.CiSerial);
			this.Ignore(x => x.ReasonName);
			this.Ignore(x => x.ImpactName);
			this.Ignore(x => x.ModifierName);
			this.Ignore(x => x.ReceptorName);
			this.Ignore(x => x.SlaName);
			this.Ignore(x => x.UrgencyName);
			this.Ignore(x => x.ModelName);
			this.Ignore(x => x.OlaName);
			this.Ignore(x => x.ProviderName);
			this.Ignore(x => x.UnitName);
			this.Ignore(x => x.UcName);
			this.Ignore(x => x.TypeName);
			this.Ignore(x => x.CalendarSlaName);
			this.Ignore(x => x.CalendarUcName);
			this.Ignore(x => x.CalendarOlaName);
			this.Ignore(x => x.BackgroundColorRgb);
			this.Ignore(x => x.ProfileId);
			this.Ignore(x => x.BackgroundColor);
			this.Ignore(x => x.FinalStatus);
			// Ignoring these members also stops EF from treating them as navigation or complex
			// properties. As a result, no relationship or extra table is inferred from them.
			this.Ignore(x => x.Fields);
			this.Ignore(x => x.Survey);
			this.Ignore(x => x.Additionals);
			// isClosed is ignored even though ClosedDate is mapped. Whatever isClosed reports is
			// never stored in this table.
			this.Ignore(x => x.isClosed);
			this.Ignore(x => x.HasNewPublicNote);
			this.Ignore(x => x.HasNewPrivateNote);
			this.Ignore(x => x.NoteAuthor);
			this.Ignore(x => x.NoteText);
			this.Ignore(x => x.Times);
			// Customer, Company and Ci are ignored while their ID columns are mapped, so loading
			// an item fills only the IDs.
			this.Ignore(x => x.Customer);
			this.Ignore(x => x.Company);
			this.Ignore(x => x.Ci);
			this.Ignore(x => x.Changes);
			// The estimated and real dates and the time-tracking values are ignored, so none of
			// them is stored in this table.
			this.Ignore(x => x.EstimatedDate);
			this.Ignore(x => x.RealDate);
			this.Ignore(x => x.EstimatedTime);
			this.Ignore(x => x.CurrentProgress);
			this.Ignore(x => x.CurrentTime);
			// isImported is the last excluded member. Removing any Ignore line makes EF expect a
			// column with that property's name on the next query.
			this.Ignore(x => x.isImported);
		}
	}
}
