using Renlaza.ASMS.Entities;
using System.Collections.Generic;

namespace Renlaza.QUAMELIO.Interfaces
{
    /// <summary>
    /// Consulta y asociación de empresas (clientes y proveedores) a los proyectos
    /// </summary>
    public interface ICompanies
    {
        /// <summary>
        /// Busca las empresas de un tipo que no están asociadas al proyecto
        /// </summary>
        /// <param name="filter">Texto a buscar</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="type">Tipo de empresa (Company o Provider)</param>
        /// <returns>Lista de empresas</returns>
        List<CompanyInfo> SearchnoProject(string filter, int projectId, RenlazaType type);

        /// <summary>
        /// Asocia una empresa a un proyecto
        /// </summary>
        /// <param name="companyId">Identificador de la empresa</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="type">Tipo de empresa (Company o Provider)</param>
        void AddProject(int companyId, int projectId, RenlazaType type);

        /// <summary>
        /// Lista todas las empresas cliente de un proyecto
        /// </summary>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <returns>Lista de empresas</returns>
        List<CompanyInfo> ListAllCompanybyProject(int projectId);

        /// <summary>
        /// Lista todos los proveedores de un proyecto
        /// </summary>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <returns>Lista de proveedores</returns>
        List<CompanyInfo> ListAllProviderbyProject(int projectId);

        /// <summary>
        /// Busca las empresas de un cliente en un proyecto
        /// </summary>
        /// <param name="filter">Texto a buscar</param>
        /// <param name="clientId">Identificador del cliente</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <returns>Lista de empresas</returns>
        List<CompanyInfo> SearchCompanybyClient(string filter, int clientId, int projectId);
    }
}
