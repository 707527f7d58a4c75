/*
 * Holds one node of a condition and renders it three ways. Text builds a boolean expression string
 * from a table prefix, field, operator and value, with an optional context prefix and function
 * call. GetStatement builds the same comparison as a RuleStatementInfo with separate field,
 * operator, value and value type. Label builds a readable description and keeps it once built.
 * GetTableText supplies the dotted prefixes that Text and GetStatement use, and GetTableLabel
 * supplies the undotted names that Label uses. The string constructor and CreateSearchConditions
 * parse a space-separated query split on "&&", and GetFilterQueryList joins the Text of a list
 * with " && ".
 */
using Renlaza.Common.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Condiciones
    /// </summary>
    [Serializable]
    public class SearchCondition
    {
        /// <summary>
        /// Nombre de la tabla de la primera variable.
        /// </summary>
        private string tableName;

        /// <summary>
        /// Nombre de la tabla de la segunda variable.
        /// </summary>
        private string table2Name;

        /// <summary>
        /// Texto para mostrar en el lado de la aplicación.
        /// </summary>
        private string text;

        /// <summary>
        /// Texto para mostrar en el lado de las reglas.
        /// </summary>
        private string label;

        /// <summary>
        /// Constructor por defecto.
        /// </summary>
        public SearchCondition()
        {

        }

        /// <summary>
        /// GetStatement prefixes this with "C" to form the statement id, so Id 7 gives "C7".
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Selects the branch in Text and GetStatement. Field compares against a second field,
        /// Constant and Change have their own forms, and any other value, including null, falls
        /// into the value branch of Text. GetStatement treats everything but Field as a value
        /// comparison.
        /// </summary>
        public SearchConditionType? ConditionType { get; set; }

        public int? ParentId { get; set; }

        public int? LeftConditionId { get; set; }

        public int? RightConditionId { get; set; }

        /// <summary>
        /// Nivel del arbol de condiciones
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// Tabla 1
        /// </summary>
        public SearchConditionTable? TableId { get; set; }

        /// <summary>
        /// Tabla 2
        /// </summary>
        public SearchConditionTable? Table2Id { get; set; }

        /// <summary>
        /// Nombre de la tabla o objeto
        /// </summary>
        public string TableName
        {
            // When the stored name is blank, it falls back to the enum name of TableId and keeps
            // it, so a later change to TableId is not reflected. A null TableId gives "" from
            // Nullable.ToString, so the field stays blank and is derived again on the next read.
            get
            {
                if (string.IsNullOrWhiteSpace(this.tableName))
                {
                    this.tableName = TableId.ToString();
                }

                return this.tableName;
            }
            set
            {
                this.tableName = value;
            }
        }

        /// <summary>
        /// Nombre del objeto 2
        /// </summary>
        public string Table2Name
        {
            // Same fallback as TableName, using Table2Id; once derived, the name is kept.
            get
            {
                if (string.IsNullOrWhiteSpace(this.table2Name))
                {
                    this.table2Name = Table2Id.ToString();
                }

                return this.table2Name;
            }
            set
            {
                this.table2Name = value;
            }
        }

        /// <summary>
        /// Tipo de campo
        /// </summary>
        public FieldType? FieldType { get; set; }

        /// <summary>
        /// Id del campo
        /// </summary>
        public int? FieldId { get; set; }

        /// <summary>
        /// Nombre.
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// Valor de la columna.
        /// </summary>
        public string FieldValue { get; set; }

        /// <summary>
        /// Id de la segunda columna
        /// </summary>
        public int? Field2Id { get; set; }

        /// <summary>
        /// Nombre del campo.
        /// </summary>
        public string Field2Name { get; set; }

        /// <summary>
        /// Valor de la columna 2.
        /// </summary>
        public string Field2Value { get; set; }

        /// <summary>
        /// Value is the right-hand operand for every type except Field, and for position operators
        /// it is the geofence argument. ValueName is the display text that Label uses. Value2 is
        /// the argument passed to the function that is appended when FunctionId is set.
        /// </summary>
        public string Value { get; set; }
        public string ValueName { get; set; }
        public string Value2 { get; set; }
        public string Value2Name { get; set; }
        
        /// <summary>
        /// Id del operador
        /// </summary>
        public int? OperatorId { get; set; }
        /// <summary>
        /// Nombre del operador
        /// </summary>
        public string OperatorName { get; set; }
        /// <summary>
        /// Valor del operador
        /// </summary>
        public string OperatorValue { get; set; }
        /// <summary>
        /// Contexto
        /// </summary>
        public string ContextName { get; set; }
        /// <summary>
        /// Id de la funcion a ejecutar en el valor
        /// </summary>
        public int? FunctionId { get; set; }
        /// <summary>
        /// Nombre de la funciones
        /// </summary>
        public string FunctionName { get; set; }
        /// <summary>
        /// valor de la funcion
        /// </summary>
        public string FunctionValue { get; set; }

        /// <summary>
        /// Texto a mostrar
        /// </summary>
        public string Text 
        {
            get
            {
                // Prefixes end in a dot, so "Customer." plus FieldValue "Name" forms
                // "Customer.Name". An unmapped or null table gives "", and the field stands alone.
                var table = GetTableText(this.TableId); 
                var tableTwo = GetTableText(this.Table2Id);
                // When ContextName is set, it goes before each operand. For example, "ctx" with
                // table Client and FieldValue "Name" gives "ctx.Customer.Name".
                var context = !string.IsNullOrWhiteSpace(this.ContextName) ? this.ContextName + "." : "";
                var sb = new StringBuilder();
                if (ConditionType == SearchConditionType.Field)
                {
                    // A field-to-field LIKE becomes a case-insensitive containment. For example,
                    // Client "Name" against Company "Name" gives
                    // "Customer.Name.ToUpper().Contains(Company.Name.ToUpper()) ", with a trailing
                    // space.
                    if (!string.IsNullOrEmpty(this.OperatorValue) && this.OperatorValue.Equals("LIKE"))
                        sb.AppendFormat("{4}{0}{1}.ToUpper().Contains({4}{2}{3}.ToUpper()) ", table, this.FieldValue, tableTwo, this.Field2Value, context);
                    else
                        sb.AppendFormat("{5}{0}{1} {2} {5}{3}{4}", table, this.FieldValue, this.OperatorValue, tableTwo, this.Field2Value, context);
                }
                else if (ConditionType == SearchConditionType.Constant)
                {
                    // The constant is inserted without quotes or parsing. For example, table Time,
                    // FieldValue "Time", operator ">" and Value "10" give "Times.Time > 10".
                    sb.AppendFormat("{4}{0}{1} {2} {3}", table, this.FieldValue, this.OperatorValue, this.Value, context);
                }
                else if (ConditionType == SearchConditionType.Change)
                {
                    // Only the field name goes inside HasChanged, after the table prefix, and the
                    // call is compared with Value. For example, Client, "Name" and "true" give
                    // "Customer.HasChanged(\"Name\") == true".
                    sb.AppendFormat("{2}{0}HasChanged(\"{1}\") == {3}", table, this.FieldValue, context, this.Value);
                }
                else
                {
                    // For LIKE, double quotes are removed from Value and the rest is upper-cased,
                    // so ab"c becomes "ABC" inside the Contains call. A null Value becomes "".
                    // Text-like field types are quoted after their double quotes are removed, so
                    // the value stays one literal.
                    if (!string.IsNullOrEmpty(this.OperatorValue) && this.OperatorValue.Equals("LIKE"))
                        sb.AppendFormat("{3}{0}{1}.ToUpper().Contains(\"{2}\") ", table, this.FieldValue, (this.Value ?? "").Replace("\"", "").ToUpper(), context);
                    else if (this.FieldType == Entities.FieldType.LongText || this.FieldType == Entities.FieldType.ShortText || this.FieldType == Entities.FieldType.File || this.FieldType == Entities.FieldType.Link)
                        sb.AppendFormat("{4}{0}{1} {2} \"{3}\"", table, this.FieldValue, this.OperatorValue, (this.Value ?? "").Replace("\"", ""), context);
                    else if (this.FieldType == Entities.FieldType.Datetime || this.FieldType == Entities.FieldType.Time || this.FieldType == Entities.FieldType.Date)
                    {
                        // Date and time values are wrapped in DateTime.Parse. The literal string
                        // "null" is left bare so that the comparison is against null.
                        if (this.Value != "null")
                            sb.AppendFormat("{4}{0}{1} {2} DateTime.Parse(\"{3}\") ", table, this.FieldValue, this.OperatorValue, this.Value, context);
                        else
                            sb.AppendFormat("{4}{0}{1} {2} {3}", table, this.FieldValue, this.OperatorValue, this.Value, context);
                    }
                    else if (FieldType == Entities.FieldType.Position)
                    {
                        // The operator id chooses whether the geofence check must be true or
                        // false, and Value is passed as its argument. Any other operator appends
                        // nothing for a position field.
                        if (this.OperatorId == (int)SearchConditionValue.LocationInside)
                            sb.AppendFormat("{2}{0}LastPositioninGeoFence({1}) == true", table, this.Value, context);
                        else if (this.OperatorId == (int)SearchConditionValue.LocationOutside)
                            sb.AppendFormat("{2}{0}LastPositioninGeoFence({1}) == false", table, this.Value, context);
                    }
                    else
                        sb.AppendFormat("{4}{0}{1} {2} {3}", table, this.FieldValue, this.OperatorValue, this.Value, context);
                }

                // The function call goes after the whole expression. For Constant it is
                // ".FunctionValue(Value2)", and for Field GetValueOrDefault() comes before it.
                // Other condition types ignore FunctionId.
                if (this.FunctionId != null)
                {
                    if (this.ConditionType == SearchConditionType.Constant)
                        sb.AppendFormat(".{0}({1})", FunctionValue, Value2);
                    else if (this.ConditionType == SearchConditionType.Field)
                        sb.AppendFormat(".GetValueOrDefault().{0}({1})", FunctionValue, Value2);
                }

                
                return sb.ToString();
            }
            set { this.text = value; }
        }

        /// <summary>
        /// Obtiene el texto para la tabla
        /// </summary>
        /// <param name="tableId"></param>
        /// <returns></returns>
        private string GetTableText(SearchConditionTable? tableId)
        {
            // Several ids share a prefix. All five time-related ids map to "Times.", the three
            // metric ids map to "Metrics.", and the four service ids map to "Accounting.". Null or
            // unlisted ids give "".
            var tableText = "";

            if (tableId == SearchConditionTable.Client)
                tableText = "Customer.";
            else if (tableId == SearchConditionTable.Company)
                tableText = "Company.";
            else if (tableId == SearchConditionTable.CI)
                tableText = "Ci.";
            else if (tableId == SearchConditionTable.Time || tableId == SearchConditionTable.Progress || tableId == SearchConditionTable.ExpectedDate || tableId == SearchConditionTable.RealDate || tableId == SearchConditionTable.Compliance)
                tableText = "Times.";
            else if (tableId == SearchConditionTable.AditionalData)
                tableText = "Fields.";
            else if (tableId == SearchConditionTable.Survey)
                tableText = "Survey.";
            else if (tableId == SearchConditionTable.Metrics || tableId == SearchConditionTable.MetricExceedsLimit || tableId == SearchConditionTable.MetricHasData)
                tableText = "Metrics.";
            else if (tableId == SearchConditionTable.ServiceCases || tableId == SearchConditionTable.ServiceCost || tableId == SearchConditionTable.ServiceEffort || tableId == SearchConditionTable.ServicePrice)
                tableText = "Accounting.";

            return tableText;
        }

        /// <summary>
        /// Obtiene el texto para la tabla
        /// </summary>
        /// <param name="tableId"></param>
        /// <returns></returns>
        private string GetTableLabel(SearchConditionTable? tableId)
        {
            // Covers only Client, Company, CI and the time ids. Every other table, including
            // Fields, Survey and Metrics, gives "", which sends Label into its branch without a
            // table.
            var tableText = "";

            if (tableId == SearchConditionTable.Client)
                tableText = "Customer";
            else if (tableId == SearchConditionTable.Company)
                tableText = "Company";
            else if (tableId == SearchConditionTable.CI)
                tableText = "Ci";
            else if (tableId == SearchConditionTable.Time || tableId == SearchConditionTable.Progress || tableId == SearchConditionTable.ExpectedDate || tableId == SearchConditionTable.RealDate || tableId == SearchConditionTable.Compliance)
                tableText = "Times";

            return tableText;
        }

        /// <summary>
        /// Obtiene el statement.
        /// </summary>
        /// <returns></returns>
        public RuleStatementInfo GetStatement()
        {
            // Builds the structured form of the same comparison that Text builds, but without
            // ContextName. Each later step may rewrite Field or Value, so the steps must run in
            // the order shown.
            var result = new RuleStatementInfo
            {
                Id = "C" + this.Id.ToString()
            };

            // This is the starting field path, which the Like, Changed and location cases below
            // wrap or replace.
            result.Field = GetTableText(this.TableId) + this.FieldValue;

            //Asigna el valor.
            if (this.ConditionType == SearchConditionType.Field)
            {
                // A field comparison uses the second table's prefix with Field2Value and is marked
                // as a Field value. Every other type takes Value unchanged and is marked as a
                // literal value.
                result.Value = GetTableText(this.Table2Id) + this.Field2Value;
                result.ValueType = Common.Entities.ConditionValueType.Field;
            }
            else
            {
                result.Value = this.Value;
                result.ValueType = Common.Entities.ConditionValueType.Value;
            }

            //Asigna el operador.
            if (this.OperatorId != null)
            {
                // Maps operator ids to ComparisonOperators. An id not listed leaves Operator at
                // its default.
                switch (this.OperatorId)
                {
                    case (int)SearchConditionValue.Equals:
                        result.Operator = ComparisonOperators.Equals;
                        break;
                    case (int)SearchConditionValue.NotEquals:
                        result.Operator = ComparisonOperators.NotEquals;
                        break;
                    case (int)SearchConditionValue.Greater:
                        result.Operator = ComparisonOperators.GreaterThan;
                        break;
                    case (int)SearchConditionValue.GreaterEquals:
                        result.Operator = ComparisonOperators.GreaterThanOrEqualTo;
                        break;
                    case (int)SearchConditionValue.Less:
                        result.Operator = ComparisonOperators.LessThan;
                        break;
                    case (int)SearchConditionValue.LessEquals:
                        result.Operator = ComparisonOperators.LessThanOrEqualTo;
                        break;
                    // Like becomes Contains on upper-cased operands. Field paths get ".ToUpper()"
                    // appended, while a literal is upper-cased now, so "abc" becomes "ABC" before
                    // any quoting below.
                    case (int)SearchConditionValue.Like:
                        result.Operator = ComparisonOperators.Contains;
                        result.Field = result.Field + ".ToUpper()";
                        if (this.ConditionType == SearchConditionType.Field)
                            result.Value = result.Value + ".ToUpper()";
                        else
                            result.Value = result.Value.ToUpper();
                        break;
                    // The whole prefixed path goes inside HasChanged, so "Customer.Name" becomes
                    // HasChanged("Customer.Name"). Text instead keeps the prefix outside the call.
                    case (int)SearchConditionValue.Changed:
                        result.Operator = ComparisonOperators.Equals;
                        result.Field = "HasChanged(\"" + result.Field + "\")";
                        break;
                    //Posiciones
                    case (int)SearchConditionValue.LocationInside:
                        // At this point result.Value holds Value, or the second field path, and
                        // becomes the geofence argument. The value is then replaced by the literal
                        // "true" here, or "false" in the next case.
                        result.Operator = ComparisonOperators.Equals;
                        result.Field = GetTableText(TableId) + "LastPositioninGeoFence(" + result.Value + ")";
                        result.Value = "true";
                        break;
                    case (int)SearchConditionValue.LocationOutside:
                        result.Operator = ComparisonOperators.Equals;
                        result.Field = GetTableText(TableId) + "LastPositioninGeoFence(" + result.Value + ")";
                        result.Value = "false";
                        break;
                    default:
                        break;
                }
            }

            //Asigna el tipo de dato.
            if (FieldType == Entities.FieldType.LongText || FieldType == Entities.FieldType.ShortText || FieldType == Entities.FieldType.File || FieldType == Entities.FieldType.Link)
            {
                // Only a Value-type condition on a text-like field is quoted. Unlike Text, inner
                // double quotes are kept, and an earlier Like has already upper-cased the content.
                if (this.ConditionType == SearchConditionType.Value)
                {
                    result.Value = "\"" + result.Value + "\"";
                }
            }
            else if (this.FieldType == Entities.FieldType.Datetime || this.FieldType == Entities.FieldType.Time || this.FieldType == Entities.FieldType.Date)
            {
                // A Value-type date is wrapped in DateTime.Parse unless it is the literal "null".
                // Constant and Field dates stay as they are.
                if (this.ConditionType == SearchConditionType.Value && result.Value != "null")
                {
                    result.Value = "DateTime.Parse(\"" + result.Value + "\")";
                }
            }

            //Asignar la funcion
            
            if (this.FunctionId != null)
            {
                // The function call is appended to the value side, not to the whole expression as
                // in Text. For example, Value "5", FunctionValue "F" and Value2 "2" give "5.F(2)".
                if (this.ConditionType == SearchConditionType.Constant)
                    result.Value = result.Value + "." + FunctionValue + "(" + Value2 + ")";
                else if (this.ConditionType == SearchConditionType.Field)
                    result.Value = result.Value + ".GetValueOrDefault()." + FunctionValue + "(" + Value2 + ")";
            }

            return result;
        }

        /// <summary>
        /// Texto a mostrar
        /// </summary>
        public string Label
        {
            get
            {
                // The label is built once and kept in the field. Later property changes do not
                // alter it until Label is set to null or whitespace, which makes the next read
                // rebuild it.
                if (string.IsNullOrWhiteSpace(this.label))
                {
                    var sb = new StringBuilder();

                    // And and Or nodes show only the connector. Without a table label, the field
                    // name, operator name and ValueName or Field2Name are shown alone. Otherwise
                    // the table label and a dot go before FieldName, and Change conditions join
                    // the operator name to the field with a dot.
                    if (this.TableId == SearchConditionTable.And)
                        sb.AppendFormat(" And ");
                    else if (this.TableId == SearchConditionTable.Or)
                        sb.AppendFormat(" Or ");
                    else if (string.IsNullOrEmpty(GetTableLabel(this.TableId)))
                        if (this.ConditionType == SearchConditionType.Field)
                            if (string.IsNullOrEmpty(GetTableLabel(this.Table2Id)))
                                sb.AppendFormat(" {0} {1} {2} ", this.FieldName, this.OperatorName, this.Field2Name);
                            else
                                sb.AppendFormat(" {0} {1} {2}.{3} ", this.FieldName, this.OperatorName, GetTableText(this.Table2Id), this.Field2Name);
                        else if (this.ConditionType == SearchConditionType.Change)
                            sb.AppendFormat(" {0}.{1} = {2}  ", this.FieldName, this.OperatorName, this.ValueName);
                        else
                            sb.AppendFormat(" {0} {1} {2} ", this.FieldName, this.OperatorName, this.ValueName);
                    else if (this.ConditionType == SearchConditionType.Field)
                        sb.AppendFormat(" {0}.{1} {2} {3}.{4} ", GetTableLabel(this.TableId), this.FieldName, this.OperatorName, GetTableText(this.Table2Id), this.Field2Name);
                    else if (this.ConditionType == SearchConditionType.Change)
                        sb.AppendFormat(" {0}.{1}.{2} = {3}", GetTableLabel(this.TableId), this.FieldName, this.OperatorName, this.ValueName);
                    else
                        sb.AppendFormat(" {0}.{1} {2} {3}", GetTableLabel(this.TableId), this.FieldName, this.OperatorName, this.ValueName);

                    // Keeps the built text so that later reads return it unchanged.
                    label = sb.ToString();
                }

                return label;
            }
            set { label = value; }
        }

        /// <summary>
        /// Crea una condicion
        /// </summary>
        /// <param name="filterOperator"></param>
        /// <param name="field"></param>
        /// <param name="fieldValueTxt"></param>
        /// <param name="conditionOperatorTxt"></param>
        /// <param name="fieldTxt"></param>
        public SearchCondition(string filterOperator, string field, string fieldValueTxt, string conditionOperatorTxt, string fieldTxt)
        {
            // Fills the operator and display fields only, so Value, TableId and ConditionType stay
            // null. Text then takes its last value branch and renders "FieldValue OperatorValue"
            // followed by an empty value.
            this.OperatorValue = filterOperator;
            this.ValueName = fieldValueTxt;
            this.OperatorName = conditionOperatorTxt;
            this.FieldName = fieldTxt;
            this.FieldValue = field;

            this.FieldValue.ToUpper().Contains("");
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filterOperator"></param>
        /// <param name="field"></param>
        /// <param name="fieldValueTxt"></param>
        /// <param name="conditionOperatorTxt"></param>
        /// <param name="fieldTxt"></param>
        /// <param name="fieldValue"></param>
        public SearchCondition(string filterOperator, string field, string fieldValueTxt, string conditionOperatorTxt, string fieldTxt, string fieldValue)
        {
            // Same as the previous constructor, but also sets Value, so Text renders "FieldValue
            // OperatorValue Value".
            this.OperatorValue = filterOperator;
            this.OperatorName = conditionOperatorTxt;
            this.FieldName = fieldTxt;
            this.ValueName = fieldValueTxt;
            this.Value = fieldValue;
            this.FieldValue = field;
        }
        /// <summary>
        /// Constructor que recibe un string y lo convierte en un filtro.
        /// </summary>
        /// <param name="query"></param>
        public SearchCondition(string query)
        {
            // Splits on single spaces and drops empty entries, then fills fields by position. For
            // example, "Name = abc" gives FieldValue "Name", OperatorValue "=" and Value "abc".
            // Words after the fifth are ignored, a value containing spaces is cut at the first
            // space, and query must not be null.
            var words = query.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            if (words.Length > 0)
                this.FieldValue = words[0];
            if (words.Length > 1)
                this.OperatorValue = words[1];
            if (words.Length > 2)
                this.Value= words[2];
            if (words.Length > 3)
                this.OperatorName = words[3];
            if (words.Length > 4)
                this.FieldName = words[4];
        }

        /// <summary>
        /// Retorna una lista de condiciones a parti de un textBox de la interfaz de ASMS.
        /// </summary>
        /// <param name="query">Consulta de los textbox de la interface de ASMS.</param>        
        /// <returns></returns>
        public static List<SearchCondition> CreateSearchConditions(string query)
        {
            var lstItems = new List<SearchCondition>();

            // Each piece between "&&" is trimmed and parsed, and empty pieces are dropped, so "a =
            // 1 && && b = 2" yields two conditions. ConditionType stays null, so each condition's
            // Text renders as "FieldValue OperatorValue Value".
            var querys = query.Split(new[] { "&&" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var itemquery in querys)
            {
                var objItem = new SearchCondition(itemquery.Trim());
                lstItems.Add(objItem);
            }

            return lstItems;
        }

        /// <summary>
        /// Retorna string con la consulta de la lista
        /// </summary>
        /// <param name="lstItem"></param>
        /// <returns></returns>
        public static string GetFilterQueryList(List<SearchCondition> lstItem)
        {
            // A null list gives "".
            string query = "";
            if (lstItem != null)
            {
                // The counter advances only for items that are added, so skipped null entries
                // leave no leading or doubled " && ". For example, [a, null, b] gives "a.Text &&
                // b.Text".
                var first = 0;
                foreach (var objItem in lstItem)
                {
                    if (objItem == null)
                        continue;

                    if (first == 0)
                    {
                        query += objItem.Text;
                    }
                    else
                    {
                        query = query + " && " + objItem.Text;
                    }
                    first++;
                }
            }

            return query;
        }

    }
}
