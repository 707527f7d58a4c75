/*
 * Entity Framework configuration that maps rule conditions to ASMS_RULES_CONDITIONS in the schema
 * the caller passes in. Each condition row points to its rule through RULE_ID. It holds columns
 * for a first field and operator, an optional second table and field, a function and a second
 * value. Some helper properties are kept in memory only and have no column.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Encapsula el mapeo de los registros de una condicion de una regla de ASMS
    /// </summary>
    internal class RuleConditionMapper : EntityTypeConfiguration<RuleConditionInfo>
    {
        public RuleConditionMapper(string schema)
        {
            this.ToTable("ASMS_RULES_CONDITIONS", schema);

            // Id alone is the key, unlike the composite keys used by the action type and parameter
            // mappers.
            this.HasKey(x => x.Id);
            this.Property(x => x.Id).HasColumnName("ID");
            // ParentId is stored in RULE_ID, which is the same column name RuleMapper uses as the
            // rule key, so each condition is tied to its owning rule.
            this.Property(x => x.ParentId).HasColumnName("RULE_ID");
            this.Property(x => x.FieldId).HasColumnName("FIELD_ID");
            this.Property(x => x.OperatorName).HasColumnName("OPERADOR");
            this.Property(x => x.Value).HasColumnName("VALOR");
            this.Property(x => x.ConditionType).HasColumnName("CONDITION_TYPE");
            this.Property(x => x.Label).HasColumnName("LABEL");
            this.Property(x => x.Text).HasColumnName("TEXT");
            this.Property(x => x.OperatorId).HasColumnName("OPERATOR_ID");
            this.Property(x => x.TableId).HasColumnName("TABLE_ID");
            this.Property(x => x.ValueName).HasColumnName("VALUE_TEXT");
            this.Property(x => x.FieldType).HasColumnName("FIELD_TYPE_ID");
            this.Property(x => x.FieldName).HasColumnName("FIELD_NAME");
            this.Property(x => x.FieldValue).HasColumnName("FIELD_VALUE");
            this.Property(x => x.OperatorValue).HasColumnName("OPERATOR_VALUE");

            // Propiedades de la comparacion (segunda)
            this.Property(x => x.Table2Id).HasColumnName("TABLE_ID2");
            // The first column here is FIELD_ID2, but the next two are FIELD2_NAME and
            // FIELD2_VALUE. The suffix sits in a different place, so copy these names exactly.
            this.Property(x => x.Field2Id).HasColumnName("FIELD_ID2");
            this.Property(x => x.Field2Name).HasColumnName("FIELD2_NAME");
            this.Property(x => x.Field2Value).HasColumnName("FIELD2_VALUE");

            // Propiedades de la funcion
            this.Property(x => x.FunctionId).HasColumnName("FUNCTION_ID");
            this.Property(x => x.FunctionName).HasColumnName("FUNCTION_NAME");
            this.Property(x => x.FunctionValue).HasColumnName("FUNCTION_VALUE");

            this.Property(x => x.Value2).HasColumnName("VALUE2");
            this.Property(x => x.Value2Name).HasColumnName("VALUE2_NAME");

            // Se ignoran las siguietnes propiedades, ya que no existen en la base de datos pero son
            // útiles para asistir la forma de guardar
            this.Ignore(x => x.TableName);
            // Ignored properties get no column, so Entity Framework neither loads nor saves them.
            // Their values are lost after a round trip through the database.
            this.Ignore(x => x.Table2Name);
            this.Ignore(x => x.LeftConditionId);
            this.Ignore(x => x.RightConditionId);
            this.Ignore(x => x.Level);
            this.Ignore(x => x.ContextName);
        }
    }
}
