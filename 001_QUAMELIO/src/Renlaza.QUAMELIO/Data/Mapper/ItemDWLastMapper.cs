/*
 * Maps the ItemDWLastInfo entity onto a single table using the Entity Framework 6 fluent API. The
 * configuration sets the table and its schema, the key, the column each property reads and writes,
 * and the properties that stay out of the table. All the work happens in the constructor. These
 * calls only record configuration, and they take effect once the instance is handed to a
 * DbModelBuilder, whose model then shapes every query and save of this entity. Any entity property
 * that is neither configured nor ignored here is mapped by convention to a column named after the
 * property.
 */
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;
using Renlaza.CMDB.Entities;
using System;
using System.Data.Entity.ModelConfiguration;


namespace Renlaza.QUAMELIO.Data.Mapper
{
    /// <summary>
    /// Internal, so only code in this assembly can create the configuration. It holds no state of
    /// its own beyond what the EntityTypeConfiguration base records.
    /// </summary>
    internal class ItemDWLastMapper : EntityTypeConfiguration<ItemDWLastInfo>
    {
        #region Contructors

        /// <summary>
        /// The schema comes from the caller and is passed straight to ToTable, so the same column
        /// layout can be placed under whichever schema the context is built for.
        /// </summary>
        public ItemDWLastMapper(string schema)
        {
            // The table name must match the database exactly, because Entity Framework emits it
            // verbatim in every generated statement for this entity.
            ToTable("QUAMELIO_ITEM_DW_LAST", schema);
            HasKey(x => x.Id);
            // DatabaseGeneratedOption.None makes Entity Framework send the Id value on insert
            // instead of reading back a value generated by the database. Callers must therefore
            // set a unique Id before adding a row. For example, two new items both left at Id 0
            // would clash on the key.
            Property(x => x.Id).HasColumnName("ID").HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.None);
            Property(x => x.IdbyProject).HasColumnName("ID_BY_PROJECT");
            Property(x => x.Rev).HasColumnName("REV");
            Property(x => x.Subject).HasColumnName("SUBJECT");
            // The Type property itself holds the identifier from TYPE_ID. Its display text is a
            // separate property, TypeName, mapped to TYPE_NAME further down.
            Property(x => x.Type).HasColumnName("TYPE_ID");
            Property(x => x.StateId).HasColumnName("STATE_ID");
            Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
            Property(x => x.ReasonId).HasColumnName("REASON_ID");
            Property(x => x.CategoryId).HasColumnName("CATEGORY_ID");
            Property(x => x.ServiceId).HasColumnName("SERVICE_ID");
            Property(x => x.ImpactId).HasColumnName("IMPACT_ID");
            Property(x => x.UrgencyId).HasColumnName("URGENCY_ID");
            Property(x => x.PriorityId).HasColumnName("PRIORITY_ID");
            Property(x => x.RegistryTypeId).HasColumnName("REGISTRY_TYPE_ID");
            Property(x => x.Description).HasColumnName("DESCRIPTION");
            Property(x => x.DescriptionNoHtml).HasColumnName("DESCRIPTION_NOHTML");
            Property(x => x.GroupId).HasColumnName("GROUP_ID");
            Property(x => x.ResponsibleId).HasColumnName("RESPONSIBLE_ID");
            Property(x => x.CustomerId).HasColumnName("CUSTOMER_ID");
            Property(x => x.AuthorId).HasColumnName("AUTHOR_ID");
            Property(x => x.CompanyId).HasColumnName("COMPANY_ID");
            Property(x => x.CiId).HasColumnName("CI_ID");
            Property(x => x.ModifierId).HasColumnName("MODIFIER_ID");
            Property(x => x.ReceptorId).HasColumnName("RECEPTOR_ID");
            Property(x => x.IntegrationId).HasColumnName("INTERFACE_ID");
            // Precision 6 keeps six fractional-second digits on these four timestamps, so a value
            // such as 10:15:30.123456 round-trips intact. The ADD_DATE, ESTIMATED_DATE and
            // REAL_DATE columns have no precision set and fall back to the provider's default.
            Property(x => x.OpenedDate).HasColumnName("OPENED_DATE").HasPrecision(6);
            Property(x => x.ClosedDate).HasColumnName("CLOSED_DATE").HasPrecision(6);
            Property(x => x.ModifiedDate).HasColumnName("MODIFIED_DATE").HasPrecision(6);
            Property(x => x.CreatedDate).HasColumnName("CREATED_DATE").HasPrecision(6);
            Property(x => x.CalendarSlaId).HasColumnName("CALENDAR_SLA_ID");
            Property(x => x.CalendarUcId).HasColumnName("CALENDAR_UC_ID");
            Property(x => x.CalendarOlaId).HasColumnName("CALENDAR_OLA_ID");
            Property(x => x.Commentary).HasColumnName("COMMENTARY");
            Property(x => x.CommentaryNoHtml).HasColumnName("COMMENTARY_NOHTML");
            Property(x => x.Cause).HasColumnName("CAUSE");
            Property(x => x.CauseNoHtml).HasColumnName("CAUSE_NOHTML");
            Property(x => x.ModelId).HasColumnName("MODEL_ID");
            Property(x => x.SlaId).HasColumnName("SLA_ID");
            Property(x => x.UcId).HasColumnName("UC_ID");
            Property(x => x.OlaId).HasColumnName("OLA_ID");
            Property(x => x.ProviderId).HasColumnName("PROVIDER_ID");
            Property(x => x.UnitId).HasColumnName("UNIT_ID");
            // Five groups of ten generic slots follow, for int, string, date, float and bool, each
            // mapped one-to-one by its number. For example, AddStr3 maps to ADD_STR_3. An eleventh
            // slot would need both a new entity property and a new line here.
            Property(x => x.AddInt1).HasColumnName("ADD_INT_1");
            Property(x => x.AddInt2).HasColumnName("ADD_INT_2");
            Property(x => x.AddInt3).HasColumnName("ADD_INT_3");
            Property(x => x.AddInt4).HasColumnName("ADD_INT_4");
            Property(x => x.AddInt5).HasColumnName("ADD_INT_5");
            Property(x => x.AddInt6).HasColumnName("ADD_INT_6");
            Property(x => x.AddInt7).HasColumnName("ADD_INT_7");
            Property(x => x.AddInt8).HasColumnName("ADD_INT_8");
            Property(x => x.AddInt9).HasColumnName("ADD_INT_9");
            Property(x => x.AddInt10).HasColumnName("ADD_INT_10");
            Property(x => x.AddStr1).HasColumnName("ADD_STR_1");
            Property(x => x.AddStr2).HasColumnName("ADD_STR_2");
            Property(x => x.AddStr3).HasColumnName("ADD_STR_3");
            Property(x => x.AddStr4).HasColumnName("ADD_STR_4");
            Property(x => x.AddStr5).HasColumnName("ADD_STR_5");
            Property(x => x.AddStr6).HasColumnName("ADD_STR_6");
            Property(x => x.AddStr7).HasColumnName("ADD_STR_7");
            Property(x => x.AddStr8).HasColumnName("ADD_STR_8");
            Property(x => x.AddStr9).HasColumnName("ADD_STR_9");
            Property(x => x.AddStr10).HasColumnName("ADD_STR_10");
            Property(x => x.AddDate1).HasColumnName("ADD_DATE_1");
            Property(x => x.AddDate2).HasColumnName("ADD_DATE_2");
            Property(x => x.AddDate3).HasColumnName("ADD_DATE_3");
            Property(x => x.AddDate4).HasColumnName("ADD_DATE_4");
            Property(x => x.AddDate5).HasColumnName("ADD_DATE_5");
            Property(x => x.AddDate6).HasColumnName("ADD_DATE_6");
            Property(x => x.AddDate7).HasColumnName("ADD_DATE_7");
            Property(x => x.AddDate8).HasColumnName("ADD_DATE_8");
            Property(x => x.AddDate9).HasColumnName("ADD_DATE_9");
            Property(x => x.AddDate10).HasColumnName("ADD_DATE_10");
            Property(x => x.AddFloat1).HasColumnName("ADD_FLOAT_1");
            Property(x => x.AddFloat2).HasColumnName("ADD_FLOAT_2");
            Property(x => x.AddFloat3).HasColumnName("ADD_FLOAT_3");
            Property(x => x.AddFloat4).HasColumnName("ADD_FLOAT_4");
            Property(x => x.AddFloat5).HasColumnName("ADD_FLOAT_5");
            Property(x => x.AddFloat6).HasColumnName("ADD_FLOAT_6");
            Property(x => x.AddFloat7).HasColumnName("ADD_FLOAT_7");
            Property(x => x.AddFloat8).HasColumnName("ADD_FLOAT_8");
            Property(x => x.AddFloat9).HasColumnName("ADD_FLOAT_9");
            Property(x => x.AddFloat10).HasColumnName("ADD_FLOAT_10");
            Property(x => x.AddBool1).HasColumnName("ADD_BOOL_1");
            Property(x => x.AddBool2).HasColumnName("ADD_BOOL_2");
            Property(x => x.AddBool3).HasColumnName("ADD_BOOL_3");
            Property(x => x.AddBool4).HasColumnName("ADD_BOOL_4");
            Property(x => x.AddBool5).HasColumnName("ADD_BOOL_5");
            Property(x => x.AddBool6).HasColumnName("ADD_BOOL_6");
            Property(x => x.AddBool7).HasColumnName("ADD_BOOL_7");
            Property(x => x.AddBool8).HasColumnName("ADD_BOOL_8");
            Property(x => x.AddBool9).HasColumnName("ADD_BOOL_9");
            Property(x => x.AddBool10).HasColumnName("ADD_BOOL_10");

