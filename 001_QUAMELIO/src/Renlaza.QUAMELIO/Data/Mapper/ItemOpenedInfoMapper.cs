/*
 * Maps the ItemOpenedInfo entity to the database object "V_QUAMELIO_ITEM_INFO" for Entity
 * Framework 6, so that query results fill the entity's properties from that object's columns. The
 * constructor does all the work. It names the object and the schema, sets Id as the key, pairs
 * each mapped property with an upper-case column name, and then excludes the remaining properties
 * with Ignore. The configuration takes effect only once an instance is added to a model builder's
 * configurations, and the model built from it is then used by the context when queries run.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.ModelConfiguration.Conventions;
using Renlaza.ASMS.Entities;
using Renlaza.QUAMELIO.Entities;


namespace Renlaza.QUAMELIO.Data.Mapper
{
    /// <summary>
    /// Deriving from EntityTypeConfiguration keeps all of this entity's mapping rules in one place,
    /// outside the context's model-building code.
    /// </summary>
    internal class ItemOpenedInfoMapper : EntityTypeConfiguration<ItemOpenedInfo>
    {
        /// <summary>
        /// The schema argument is used only in the ToTable call. By default EF6 builds the model
        /// once per context type and caches it, so the schema passed when the model is first built
        /// is the one queries keep using.
        /// </summary>
        public ItemOpenedInfoMapper(string schema)
        {
            // Without this call, EF would derive a table name from the entity name by convention
            // and would not use the given schema.
            ToTable("V_QUAMELIO_ITEM_INFO", schema);
            // EF needs a key to track materialized rows. Two result rows with the same ID read by
            // one tracking context resolve to a single entity instance, so the key column should
            // be unique in the query result.
            this.HasKey(x => x.Id);
            this.Property(x => x.Id).HasColumnName("ID");
            this.Property(x => x.IdbyProject).HasColumnName("ID_BY_PROJECT");
            this.Property(x => x.Subject).HasColumnName("SUBJECT");
            // The Type property reads the TYPE_ID column directly. TypeName has no column and is
            // ignored further down.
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
            this.Property(x => x.GroupId).HasColumnName("GROUP_ID");
            this.Property(x => x.ResponsibleId).HasColumnName("RESPONSIBLE_ID");
            this.Property(x => x.CustomerId).HasColumnName("CUSTOMER_ID");
            this.Property(x => x.AuthorId).HasColumnName("AUTHOR_ID");
            this.Property(x => x.CompanyId).HasColumnName("COMPANY_ID");
            this.Property(x => x.CiId).HasColumnName("CI_ID");
            this.Property(x => x.ModifierId).HasColumnName("MODIFIER_ID");
            this.Property(x => x.ReceptorId).HasColumnName("RECEPTOR_ID");
            this.Property(x => x.InterfaceId).HasColumnName("INTERFACE_ID");
            this.Property(x => x.IntegrationId).HasColumnName("INTEGRATION_ID");
            // OpenedDate and ClosedDate are mapped to plain columns. Whether they may be null
            // depends on the entity's property types.
            this.Property(x => x.OpenedDate).HasColumnName("OPENED_DATE");
            this.Property(x => x.ClosedDate).HasColumnName("CLOSED_DATE");
            // Commentary and Cause read the "_NOHTML" columns, while CommentaryNoHtml and
            // CauseNoHtml are ignored below. Queries therefore fill only Commentary and Cause, and
            // a change to either pair must keep both in step.
            this.Property(x => x.Commentary).HasColumnName("COMMENTARY_NOHTML");
            this.Property(x => x.Cause).HasColumnName("CAUSE_NOHTML");
            this.Property(x => x.SlaId).HasColumnName("SLA_ID");
            this.Property(x => x.UcId).HasColumnName("UC_ID");
            this.Property(x => x.OlaId).HasColumnName("OLA_ID");
            this.Property(x => x.ProviderId).HasColumnName("PROVIDER_ID");
            this.Property(x => x.UnitId).HasColumnName("UNIT_ID");
            this.Property(x => x.ModelId).HasColumnName("MODEL_ID");
            // The numbered extra fields are mapped only up to a fixed count per kind: AddInt1 to
            // AddInt8, AddStr1 to AddStr5, AddDate1 to AddDate8 and AddBool1 to AddBool3. Every
            // higher number, and every AddFloat, is ignored at the end of this constructor.
            this.Property(x => x.AddInt1).HasColumnName("ADD_INT_1");
            this.Property(x => x.AddInt2).HasColumnName("ADD_INT_2");
            this.Property(x => x.AddInt3).HasColumnName("ADD_INT_3");
            this.Property(x => x.AddInt4).HasColumnName("ADD_INT_4");
            this.Property(x => x.AddInt5).HasColumnName("ADD_INT_5");
            this.Property(x => x.AddInt6).HasColumnName("ADD_INT_6");
            this.Property(x => x.AddInt7).HasColumnName("ADD_INT_7");
            this.Property(x => x.AddInt8).HasColumnName("ADD_INT_8");
            this.Property(x => x.AddStr1).HasColumnName("ADD_STR_1");
            this.Property(x => x.AddStr2).HasColumnName("ADD_STR_2");
            this.Property(x => x.AddStr3).HasColumnName("ADD_STR_3");
            this.Property(x => x.AddStr4).HasColumnName("ADD_STR_4");
            this.Property(x => x.AddStr5).HasColumnName("ADD_STR_5");
            this.Property(x => x.AddDate1).HasColumnName("ADD_DATE_1");
            this.Property(x => x.AddDate2).HasColumnName("ADD_DATE_2");
            this.Property(x => x.AddDate3).HasColumnName("ADD_DATE_3");
            this.Property(x => x.AddDate4).HasColumnName("ADD_DATE_4");
            this.Property(x => x.AddDate5).HasColumnName("ADD_DATE_5");
            this.Property(x => x.AddDate6).HasColumnName("ADD_DATE_6");
            this.Property(x => x.AddDate7).HasColumnName("ADD_DATE_7");
            this.Property(x => x.AddDate8).HasColumnName("ADD_DATE_8");
            this.Property(x => x.AddBool1).HasColumnName("ADD_BOOL_1");
            this.Property(x => x.AddBool2).HasColumnName("ADD_BOOL_2");
            this.Property(x => x.AddBool3).HasColumnName("ADD_BOOL_3");
            // The name columns carry display text beside the matching ID columns, so a single
            // query returns both without joins configured in this model.
            this.Property(x => x.StateName).HasColumnName("STATE_NAME");
            this.Property(x => x.ProjectName).HasColumnName("PROJECT_NAME");
            this.Property(x => x.ReasonName).HasColumnName("REASON_NAME");
            this.Property(x => x.CategoryName).HasColumnName("CATEGORY_NAME");
            this.Property(x => x.CategoryHierarchy).HasColumnName("CATEGORY_HIERARCHY");
            this.Property(x => x.ServiceName).HasColumnName("SERVICE_NAME");
            this.Property(x => x.ImpactName).HasColumnName("IMPACT_NAME");
            this.Property(x => x.UrgencyName).HasColumnName("URGENCY_NAME");
            this.Property(x => x.PriorityName).HasColumnName("PRIORITY_NAME");
            this.Property(x => x.RegistryTypeName).HasColumnName("REGISTRY_TYPE_NAME");
            this.Property(x => x.GroupName).HasColumnName("GROUP_NAME");
            this.Property(x => x.ResponsibleName).HasColumnName("RESPONSIBLE_NAME");
            this.Property(x => x.CustomerName).HasColumnName("CUSTOMER_NAME");
            this.Property(x => x.AuthorName).HasColumnName("AUTHOR_NAME");
            this.Property(x => x.CompanyName).HasColumnName("COMPANY_NAME");
            this.Property(x => x.CiName).HasColumnName("CI_NAME");
            this.Property(x => x.CiSerial).HasColumnName("CI_SERIAL");
            this.Property(x => x.CiAssetTag).HasColumnName("CI_ASSET_TAG");
            this.Property(x => x.ModifierName).HasColumnName("MODIFIER_NAME");
            this.Property(x => x.ReceptorName).HasColumnName("RECEPTOR_NAME");
            // Description and DescriptionNoHtml each have their own column, unlike Commentary and
            // Cause above.
            this.Property(x => x.Description).HasColumnName("DESCRIPTION");
            this.Property(x => x.DescriptionNoHtml).HasColumnName("DESCRIPTION_NOHTML");
            this.Property(x => x.ProviderName).HasColumnName("PROVIDER_NAME");
            this.Property(x => x.UnitName).HasColumnName("UNIT_NAME");
            this.Property(x => x.SlaName).HasColumnName("SLA_NAME");
            this.Property(x => x.UcName).HasColumnName("UC_NAME");
            this.Property(x => x.OlaName).HasColumnName("OLA_NAME");
            // Only the calendar names are mapped. CalendarSlaId, CalendarUcId and CalendarOlaId
            // are ignored below, so they are not filled from this object.
            this.Property(x => x.CalendarSlaName).HasColumnName("CALENDAR_SLA_NAME");
            this.Property(x => x.CalendarUcName).HasColumnName("CALENDAR_UC_NAME");
            this.Property(x => x.CalendarOlaName).HasColumnName("CALENDAR_OLA_NAME");
            // BackgroundColorRgb comes from the database, but BackgroundColor and ForegroundColor
            // are ignored, so queries never set them.
            this.Property(x => x.BackgroundColorRgb).HasColumnName("BACKGROUND_COLOR_RGB");
            this.Property(x => x.EstimatedDate).HasColumnName("ESTIMATED_DATE");
            this.Property(x => x.RealDate).HasColumnName("REAL_DATE");
            this.Property(x => x.EstimatedTime).HasColumnName("ESTIMATED_TIME");
            this.Property(x => x.CurrentProgress).HasColumnName("CURRENT_PROGRESS");
            this.Property(x => x.CurrentTime).HasColumnName("CURRENT_TIME");
            this.Property(x => x.FinalStatus).HasColumnName("FINAL_STATUS");
            this.Property(x => x.SurveyToken).HasColumnName("SURVEY_TOKEN");
            this.Property(x => x.Cost).HasColumnName("COST");
            this.Property(x => x.Price).HasColumnName("PRICE");
            this.Property(x => x.Effort).HasColumnName("EFFORT");
            this.Property(x => x.CostModelId).HasColumnName("COST_MODEL_ID");
            this.Property(x => x.IncomeCenterId).HasColumnName("INCOME_CENTER_ID");
            this.Property(x => x.CostCenterId).HasColumnName("COST_CENTER_ID");
            // Rev is mapped as an ordinary column. No concurrency token or row-version setting is
            // applied to it here.
            this.Property(x => x.Rev).HasColumnName("REV");

            // EF6 maps every public property that is not configured to a column of the same name
            // by convention. Each property below would therefore make queries expect a column that
            // this mapping does not list. Any new property added to ItemOpenedInfo needs either a
            // column mapping above or an Ignore here.
            this.Ignore(x => x.AvailableCost);
            this.Ignore(x => x.AvailableEffort);
            this.Ignore(x => x.AvailablePrice);
            this.Ignore(x => x.AvailableCount);
            this.Ignore(x => x.ProfileId);
            this.Ignore(x => x.BackgroundColor);
            this.Ignore(x => x.ForegroundColor);

            // If these properties have entity or collection types, ignoring them also stops EF
            // from inferring relationships or extra tables for them.
            this.Ignore(x => x.Fields);
            this.Ignore(x => x.Survey);
            this.Ignore(x => x.Additionals);
            this.Ignore(x => x.Times);
            // Customer, Company and Ci are ignored, while CustomerId, CompanyId and CiId are
            // mapped. Only the IDs come from the query, and loading the related objects is left to
            // other code.
            this.Ignore(x => x.Customer);
            this.Ignore(x => x.Company);
            this.Ignore(x => x.Ci);
            // TypeName and Changes have no column in this mapping.
            this.Ignore(x => x.TypeName);
            this.Ignore(x => x.Changes);

            // ModelId is mapped above, but ModelName, the modified and created dates and
            // AuthorEmail are not filled from this object.
            this.Ignore(x => x.ModelName);
            this.Ignore(x => x.ModifiedDate);
            this.Ignore(x => x.CreatedDate);
            this.Ignore(x => x.AuthorEmail);

            // PreviousStateId is grouped with the calendar IDs, and all four are excluded from the
            // mapping.
            this.Ignore(x => x.CalendarSlaId);
            this.Ignore(x => x.CalendarUcId);
            this.Ignore(x => x.CalendarOlaId);
            this.Ignore(x => x.PreviousStateId);

            // Ignoring these two keeps them out of the model, so they do not clash with the
            // "_NOHTML" columns already bound to Commentary and Cause.
            this.Ignore(x => x.CommentaryNoHtml);
            this.Ignore(x => x.CauseNoHtml);

            // The closed flag, the note flags and the note author and text are not read from the
            // database by this mapping.
            this.Ignore(x => x.isClosed);
            this.Ignore(x => x.HasNewPublicNote);
            this.Ignore(x => x.HasNewPrivateNote);
            this.Ignore(x => x.NoteAuthor);
            this.Ignore(x => x.NoteText);

            // These lines ignore the numbered extra fields above the mapped counts, starting with
            // AddInt9, AddInt10 and AddStr6 to AddStr10.
            this.Ignore(x => x.AddInt9);
            this.Ignore(x => x.AddInt10);
            this.Ignore(x => x.AddStr6);
            this.Ignore(x => x.AddStr7);
            this.Ignore(x => x.AddStr8);
            this.Ignore(x => x.AddStr9);
            this.Ignore(x => x.AddStr10);
            this.Ignore(x => x.AddDate9);
            this.Ignore(x => x.AddDate10);
            // All ten AddFloat properties are ignored, so none of them is filled from this object.
            this.Ignore(x => x.AddFloat1);
            this.Ignore(x => x.AddFloat2);
            this.Ignore(x => x.AddFloat3);
            this.Ignore(x => x.AddFloat4);
            this.Ignore(x => x.AddFloat5);
            this.Ignore(x => x.AddFloat6);
            this.Ignore(x => x.AddFloat7);
            this.Ignore(x => x.AddFloat8);
            this.Ignore(x => x.AddFloat9);
            this.Ignore(x => x.AddFloat10);
            // AddBool4 to AddBool10 are ignored, which leaves AddBool1 to AddBool3 as the only
            // mapped booleans.
            this.Ignore(x => x.AddBool4);
            this.Ignore(x => x.AddBool5);
            this.Ignore(x => x.AddBool6);
            this.Ignore(x => x.AddBool7);
            this.Ignore(x => x.AddBool8);
            this.Ignore(x => x.AddBool9);
            this.Ignore(x => x.AddBool10);

        }
    }
}
