using System;
using System.Collections.Generic;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface for contract managent
    /// </summary>
    public interface IContract
    {
        /// <summary>
        /// Get a contract
        /// </summary>
        /// <param name="contractId">contractId</param>
        /// <returns>contract</returns>
        ContractInfo Get(int contractId);

        /// <summary>
        /// List  contracts
        /// </summary>
        /// <returns>list contract</returns>
        List<ContractInfo> List();
        
        /// <summary>
        /// Add a contract
        /// </summary>
        /// <param name="contract">contract</param>
        /// <param name="projectId">projectId</param>
        void Add(ContractInfo contract, int? projectId = null);

        /// <summary>
        /// Update a contract
        /// </summary>
        /// <param name="contract">contract </param>
        void Update(ContractInfo contract);

        /// <summary>
        /// Delete a contract
        /// </summary>
        /// <param name="contractId">contractId</param>
        /// <param name="projectId">projectId</param>
        void Delete(int contractId, int? projectId = null);

        /// <summary>
        /// List by contractId
        /// </summary>
        /// <returns>list contract</returns>
        List<ContractInfo> ListbyContract(int contractId, RenlazaType type);

        /// <summary>
        /// List searching
        /// </summary>
        /// <param name="lstItem">list of founders</param>
        /// <returns>list</returns>
        List<ContractInfo> ListSearch(List<SearchCondition> lstItem);

        /// <summary>
        /// List searching
        /// </summary>
        /// <param name="lstItem">list of founders</param>
        /// <returns>list</returns>
        List<ContractInfo> ListSearchAll(List<SearchCondition> lstItem);

        /// <summary>
        /// List by document relations
        /// </summary>
        /// <param name="documentId">document id</param>
        /// <param name="typeId">type id</param>
        /// <returns>List by document</returns>
        List<ContractInfo> ListbyOtherDocs(int documentId, int typeId);

        /// <summary>
        /// List by projectId
        /// </summary>
        /// <param name="projectId">project id</param>
        /// <param name="type"> type </param>
        /// <returns>list</returns>
        List<ContractInfo> ListByProject(int projectId, RenlazaType type);

        /// <summary>
        /// List to expiry contracts
        /// </summary>
        /// <returns>contracts</returns>
        List<ContractInfo> ListToExpiry(int projectId);

        /// <summary>
        /// Delete contracts
        /// </summary>
        /// <param name="parentId">parentId</param>
        /// <param name="childId">childId</param>
        void DeleteContract(int parentId, int childId);

        /// <summary>
        /// Add Contracts
        /// </summary>
        /// <param name="parentId">parent id</param>
        /// <param name="childId">child id</param>
        void AddContract(int parentId, int childId);

        /// <summary>
        /// Add a contract
        /// </summary>
        /// <param name="contractId">contract </param>
        /// <param name="projectId">project</param>
        void AddProject(int contractId, int projectId);

        /// <summary>
        /// list by Provider
        /// </summary>
        /// <param name="providerId">provider</param>
        /// <param name="projectId">projectId</param>
        /// <returns>list</returns>
        List<ContractInfo> ListByProvider(int providerId, int projectId);

        /// <summary>
        /// Delete a contract project
        /// </summary>
        /// <param name="contractId">contract id</param>
        /// <param name="projectId">projectId id</param>
        void DeleteProject(int contractId, int projectId);

        /// <summary>
        /// List by sla
        /// </summary>        
        /// <param name="slaId">sla</param>
        /// <param name="type">type sla</param>
        /// <param name="closed">close</param>
        /// <returns>list ci</returns>
        List<ContractInfo> ListbySLA(int slaId, RenlazaType type, bool closed = false);

        /// <summary>
        /// Add contract sla
        /// </summary>
        /// <param name="slaId">sla id</param>
        /// <param name="contractId">contract id</param>           
        void AddSla(int slaId, int contractId);

        /// <summary>
        /// Delete contract sla
        /// </summary>
        /// <param name="slaId">sla id</param>
        /// <param name="contractId">contract id</param>    
        void DeleteSla(int slaId, int contractId);

        /// <summary>
        /// Search all contracts no sla
        /// </summary>
        /// <param name="filter">text to search</param>        
        /// <param name="projectId">project id</param>
        /// <param name="type">type</param>
        /// <param name="slaId">sla id</param>     
        /// <returns>list</returns>
        List<ContractInfo> SearchnoSLA(string filter, int projectId, int slaId, RenlazaType type);


        /// <summary>
        /// List by service catalog 
        /// </summary>        
        /// <param name="serviceId">service</param>
        /// <param name="type">type service</param>
        /// <param name="closed">close</param>
        /// <returns>list</returns>
        List<ContractInfo> ListbyService(int serviceId, RenlazaType type, bool closed = false);

        /// <summary>
        /// Add contract Service
        /// </summary>
        /// <param name="serviceId"> service id</param>
        /// <param name="contractId"> contract id</param>           
        void AddService(int serviceId, int contractId);

        /// <summary>
        /// Delete contract service
        /// </summary>
        /// <param name="serviceId"> service id</param>
        /// <param name="contractId"> contract id</param>  
        void DeleteService(int serviceId, int contractId);

        /// <summary>
        /// Search all contracts no service
        /// </summary>
        /// <param name="filter">text to search</param>
        /// <param name="projectId">project id</param>     
        /// <param name="type">type</param>
        /// <param name="serviceId">service id</param>    
        /// <returns>list</returns>
        List<ContractInfo> SearchnoService(string filter, int projectId, int serviceId, RenlazaType type);

        /// <summary>
        /// Search all contracts less ids
        /// </summary>
        /// <param name="filter">text to search</param>        
        /// <returns>list</returns>
        List<ContractInfo> ListSearch(string filter);

        /// <summary>
        /// Search all contracts
        /// </summary>
        /// <param name="filter">text to search</param>       
        /// <returns>list</returns>
        List<ContractInfo> Search(string filter);

        /// <summary>
        /// Search all contracts no project
        /// </summary>
        /// <param name="filter">text to search</param>
        /// <param name="projectId">project id</param>
        /// <returns>list</returns>        
        List<ContractInfo> SearchnoProject(string filter, int projectId, RenlazaType type);

        /// <summary>
        /// Search all contracts by project
        /// </summary>
        /// <param name="filter">text to search</param>
        /// <param name="projectId">project id</param>
        /// <param name="type">type</param>
        /// <returns>list</returns>        
        List<ContractInfo> SearchbyProject(string filter, int projectId, RenlazaType type);

        /// <summary>
        /// Search all contracts no contract
        /// </summary>
        /// <param name="filter">text to search</param>        
        /// <param name="projectId">project id</param>
        /// <param name="contractId">contract id</param>
        /// <param name="type">type</param>
        /// <returns>list</returns>
        List<ContractInfo> SearchnoContract(string filter, int projectId, int contractId, RenlazaType type);

        /// <summary>
        /// Delete CI contract
        /// </summary>
        /// <param name="ciId">ci id</param>
        /// <param name="contractId">contract id</param>    
        void DeleteCi(int ciId, int contractId);

        /// <summary>
        /// list by Ci
        /// </summary>
        /// <param name="ciId">ci id </param>
        /// <param name="type">ci type </param>
        /// <param name="closed">open or close</param>
        /// <returns>list</returns>
        List<ContractInfo> ListbyCi(int ciId, RenlazaType type, bool closed = false);

        /// <summary>
        /// Add contract Ci
        /// </summary>
        /// <param name="ciId">ci id</param>
        /// <param name="contractId">contract id</param>            
        void AddCi(int ciId, int contractId);


        /// <summary>
        /// list con hitos pendietes 
        /// </summary>
        /// <param name="now">time now</param>
        /// <returns>list</returns>
        List<ContractInfo> ListPending(DateTime now);

        /// <summary>
        /// Search all contracts no ci
        /// </summary>
        /// <param name="filter">text to search</param>              
        /// <param name="projectId">project id</param>
        /// <param name="ciId">ci id</param>
        /// <param name="type">type</param>
        /// <returns>list</returns>
        List<ContractInfo> SearchnoCi(string filter, int projectId, int ciId, RenlazaType type);
    }
}
