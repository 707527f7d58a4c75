/*
 * Configures how Entity Framework maps ViewWhereInfo entities onto the QUAMELIO_VIEW_WHERE table.
 * The constructor does all the work: it places the table in a caller-given schema, sets the key,
 * binds each persisted property to an explicit column and leaves the rest out of the model. The
 * mapping takes effect only once it is added to the model builder's configurations before the
 * model is built.
 */
namespace Renlaza.QUAMELIO.Data.Mapper
{
    using System.Data.Entity.ModelConfiguration;
    using Entities;

    /// <summary>
    /// Mappes the entity to the specific tables in the database
    /// </summary>
    internal class ViewWhereMapper : EntityTypeConfiguration<ViewWhereInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewWhereMapper"/> class
        /// </summary>
        /// <param name="schema">esquema</param>
        public ViewWhereMapper(string schema)
        {
            // The schema comes from the caller, so the same mapping can point at whichever schema
            // the context is built for.
            this.ToTable("QUAMELIO_VIEW_WHERE", schema);
            // Id is the entity key, and Entity Framework identifies tracked rows by it, so two
            // instances with the same Id cannot be attached to one context.
            this.HasKey(x => x.Id);

            this.Property(x => x.Id).HasColumnName("FEWH_ID");
            this.Property(x => x.ParentId).HasColumnName("FEWH_FRONTEND_VIEW");
            this.Property(x => x.FieldId).HasColumnName("FEWH_COLUMN_ID");
            this.Property(x => x.OperatorId).HasColumnName("FEWH_OPERATOR_ID");
            this.Property(x => x.TableId).HasColumnName("TABLE_ID");
            this.Property(x => x.FieldType).HasColumnName("FIELD_TYPE_ID");
            this.Property(x => x.OperatorName).HasColumnName("FEWH_LOGICAL_OPERATOR");
            this.Property(x => x.Value).HasColumnName("FEWH_VALUE");
            // Text is stored in the parsed-expression column and Label in the unparsed one, so
            // these property names do not echo their column names.
            this.Property(x => x.Text).HasColumnName("FEWH_PARSED_EXPR");
            this.Property(x => x.Label).HasColumnName("FEWH_UNPARSED_EXPR");
            this.Property(x => x.FieldName).HasColumnName("FEWH_COLUMN_NAME");
            this.Property(x => x.ValueName).HasColumnName("VALUE_TEXT");
            this.Property(x => x.FieldValue).HasColumnName("FIELD_VALUE");
            this.Property(x => x.OperatorValue).HasColumnName("OPERATOR_VALUE");
            this.Property(x => x.Table2Id).HasColumnName("TABLE_ID2");
            this.Property(x => x.Field2Id).HasColumnName("FIELD_ID2");
            this.Property(x => x.Field2Name).HasColumnName("FIELD2_NAME");
            this.Property(x => x.Field2Value).HasColumnName("FIELD2_VALUE");
            this.Property(x => x.FunctionId).HasColumnName("FUNCTION_ID");
            this.Property(x => x.FunctionName).HasColumnName("FUNCTION_NAME");
            this.Property(x => x.FunctionValue).HasColumnName("FUNCTION_VALUE");
            this.Property(x => x.Value2).HasColumnName("VALUE2");
            this.Property(x => x.Value2Name).HasColumnName("VALUE2_NAME");
            this.Property(x => x.ConditionType).HasColumnName("CONDITION_TYPE");

            // These properties have no column, so Entity Framework neither loads nor saves them,
            // and after a query they hold only what the entity itself assigns.
            this.Ignore(x => x.TableName);
            this.Ignore(x => x.Table2Name);
            this.Ignore(x => x.LeftConditionId);
            this.Ignore(x => x.RightConditionId);
            this.Ignore(x => x.Level);
            this.Ignore(x => x.ContextName);
        }
    }
}
