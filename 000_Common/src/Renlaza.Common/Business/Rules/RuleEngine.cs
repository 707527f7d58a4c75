using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using Renlaza.Common.Entities;
using Renlaza.Common.Infraestructure;
using Renlaza.Common.Interfaces;
using RuleActionTypeClass = Renlaza.ASMS.Entities.RuleActionTypeClass;

namespace Renlaza.Common.Business.Rules
{
    /// <summary>
    /// Motor de reglas de la suite: guarda las reglas y sus acciones (tablas AFW_RULES y AFW_RULES_ACTIONS) en la
    /// base de datos del contexto que recibe, con su conexión y su transacción. Al evaluar un objeto interpreta la
    /// condición de cada regla (sentencias unidas por la estructura) con System.Linq.Dynamic.Core, que solo llama
    /// métodos del objeto y de los tipos de sus propiedades, y, si se cumple, ejecuta sus acciones en orden.
    /// La clase de cada acción la nombra su tipo de acción de la plataforma (CLASS_ID de ASMS_RULES_ACTION_TYPE,
    /// <see cref="RuleActionTypeClass"/>): la acción {Clase}Action, la del producto del objeto si hay varias.
    /// </summary>
    public class RuleEngine : IRule
    {
        private static readonly ConcurrentDictionary<string, Delegate> evaluators = new ConcurrentDictionary<string, Delegate>();

        private static readonly Dictionary<ComparisonOperators, string> operators = new Dictionary<ComparisonOperators, string>
        {
            { ComparisonOperators.Equals, "==" },
            { ComparisonOperators.NotEquals, "!=" },
            { ComparisonOperators.GreaterThan, ">" },
            { ComparisonOperators.GreaterThanOrEqualTo, ">=" },
            { ComparisonOperators.LessThan, "<" },
            { ComparisonOperators.LessThanOrEqualTo, "<=" }
        };

        private readonly DbContext context;

        private readonly Dictionary<Type, RuleActionContext> actions = new Dictionary<Type, RuleActionContext>();

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="RuleEngine"/>.
        /// </summary>
        /// <param name="_context">Contexto de base de datos</param>
        public RuleEngine(DbContext _context)
        {
            context = _context;
        }

        /// <inheritdoc />
        public RuleInfo Get(int id)
        {
            return ListRules("RULE_ID = @p0", id).FirstOrDefault();
        }

