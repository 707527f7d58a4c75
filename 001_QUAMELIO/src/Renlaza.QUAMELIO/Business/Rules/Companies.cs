using System;
using System.Collections.Generic;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.Common.Exceptions;

namespace Renlaza.QUAMELIO.Business.Rules
{
    /// <summary>
    /// Empresas (clientes y proveedores) de los proyectos, como las usan los casos.
    /// </summary>
    public class Companies : Interfaces.ICompanies
    {
        #region Variables

        /// <summary>
        /// Contexto de datos
        /// </summary>
        private readonly QUAMELIOContext context;

        /// <summary>
        /// Modulo de empresas
        /// </summary>
        private readonly Lazy<CompanyDAO> lazyModuleCompany;

        /// <summary>
        /// Modulo de empresas de los proyectos
        /// </summary>
        private readonly Lazy<ProjectCompanyDAO> lazyModuleProjectCompany;

        /// <summary>
        /// Modulo de empresas
        /// </summary>
        private CompanyDAO moduleCompany { get { return this.lazyModuleCompany.Value; } }

        /// <summary>
        /// Modulo de empresas de los proyectos
        /// </summary>
        private ProjectCompanyDAO moduleProjectCompany { get { return this.lazyModuleProjectCompany.Value; } }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_context">Contexto de datos</param>
        /// <param name="_lazyModuleCompany">Modulo de empresas</param>
        /// <param name="_lazyModuleProjectCompany">Modulo de empresas de los proyectos</param>
        public Companies(QUAMELIOContext _context, Lazy<CompanyDAO> _lazyModuleCompany, Lazy<ProjectCompanyDAO> _lazyModuleProjectCompany)
        {
            this.context = _context;
            this.lazyModuleCompany = _lazyModuleCompany;
            this.lazyModuleProjectCompany = _lazyModuleProjectCompany;
        }

        /// <summary>
        /// Busca las empresas de un tipo que no están asociadas al proyecto
        /// </summary>
        /// <param name="filter">Texto a buscar</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="type">Tipo de empresa (Company o Provider)</param>
        /// <returns>Lista de empresas</returns>
        [ExceptionCallHandler(PolicyType.BusinessRule)]
        public List<CompanyInfo> SearchnoProject(string filter, int projectId, RenlazaType type)
        {
            return this.moduleCompany.SearchnoProject(filter, type, projectId);
        }

        /// <summary>
        /// Asocia una empresa a un proyecto
        /// </summary>
        /// <param name="companyId">Identificador de la empresa</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="type">Tipo de empresa (Company o Provider)</param>
        [ExceptionCallHandler(PolicyType.BusinessRule)]
        public void AddProject(int companyId, int projectId, RenlazaType type)
        {
            this.moduleProjectCompany.Add(companyId, projectId, type);
        }

        /// <summary>
        /// Lista todas las empresas cliente de un proyecto, activas o no
        /// </summary>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <returns>Lista de empresas</returns>
        [ExceptionCallHandler(PolicyType.BusinessRule)]
        public List<CompanyInfo> ListAllCompanybyProject(int projectId)
        {
            return this.moduleCompany.ListbyProject(projectId, false, RenlazaType.Company);
        }

        /// <summary>
        /// Lista todos los proveedores de un proyecto, activos o no
        /// </summary>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <returns>Lista de proveedores</returns>
        [ExceptionCallHandler(PolicyType.BusinessRule)]
        public List<CompanyInfo> ListAllProviderbyProject(int projectId)
        {
            return this.moduleCompany.ListbyProject(projectId, false, RenlazaType.Provider);
        }

        /// <summary>
        /// Busca, entre las empresas cliente del proyecto, las del cliente (usuario)
        /// </summary>
        /// <param name="filter">Texto a buscar</param>
        /// <param name="clientId">Identificador del cliente</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <returns>Lista de empresas</returns>
        [ExceptionCallHandler(PolicyType.BusinessRule)]
        public List<CompanyInfo> SearchCompanybyClient(string filter, int clientId, int projectId)
        {
            return this.moduleCompany.SearchbyUser(filter, RenlazaType.Company, projectId, clientId);
        }
    }
}
