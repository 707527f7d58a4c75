/*
 * Tells Entity Framework 6 Code First how the ItemImportInfo entity is stored. The constructor
 * names the table and schema, sets Id as the key, binds each persisted property to an upper-case
 * column, and uses Ignore to exclude the rest. EF applies this configuration when a context builds
 * its model, so a change here alters the SQL for every query and insert of import rows. Ids and
 * their display names sit side by side as plain scalar columns, and no relationships to other
 * entities are declared, so EF generates no joins or foreign-key constraints from this mapping.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;
using Renlaza.QUAMELIO.Entities;
using System.Data.Entity;
using Renlaza.CMDB.Entities;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    /// <summary>
    /// Entity mapping for Itemimport
    /// </summary>
    internal class ItemImportMapper : EntityTypeConfiguration<ItemImportInfo>
    {
        /// <summary>
        /// Configuration for Entity model using Code First approach
        /// </summary>
        /// <param name="schema">Database schema</param>
        public ItemImportMapper(string schema)
        {
            // The schema comes from the caller, so the same mapping can target QUAMELIO_ITEM_IMP
            // in whichever schema the context is built for, while the table name itself is fixed.
            this.ToTable("QUAMELIO_ITEM_IMP", schema);
            // The anonymous type holds one member, so the key is the single ID column; adding
            // members to it would make a composite key ordered as listed, and every lookup by key
            // would then need all of them.
            this.HasKey(x => new { x.Id });
            //Properties
            this.Property(x => x.Id).HasColumnName("ID");
            // Column names are given explicitly because they do not follow the property names,
            // e.g. IdbyProject maps to ID_BY_PROJECT; renaming a property is harmless here, but
            // changing a column string changes the generated SQL.
            this.Property(x => x.IdbyProject).HasColumnName("ID_BY_PROJECT");
            this.Property(x => x.Rev).HasColumnName("REV");
            this.Property(x => x.Subject).HasColumnName("SUBJECT");
            // The property named Type holds the TYPE_ID value, while its text label lives
            // separately in TypeName (TYPE_NAME).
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
            // Description, Commentary and Cause each have a companion NOHTML column; the mapping
            // treats both as independent strings, so nothing here keeps a pair in step.
            this.Property(x => x.DescriptionNoHtml).HasColumnName("DESCRIPTION_NOHTML");
            this.Property(x => x.GroupId).HasColumnName("GROUP_ID");
            this.Property(x => x.ResponsibleId).HasColumnName("RESPONSIBLE_ID");
            this.Property(x => x.CustomerId).HasColumnName("CUSTOMER_ID");
            this.Property(x => x.AuthorId).HasColumnName("AUTHOR_ID");
            this.Property(x => x.CompanyId).HasColumnName("COMPANY_ID");
            this.Property(x => x.CiId).HasColumnName("CI_ID");
            this.Property(x => x.ModifierId).HasColumnName("MODIFIER_ID");
            this.Property(x => x.ReceptorId).HasColumnName("RECEPTOR_ID");
            this.Property(x => x.IntegrationId).HasColumnName("INTERFACE_ID");
            // Precision 6 sets the fractional-seconds precision of these four timestamp columns;
            // the other date columns below (ADD_DATE_n, ESTIMATED_DATE, REAL_DATE) set none and
            // take the provider's default.
            this.Property(x => x.OpenedDate).HasColumnName("OPENED_DATE").HasPrecision(6); 
            this.Property(x => x.ClosedDate).HasColumnName("CLOSED_DATE").HasPrecision(6); 
            this.Property(x => x.ModifiedDate).HasColumnName("MODIFIED_DATE").HasPrecision(6); 
            this.Property(x => x.CreatedDate).HasColumnName("CREATED_DATE").HasPrecision(6); 
            // Each calendar has its own id column here and its own name column further down; the
            // same SLA, UC and OLA triple appears again for agreement ids, names and old ids.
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

            // Ten generic slots for each of five value kinds (int, string, date, float, bool) map
            // one to one by suffix, e.g. AddInt3 to ADD_INT_3; the CLR type of each property
            // decides the column type EF expects.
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

            // Display names and other text are kept next to the ids above as ordinary columns, so
            // a stored name does not change when the referenced record changes unless code sets
            // it.
            this.Property(x => x.StateName).HasColumnName("STATE_NAME");
            this.Property(x => x.ProjectName).HasColumnName("PROJECT_NAME");
            this.Property(x => x.ReasonName).HasColumnName("REASON_NAME");
            this.Property(x => x.CategoryName).HasColumnName("CATEGORY_NAME");
            // CategoryHierarchy is its own column alongside CategoryName and is not derived from
            // CategoryId by this mapping.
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
            this.Property(x => x.AuthorEmail).HasColumnName("AUTHOR_EMAIL");
            this.Property(x => x.CompanyName).HasColumnName("COMPANY_NAME");
            this.Property(x => x.CiName).HasColumnName("CI_NAME");
            this.Property(x => x.CiSerial).HasColumnName("CI_SERIAL");
            // The configuration item is described three ways in text (CI_NAME, CI_SERIAL,
            // CI_ASSET_TAG) alongside CI_ID.
            this.Property(x => x.CiAssetTag).HasColumnName("CI_ASSET_TAG");
            this.Property(x => x.ModifierName).HasColumnName("MODIFIER_NAME");
            this.Property(x => x.ReceptorName).HasColumnName("RECEPTOR_NAME");
            this.Property(x => x.ModelName).HasColumnName("MODEL_NAME");
            this.Property(x => x.SlaName).HasColumnName("SLA_NAME");
            this.Property(x => x.UcName).HasColumnName("UC_NAME");
            this.Property(x => x.OlaName).HasColumnName("OLA_NAME");
            this.Property(x => x.ProviderName).HasColumnName("PROVIDER_NAME");
            this.Property(x => x.UnitName).HasColumnName("UNIT_NAME");
            this.Property(x => x.TypeName).HasColumnName("TYPE_NAME");
            this.Property(x => x.CalendarSlaName).HasColumnName("CALENDAR_SLA_NAME");
            this.Property(x => x.CalendarUcName).HasColumnName("CALENDAR_UC_NAME");
            this.Property(x => x.CalendarOlaName).HasColumnName("CALENDAR_OLA_NAME");
            // BackgroundColorRgb is the persisted colour, stored in STATUS_COLOR; the similarly
            // named BackgroundColor is ignored below and never reaches the database.
            this.Property(x => x.BackgroundColorRgb).HasColumnName("STATUS_COLOR");

            // Old ids are persisted next to the current ids, so one row can hold both values of
            // category, service, state, priority, urgency, impact, registry type and each
            // agreement at once; nothing here requires that they differ.
            this.Property(x => x.OldCategoryId).HasColumnName("OLD_CATEGORY_ID");
            this.Property(x => x.OldServiceId).HasColumnName("OLD_SERVICE_ID");
            this.Property(x => x.OldStateId).HasColumnName("OLD_STATE_ID");
            this.Property(x => x.OldPriorityId).HasColumnName("OLD_PRIORITY_ID");
            this.Property(x => x.OldUrgencyId).HasColumnName("OLD_URGENCY_ID");
            this.Property(x => x.OldImpactId).HasColumnName("OLD_IMPACT_ID");
            this.Property(x => x.OldRegistryTypeId).HasColumnName("OLD_REGISTRY_TYPE_ID");
            this.Property(x => x.OldSlaId).HasColumnName("OLD_SLA_ID");
            this.Property(x => x.OldUcId).HasColumnName("OLD_UC_ID");
            this.Property(x => x.OldOlaId).HasColumnName("OLD_OLA_ID");
            this.Property(x => x.SurveyToken).HasColumnName("SURVEY_TOKEN");
            // PreviousStateId is stored in PREVIOUS_STATUS_ID, a separate column from OLD_STATE_ID
            // above, so the two can hold different values.
            this.Property(x => x.PreviousStateId).HasColumnName("PREVIOUS_STATUS_ID");

            // Cost, price and effort set no HasPrecision, so their numeric precision is whatever
            // the property types and the provider default give.
            this.Property(x => x.Cost).HasColumnName("COST");
            this.Property(x => x.Price).HasColumnName("PRICE");
            this.Property(x => x.Effort).HasColumnName("EFFORT");
            this.Property(x => x.CostModelId).HasColumnName("COST_MODEL_ID");
            this.Property(x => x.IncomeCenterId).HasColumnName("INCOME_CENTER_ID");
            this.Property(x => x.CostCenterId).HasColumnName("COST_CENTER_ID");
            this.Property(x => x.InterfaceId).HasColumnName("INTERFACE_ID");
            this.Property(x => x.IntegrationId).HasColumnName("INTEGRATION_ID");
            // The available cost, effort, price and count are stored columns, not values EF
            // computes from Cost, Effort or Price.
            this.Property(x => x.AvailableCost).HasColumnName("AVAILABLE_COST");
            this.Property(x => x.AvailableEffort).HasColumnName("AVAILABLE_EFFORT");
            this.Property(x => x.AvailablePrice).HasColumnName("AVAILABLE_PRICE");
            this.Property(x => x.AvailableCount).HasColumnName("AVAILABLE_COUNT");
            this.Property(x => x.EstimatedDate).HasColumnName("ESTIMATED_DATE");
            this.Property(x => x.RealDate).HasColumnName("REAL_DATE");
            this.Property(x => x.EstimatedTime).HasColumnName("ESTIMATED_TIME");
            this.Property(x => x.CurrentProgress).HasColumnName("CURRENT_PROGRESS");
            this.Property(x => x.CurrentTime).HasColumnName("CURRENT_TIME");
            // FinalStatus maps to STATE_FINAL, whose word order is the reverse of the property
            // name.
            this.Property(x => x.FinalStatus).HasColumnName("STATE_FINAL");

            //Ignore columns
            this.Ignore(x => x.ProfileId);
            // Ignored properties take no column: EF neither selects nor writes them, so on every
            // entity EF materializes they start at their type's default and keep only what code
            // assigns in memory.
            this.Ignore(x => x.BackgroundColor);
            // Without these Ignore calls, EF conventions would try to map each remaining public
            // property, either as a column or, for collections and entity types such as Fields,
            // Times or Changes, as a relationship, which would change the model and the schema it
            // expects.
            this.Ignore(x => x.Fields);
            this.Ignore(x => x.Survey);
            this.Ignore(x => x.Additionals);
            // isClosed and isImported are not stored here, so on a freshly loaded row each holds
            // its type's default until other code sets it.
            this.Ignore(x => x.isClosed);
            this.Ignore(x => x.HasNewPublicNote);
            this.Ignore(x => x.HasNewPrivateNote);
            this.Ignore(x => x.NoteAuthor);
            this.Ignore(x => x.NoteText);
            this.Ignore(x => x.Times);
            // Customer, Company and Ci are kept out of the model, so only their CUSTOMER_ID,
            // COMPANY_ID and CI_ID columns and the copied name columns are persisted.
            this.Ignore(x => x.Customer);
            this.Ignore(x => x.Company);
            this.Ignore(x => x.Ci);
            this.Ignore(x => x.isImported);
            this.Ignore(x => x.Changes);
        }
    }
}
