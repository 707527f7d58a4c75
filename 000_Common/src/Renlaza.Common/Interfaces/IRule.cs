using System.Collections.Generic;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Interfaces
{
    /// <summary>
    /// Motor de reglas: guarda las reglas y sus acciones y las evalua sobre un objeto; cuando la condicion
    /// de una regla se cumple ejecuta sus acciones (RuleActionContext.Execute con el objeto y los parametros).
    /// </summary>
    public interface IRule
    {
        /// <summary>
        /// Obtiene una regla.
        /// </summary>
        /// <param name="id">Identificador</param>
        /// <returns>Regla</returns>
        RuleInfo Get(int id);

        /// <summary>
        /// Crea una regla (asigna su identificador).
        /// </summary>
        /// <param name="item">Regla</param>
        void Create(RuleInfo item);

        /// <summary>
        /// Actualiza una regla.
        /// </summary>
        /// <param name="item">Regla</param>
        void Update(RuleInfo item);

        /// <summary>
        /// Elimina una regla.
        /// </summary>
        /// <param name="id">Identificador</param>
        void Delete(int id);

        /// <summary>
        /// Agrega una accion a una regla.
        /// </summary>
        /// <param name="item">Accion</param>
        void AddAction(RuleActionInfo item);

        /// <summary>
        /// Quita todas las acciones de una regla.
        /// </summary>
        /// <param name="ruleId">Regla</param>
        void RemoveActions(int ruleId);

        /// <summary>
        /// Evalua las reglas activas de un tipo sobre un objeto y ejecuta las acciones de las que se cumplen.
        /// </summary>
        /// <typeparam name="T">Tipo del objeto</typeparam>
        /// <param name="context">Objeto</param>
        /// <param name="ruleType">Tipo de regla</param>
        /// <param name="projectId">Proyecto</param>
        void Evaluate<T>(T context, string ruleType, int? projectId);

        /// <summary>
        /// Evalua las reglas activas de un tipo sobre cada objeto de una lista.
        /// </summary>
        /// <typeparam name="T">Tipo de los objetos</typeparam>
        /// <param name="context">Objetos</param>
        /// <param name="ruleType">Tipo de regla</param>
        /// <param name="projectId">Proyecto</param>
        void Evaluate<T>(List<T> context, string ruleType, int? projectId);
    }
}
