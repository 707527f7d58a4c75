/*
 * Maps event condition entities onto QUAMELIO_EVENT_CONDITION in the caller's schema, tying each
 * stored property to its column and keeping six properties out of the model. The ignored ones are
 * never loaded from or saved to the table, so they hold only what code assigns in memory.
 */
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    using Renlaza.QUAMELIO.Entities;

    /// <summary>
    /// Represents a source table conditions.
    /// </summary>
    internal class EventConditionMapper : EntityTypeConfiguration<EventConditionInfo>
    {
        public EventConditionMapper(string schema)
        {
            ToTable("QUAMELIO_EVENT_CONDITION", schema);
            // Id alone is the key, so two rows with the same ID value load as one tracked entity
            // within a context.
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            // ParentId is stored under CONFIG_ID, so queries that filter conditions by parent go
            // through that column.
            Property(x => x.ParentId).HasColumnName("CONFIG_ID");
            Property(x => x.FieldId).HasColumnName("FIELD_ID");
            Property(x => x.OperatorId).HasColumnName("OPERATOR_ID");
            Property(x => x.TableId).HasColumnName("TABLE_ID");
            Property(x => x.FieldType).HasColumnName("TYPE_ID");
            Property(x => x.OperatorName).HasColumnName("OPERATOR_NAME");
            Property(x => x.Value).HasColumnName("VALUE");
            Property(x => x.Text).HasColumnName("TEXT");
            Property(x => x.Label).HasColumnName("LABEL");
            Property(x => x.FieldName).HasColumnName("FIELD_NAME");
            Property(x => x.ValueName).HasColumnName("VALUE_NAME");
            Property(x => x.FieldValue).HasColumnName("FIELD_VALUE");
            Property(x => x.OperatorValue).HasColumnName("OPERATOR_VALUE");
            Property(x => x.Table2Id).HasColumnName("TABLE_ID2");
            Property(x => x.Field2Id).HasColumnName("FIELD_ID2");
            Property(x => x.Field2Name).HasColumnName("FIELD2_NAME");
            Property(x => x.Field2Value).HasColumnName("FIELD2_VALUE");
            Property(x => x.FunctionId).HasColumnName("FUNCTION_ID");
            Property(x => x.FunctionName).HasColumnName("FUNCTION_NAME");
            Property(x => x.FunctionValue).HasColumnName("FUNCTION_VALUE");
            Property(x => x.Value2).HasColumnName("VALUE2");
            Property(x => x.Value2Name).HasColumnName("VALUE2_NAME");
            Property(x => x.ConditionType).HasColumnName("CONDITION_TYPE");
            // TableName, Table2Name, the left and right condition ids, Level and ContextName are
            // not filled by a query and must be set by code after loading.
            Ignore(x => x.TableName);
            Ignore(x => x.Table2Name);
            Ignore(x => x.LeftConditionId);
            Ignore(x => x.RightConditionId);
            Ignore(x => x.Level);
            Ignore(x => x.ContextName);
        }
    }
}