            // From here the row carries display names beside the identifiers mapped above, so
            // names such as StateName load straight from this table with no join. Nothing in this
            // mapping keeps a name in step with its identifier column; whatever writes the row
            // decides that.
            Property(x => x.StateName).HasColumnName("STATE_NAME");
            Property(x => x.ProjectName).HasColumnName("PROJECT_NAME");
            Property(x => x.ReasonName).HasColumnName("REASON_NAME");
            Property(x => x.CategoryName).HasColumnName("CATEGORY_NAME");
            // CategoryHierarchy is a separate column from CategoryName, so it is read and written
            // as its own stored string and not built from the category name.
            Property(x => x.CategoryHierarchy).HasColumnName("CATEGORY_HIERARCHY");
            Property(x => x.ServiceName).HasColumnName("SERVICE_NAME");
            Property(x => x.ImpactName).HasColumnName("IMPACT_NAME");
            Property(x => x.UrgencyName).HasColumnName("URGENCY_NAME");
            Property(x => x.PriorityName).HasColumnName("PRIORITY_NAME");
            Property(x => x.RegistryTypeName).HasColumnName("REGISTRY_TYPE_NAME");
            Property(x => x.GroupName).HasColumnName("GROUP_NAME");
            Property(x => x.ResponsibleName).HasColumnName("RESPONSIBLE_NAME");
            Property(x => x.CustomerName).HasColumnName("CUSTOMER_NAME");
            Property(x => x.AuthorName).HasColumnName("AUTHOR_NAME");
            Property(x => x.AuthorEmail).HasColumnName("AUTHOR_EMAIL");
            Property(x => x.CompanyName).HasColumnName("COMPANY_NAME");
            Property(x => x.CiName).HasColumnName("CI_NAME");
            Property(x => x.CiSerial).HasColumnName("CI_SERIAL");
            Property(x => x.CiAssetTag).HasColumnName("CI_ASSET_TAG");
            Property(x => x.ModifierName).HasColumnName("MODIFIER_NAME");
            Property(x => x.ReceptorName).HasColumnName("RECEPTOR_NAME");
            Property(x => x.ModelName).HasColumnName("MODEL_NAME");
            Property(x => x.SlaName).HasColumnName("SLA_NAME");
            Property(x => x.UcName).HasColumnName("UC_NAME");
            Property(x => x.OlaName).HasColumnName("OLA_NAME");
            Property(x => x.ProviderName).HasColumnName("PROVIDER_NAME");
            Property(x => x.UnitName).HasColumnName("UNIT_NAME");
            Property(x => x.TypeName).HasColumnName("TYPE_NAME");
            Property(x => x.CalendarSlaName).HasColumnName("CALENDAR_SLA_NAME");
            Property(x => x.CalendarUcName).HasColumnName("CALENDAR_UC_NAME");
            Property(x => x.CalendarOlaName).HasColumnName("CALENDAR_OLA_NAME");
            // BackgroundColorRgb is the colour that is actually persisted, in STATUS_COLOR. The
            // BackgroundColor property is ignored below, so only the RGB value survives a save and
            // load.
            Property(x => x.BackgroundColorRgb).HasColumnName("STATUS_COLOR");
            Property(x => x.SurveyToken).HasColumnName("SURVEY_TOKEN");
            // Here and at STATE_FINAL the column names differ from the property names, so a rename
            // on either side must update these strings by hand. Convention would otherwise look
            // for PreviousStateId and FinalStatus columns.
            Property(x => x.PreviousStateId).HasColumnName("PREVIOUS_STATUS_ID");
            // Cost, price, effort and the AVAILABLE_ totals are mapped without any explicit
            // precision, so their scale on storage follows the provider's default for the property
            // types.
            Property(x => x.Cost).HasColumnName("COST");
            Property(x => x.Price).HasColumnName("PRICE");
            Property(x => x.Effort).HasColumnName("EFFORT");
            Property(x => x.CostModelId).HasColumnName("COST_MODEL_ID");
            Property(x => x.IncomeCenterId).HasColumnName("INCOME_CENTER_ID");
            Property(x => x.CostCenterId).HasColumnName("COST_CENTER_ID");
            Property(x => x.InterfaceId).HasColumnName("INTERFACE_ID");
            Property(x => x.IntegrationId).HasColumnName("INTEGRATION_ID");
            Property(x => x.AvailableCost).HasColumnName("AVAILABLE_COST");
            Property(x => x.AvailableEffort).HasColumnName("AVAILABLE_EFFORT");
            Property(x => x.AvailablePrice).HasColumnName("AVAILABLE_PRICE");
            Property(x => x.AvailableCount).HasColumnName("AVAILABLE_COUNT");
            Property(x => x.EstimatedDate).HasColumnName("ESTIMATED_DATE");
            Property(x => x.RealDate).HasColumnName("REAL_DATE");
            Property(x => x.EstimatedTime).HasColumnName("ESTIMATED_TIME");
            Property(x => x.CurrentProgress).HasColumnName("CURRENT_PROGRESS");
            Property(x => x.CurrentTime).HasColumnName("CURRENT_TIME");
            Property(x => x.FinalStatus).HasColumnName("STATE_FINAL");
            Property(x => x.Note).HasColumnName("NOTE");