        /// <inheritdoc />
        public void Create(RuleInfo item)
        {
            item.Id = Run("SELECT MAX(RULE_ID) FROM AFW_RULES", x => x.ExecuteScalar() is object max && !(max is DBNull) ? Convert.ToInt32(max) : 0) + 1;
            Execute("INSERT INTO AFW_RULES (RULE_ID, RULE_NAME, RULE_TYPE, RULE_CONTEXT_ID, RULE_PROJECT_ID, RULE_ORDER, RULE_ACTIVE, RULE_DEFINITION) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                item.Id, item.Name, item.RuleType, item.RuleContextId, item.ProjectId, item.Order, item.IsActive ? 1 : 0, JsonSerializer.Serialize(item.Definition));
        }

        /// <inheritdoc />
        public void Update(RuleInfo item)
        {
            Execute("UPDATE AFW_RULES SET RULE_NAME = @p1, RULE_TYPE = @p2, RULE_CONTEXT_ID = @p3, RULE_PROJECT_ID = @p4, RULE_ORDER = @p5, RULE_ACTIVE = @p6, RULE_DEFINITION = @p7 WHERE RULE_ID = @p0",
                item.Id, item.Name, item.RuleType, item.RuleContextId, item.ProjectId, item.Order, item.IsActive ? 1 : 0, JsonSerializer.Serialize(item.Definition));
        }

        /// <inheritdoc />
        public void Delete(int id)
        {
            RemoveActions(id);
            Execute("DELETE FROM AFW_RULES WHERE RULE_ID = @p0", id);
        }

        /// <inheritdoc />
        public void AddAction(RuleActionInfo item)
        {
            Execute("INSERT INTO AFW_RULES_ACTIONS (RUAC_RULE_ID, RUAC_ORDER, RUAC_TYPE_ID, RUAC_PARAMETERS) VALUES (@p0, @p1, @p2, @p3)",
                item.RuleId, item.Order, item.RuleActionTypeId, JsonSerializer.Serialize(item.ParameterList));
        }

        /// <inheritdoc />
        public void RemoveActions(int ruleId)
        {
            Execute("DELETE FROM AFW_RULES_ACTIONS WHERE RUAC_RULE_ID = @p0", ruleId);
        }

        /// <inheritdoc />
        public void Evaluate<T>(T context, string ruleType, int? projectId)
        {
            var rules = ListRules("RULE_TYPE = @p0 AND RULE_ACTIVE = 1", ruleType)
                .Where(x => x.ProjectId == projectId)
                .OrderBy(x => x.Order);

            foreach (var rule in rules)
            {
                if (IsTrue(GetCondition(rule.Definition), context))
                {
                    var list = Run("SELECT a.RUAC_TYPE_ID, a.RUAC_PARAMETERS, t.CLASS_ID FROM AFW_RULES_ACTIONS a LEFT JOIN ASMS_RULES_ACTION_TYPE t ON t.ID = a.RUAC_TYPE_ID WHERE a.RUAC_RULE_ID = @p0 ORDER BY a.RUAC_ORDER",
                        x => Read(x, r => new { ClassId = r.IsDBNull(2) ? 0 : Convert.ToInt32(r.GetValue(2)), Parameters = JsonSerializer.Deserialize<Dictionary<string, string>>(r.GetString(1)) }),
                        rule.Id);

                    foreach (var action in list)
                    {
                        GetAction((RuleActionTypeClass)action.ClassId, context.GetType()).Execute(context, action.Parameters);
                    }
                }
            }
        }

        /// <inheritdoc />
        public void Evaluate<T>(List<T> context, string ruleType, int? projectId)
        {
            foreach (var item in context)
            {
                Evaluate(item, ruleType, projectId);
            }
        }

        /// <summary>
        /// Consulta reglas.
        /// </summary>
        private List<RuleInfo> ListRules(string where, params object[] values)
        {
            return Run("SELECT RULE_ID, RULE_NAME, RULE_TYPE, RULE_CONTEXT_ID, RULE_PROJECT_ID, RULE_ORDER, RULE_ACTIVE, RULE_DEFINITION FROM AFW_RULES WHERE " + where,
                x => Read(x, r => new RuleInfo
                {
                    Id = Convert.ToInt32(r.GetValue(0)),
                    Name = r.IsDBNull(1) ? null : r.GetString(1),
                    RuleType = r.IsDBNull(2) ? null : r.GetString(2),
                    RuleContextId = Convert.ToInt32(r.GetValue(3)),
                    ProjectId = r.IsDBNull(4) ? (int?)null : Convert.ToInt32(r.GetValue(4)),
                    Order = r.IsDBNull(5) ? (int?)null : Convert.ToInt32(r.GetValue(5)),
                    IsActive = Convert.ToInt32(r.GetValue(6)) == 1,
                    Definition = r.IsDBNull(7) ? null : JsonSerializer.Deserialize<RuleDefinitionInfo>(r.GetString(7))
                }),
                values);
        }

        /// <summary>
        /// Texto C# de la condición: la estructura con cada sentencia (C + id) reemplazada por su comparación.
        /// </summary>
        private static string GetCondition(RuleDefinitionInfo definition)
        {
            if (definition == null || string.IsNullOrWhiteSpace(definition.Structure))
            {
                return null;
            }

            var statements = definition.Statements.ToDictionary(x => x.Id);

            return Regex.Replace(definition.Structure, @"\bC\d+\b", m =>
            {
                var statement = statements[m.Value];
                var field = "context." + statement.Field;
                var value = statement.ValueType == ConditionValueType.Field ? "context." + statement.Value : statement.Value;

                return statement.Operator == ComparisonOperators.Contains
                    ? "(" + field + ".Contains(" + value + "))"
                    : "(" + field + " " + operators[statement.Operator] + " " + value + ")";
            });
        }

        /// <summary>
        /// Evalúa una condición sobre el objeto; sin condición la regla no se cumple.
        /// </summary>
        private static bool IsTrue(string condition, object context)
        {
            if (condition == null)
            {
                return false;
            }

            var type = context.GetType();
            var evaluator = evaluators.GetOrAdd(type.FullName + "\n" + condition, x => Compile(condition, type));

            return (bool)evaluator.DynamicInvoke(context);
        }

        /// <summary>
        /// Analiza la condición como una función bool del objeto (context) y la compila; la condición solo puede
        /// llamar métodos de los tipos del objeto y de sus propiedades, además de los tipos básicos.
        /// </summary>
        private static Delegate Compile(string condition, Type type)
        {
            var config = new ParsingConfig { AllowEqualsAndToStringMethodsOnObject = true };
            config.UseDefaultDynamicLinqCustomTypeProvider(ContextTypes(type, type.Assembly, new List<Type>()), true);

            return DynamicExpressionParser.ParseLambda(config, new[] { Expression.Parameter(type, "context") }, typeof(bool), condition).Compile();
        }

        /// <summary>
        /// El tipo del objeto, sus tipos base y los tipos de sus propiedades, de su mismo ensamblado.
        /// </summary>
        private static List<Type> ContextTypes(Type type, Assembly assembly, List<Type> types)
        {
            if (type.IsArray || type.IsGenericType)
            {
                foreach (var argument in type.IsArray ? new[] { type.GetElementType() } : type.GetGenericArguments())
                {
                    ContextTypes(argument, assembly, types);
                }
            }
            else if (type.Assembly == assembly && !types.Contains(type))
            {
                types.Add(type);
                foreach (var member in type.GetProperties().Select(x => x.PropertyType).Concat(new[] { type.BaseType }).Where(x => x != null))
                {
                    ContextTypes(member, assembly, types);
                }
            }

            return types;
        }

        /// <summary>
        /// Acción de la clase indicada (una instancia por clase): {Clase}Action; si varios productos la tienen, la del
        /// producto del objeto evaluado.
        /// </summary>
        private RuleActionContext GetAction(RuleActionTypeClass actionClass, Type contextType)
        {
            var name = actionClass + "Action";
            var product = string.Join(".", contextType.Namespace.Split('.').Take(2)) + ".";
            var types = typeof(RuleActionContext).Assembly.GetTypes()
                .Where(x => x.Name == name && !x.IsAbstract && typeof(RuleActionContext).IsAssignableFrom(x))
                .ToList();
            var type = types.FirstOrDefault(x => x.Namespace.StartsWith(product)) ?? types.First();

            if (!actions.TryGetValue(type, out var action))
            {
                action = (RuleActionContext)Activator.CreateInstance(type);
                actions[type] = action;
            }

            return action;
        }

        /// <summary>
        /// Ejecuta una sentencia que no consulta.
        /// </summary>
        private void Execute(string sql, params object[] values)
        {
            Run(sql, x => x.ExecuteNonQuery(), values);
        }

        /// <summary>
        /// Lee las filas de una consulta.
        /// </summary>
        private static List<TResult> Read<TResult>(DbCommand command, Func<DbDataReader, TResult> map)
        {
            var list = new List<TResult>();

            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    list.Add(map(reader));
                }
            }

            return list;
        }

        /// <summary>
        /// Ejecuta un comando en la conexión del contexto, dentro de su transacción si hay una.
        /// </summary>
        private TResult Run<TResult>(string sql, Func<DbCommand, TResult> run, params object[] values)
        {
            var connection = context.Database.Connection;
            var opened = connection.State != ConnectionState.Open;

            if (opened)
            {
                connection.Open();
            }

            try
            {
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.Transaction = context.Database.CurrentTransaction?.UnderlyingTransaction;

                    for (int i = 0; i < values.Length; i++)
                    {
                        var parameter = command.CreateParameter();
                        parameter.ParameterName = "@p" + i;
                        parameter.Value = values[i] ?? DBNull.Value;
                        command.Parameters.Add(parameter);
                    }

                    return run(command);
                }
            }
            finally
            {
                if (opened)
                {
                    connection.Close();
                }
            }
        }
    }
}
