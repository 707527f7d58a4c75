using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Security.Permissions;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// Implementa la lógica de negocios para el administrar las integraciones
    /// </summary>
    public class Integrations : IIntegrations
    {
        #region Implementation of Dependency Injection

        #region Repositories Injection

        private readonly BaseContext context;

        /// <summary>
        /// The DAO is wrapped in Lazy, so it is only built on the first call that reads
        /// moduleIntegration. A Lazy whose factory throws reports the failure there, not in the
        /// constructor.
        /// </summary>
        private readonly Lazy<IntegrationDAO> lazyModuleIntegration;

        private IntegrationDAO moduleIntegration => lazyModuleIntegration.Value;

        #endregion Repositories Injection

        #region Constructors

        /// <summary>
        /// The PrincipalPermission demands on the methods below run before their bodies. A caller
        /// without the named role gets a SecurityException, and no transaction is started.
        /// </summary>
        public Integrations(BaseContext _context, Lazy<IntegrationDAO> _lazyModuleIntegration)
        {
            context = _context;
            lazyModuleIntegration = _lazyModuleIntegration;
        }
        #endregion Constructors

        #endregion Implementation of Dependency Injection

        /// <summary>
        /// Adiciona un item a la clase integraciones
        /// </summary>
        /// <param name="item">Objeto a adicionar</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.ExceptionPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Integrations.Add")]
        public void Add(IntegrationInfo item)
        {
            // The transaction is opened on the injected context, so the DAO's work is committed
            // only if it returns without throwing. Every exit from the using block disposes the
            // transaction.
            using (var dbContextTransaction = context.Database.BeginTransaction())
            {
                try
                {
                    moduleIntegration.Add(item);
                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    // Roll back before rethrowing so no partial write stays pending on the shared
                    // context. The bare throw keeps the original exception and stack trace for the
                    // exception-handling policy.
                    dbContextTransaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Borra un objeto de la clase integraciones
        /// </summary>
        /// <param name="id">Identificador del objeto</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.ExceptionPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Integrations.Delete")]
        public void Delete(int id)
        {
            // Same pattern as Add: commit only after the DAO delete returns, and roll back and
            // rethrow on any exception.
            using (var dbContextTransaction = context.Database.BeginTransaction())
            {
                try
                {
                    moduleIntegration.Delete(id);
                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    dbContextTransaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Devuelve un objeto de la clase integraciones
        /// </summary>
        /// <param name="id">identificador del objeto</param>
        /// <returns>objeto solicitado</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.ExceptionPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Integrations.GetObject")]
        public IntegrationInfo GetObject(int id)
        {
            return moduleIntegration.GetObject(id);
        }

        /// <summary>
        /// Devuelve un objeto de tipo integracion, recibiendo como parametro el usuario y el tipo de objetos que se está consultando
        /// </summary>
        /// <param name="userId">Id del usuario</param>
        /// <param name="type">Tipo de objeto consultado</param>
        /// <returns>Una integracion</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.ExceptionPolicy)]
        public IntegrationInfo GetbyUser(int userId, RenlazaType type)
        {
            return moduleIntegration.GetbyUser(userId, type);
        }

        /// <summary>
        /// Actualiza un item de la clase integraciones
        /// </summary>
        /// <param name="item">Objeto a actualizar</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.ExceptionPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Integrations.Update")]
        public void Update(IntegrationInfo item)
        {
            // Unlike Add and Delete, this opens no explicit transaction, so the DAO call alone
            // decides how the change is saved.
            moduleIntegration.Update(item);
        }

        /// <summary>
        /// Lista todos los items de la clase integraciones
        /// </summary>
        /// <returns>Una lista de integraciones</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.ExceptionPolicy)]
        public List<IntegrationInfo> List()
        {
            return moduleIntegration.List();
        }

        /// <summary>
        /// Lista todos los items de la clase integraciones por tipo
        /// </summary>
        /// <returns>Una lista de integraciones</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.ExceptionPolicy)]
        public List<IntegrationInfo> ListbyType(RenlazaType type)
        {
            return moduleIntegration.ListbyType(type);
        }

        /// <summary>
        /// Busca un texto en la clase integraciones
        /// </summary>
        /// <param name="text">Texto a buscar</param>
        /// <returns>Una lista de integraciones</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.ExceptionPolicy)]
        public List<IntegrationInfo> Search(string text)
        {
            return moduleIntegration.Search(text);
        }

        /// <summary>
        /// Busca un texto en la clase integraciones, con filtro de tipo
        /// </summary>
        /// <param name="text">Texto a buscar</param>
        /// <param name="type">Tipo de objeto buscado</param>
        /// <returns>Una lista de integraciones</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.ExceptionPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Integrations.List")]
        public List<IntegrationInfo> SearchbyType(string text, RenlazaType type)
        {
            return moduleIntegration.SearchbyType(text, type);
        }
    }
}