            // ProfileId has no column. A value set in memory is dropped on save, and a loaded
            // entity shows the property's default.
            Ignore(x => x.ProfileId);

            // The ignored members from here on exist only in memory. Entity Framework neither
            // expects columns for them nor fills them from queries, so any code that needs them
            // must populate them after loading.
            Ignore(x => x.BackgroundColor);
            Ignore(x => x.Fields);
            Ignore(x => x.Survey);
            Ignore(x => x.Additionals);
            Ignore(x => x.isClosed);
            Ignore(x => x.HasNewPublicNote);
            Ignore(x => x.HasNewPrivateNote);
            Ignore(x => x.NoteAuthor);
            Ignore(x => x.NoteText);
            Ignore(x => x.Times);
            // Ignoring Customer, Company and Ci also keeps Entity Framework from treating them as
            // navigation properties. CustomerId, CompanyId and CiId stay plain columns with no
            // foreign-key relationship in the model, and these objects are never populated by
            // Include or lazy loading.
            Ignore(x => x.Customer);
            Ignore(x => x.Company);
            Ignore(x => x.Ci);
            Ignore(x => x.isImported);
            // Changes is likewise kept out of the model, so a change list held on the entity is
            // neither saved with the row nor rebuilt when the row is read.
            Ignore(x => x.Changes);

        }
        #endregion
    }
}
