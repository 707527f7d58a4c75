using System;
using System.Collections.Generic;
using System.IO;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface for CostCenter managent
    /// </summary>
    public interface ICostCenters
    {            
        /// <summary>
        /// Add a costcenter
        /// </summary>
        /// <param name="item">costcenter </param>
        /// <param name="projectId">projectId </param>
        void Add(CostCenterInfo item, int? projectId = null);      

        /// <summary>
        /// Get a cost center
        /// </summary>
        /// <param name="id">item id</param>
        /// <returns> item </returns>
        CostCenterInfo GetObject(int id);

        /// <summary>
        /// Get a cost center by code
        /// </summary>
        /// <param name="code">item code</param>     
        /// <param name="projectId">Project Id</param>     
        /// <returns> item </returns>
        CostCenterInfo GetbyCode(string code, int projectId);

        /// <summary>
        /// Update a costcenter
        /// </summary>
        /// <param name="item">costcenter info </param>
        void Update(CostCenterInfo item);

        /// <summary>
        /// Update a costcenter
        /// </summary>
        /// <param name="list">list </param>
        /// <param name="stardate">start date</param>
        /// <param name="enddate">end date</param>
        /// <param name="projectId">projectId</param>
        /// <param name="type">type</param>
        void Update(List<CostYearInfo> list, DateTime stardate, DateTime enddate, int projectId,  CostType type);

        /// <summary>
        /// Delete a costcenter
        /// </summary>
        /// <param name="costcenterId">costcenter id</param>
        /// <param name="projectId">project id</param>
        void Delete(int costcenterId, int? projectId = null);

        /// <summary>
        /// List all cost center
        /// </summary>
        /// <param name="type">Cost Center Type</param>
        /// <returns>List</returns>
        List<CostCenterInfo> List(CostCenterType type = CostCenterType.Cost);

        /// <summary>
        /// list by projectId
        /// </summary>
        /// <param name="projectId"> project id</param>
        /// <param name="type">Cost Center Type</param>
        /// <returns>List</returns>
        List<CostCenterInfo> ListbyProject(int projectId, CostCenterType type = CostCenterType.Cost);

        /// <summary>
        /// Search other cost center
        /// </summary>
        /// <param name="filter">FilterText</param>
        /// <returns>List</returns>
        List<CostCenterInfo> ListSearch(string filter);

        /// <summary>
        /// Search all cost center
        /// </summary>
        /// <param name="filter">FilterText</param>
        /// <returns>List</returns>
        List<CostCenterInfo> Search(string filter);

        /// <summary>
        /// Search all cost center
        /// </summary>
        /// <param name="filter">FilterText</param>
        /// <param name="projectId">project id</param>
        /// <param name="type">type</param>
        /// <returns>List</returns>
        List<CostCenterInfo> Search(string filter, int projectId, CostCenterType type = CostCenterType.Cost);

        /// <summary>
        /// Search all cost center no project
        /// </summary>
        /// <param name="filter">FilterText</param>
        /// <param name="projectId">project id</param>
        /// <returns>List cost center</returns>      
        List<CostCenterInfo> SearchnoProject(string filter, int projectId);

        /// <summary>
        /// Search all cost center by project
        /// </summary>
        /// <param name="filter">FilterText</param>
        /// <param name="projectId">project id</param>
        /// <returns>List cost center</returns>
        List<CostCenterInfo> SearchbyProject(string filter, int projectId);

        /// <summary>
        /// Add cost center project
        /// </summary>
        /// <param name="costcenterId"> costCenter </param>
        /// <param name="projectId"> projectId </param>
        void AddProject(int costcenterId, int projectId);

        /// <summary>
        /// Delete cost center project
        /// </summary>
        /// <param name="costcenterId"> costCenter </param>
        /// <param name="projectId"> projectId </param>
        void DeleteProject(int costcenterId, int projectId);

        /// <summary>
        /// List by item
        /// </summary>
        /// <param name="itemId">item id</param>
        /// <param name="itemType">item type</param>
        /// <returns>list</returns>
        List<CostCenterItemInfo> ListbyItem(int itemId, RenlazaType itemType);

        /// <summary>
        /// Update a cost center item
        /// </summary>
        /// <param name="item">item</param>
        /// <param name="itemValue">item value</param>
        /// <param name="startDate">start date</param>
        /// <param name="itemName"> item Name</param>
        void UpdateItem(CostCenterItemInfo item, decimal? itemValue, DateTime? startDate, string itemName);

        /// <summary>
        /// Delete a cost center item
        /// </summary>
        /// <param name="item">item</param>
        void DeleteItem(CostCenterItemInfo item);
        
        /// <summary>
        /// Add a cost center item
        /// </summary>
        /// <param name="item">item</param> 
        /// <param name="itemValue">item value</param>
        /// <param name="startDate">start date</param>
        /// <param name="itemName"> item Name</param>
        void AddItem(CostCenterItemInfo item, decimal? itemValue, DateTime? startDate, string itemName);

        /// <summary>
        /// Add cost
        /// </summary>
        /// <param name="cost">cost informaction</param>     
        void AddCost(CostInfo cost);

        /// <summary>
        /// Add cost
        /// </summary>
        /// <param name="cost">cost informaction</param> 
        /// <param name="now">Time now</param>
        void AddCost(CostInfo cost, DateTime now);

        /// <summary>
        /// Update cost
        /// </summary>
        /// <param name="cost">cost informaction</param>     
        void UpdateCost(CostInfo cost);

        /// <summary>
        /// Delete a cost
        /// </summary>
        /// <param name="costId">cost id</param>
        void DeleteCost(int costId);

        /// <summary>
        /// Get a cost
        /// </summary>
        /// <param name="costId">cost id</param>
        /// <returns>cost</returns>
        CostInfo GetCost(int costId);

        /// <summary>
        /// List by cost center
        /// </summary>
        /// <param name="costCenterId">CostCenter</param>
        /// <param name="stardate">start date</param>
        /// <param name="enddate">end date</param>
        /// <param name="type">type</param>
        /// <returns>list</returns>
        List<CostInfo> ListbyCostCenter(int costCenterId, DateTime stardate, DateTime enddate, CostType type);

        /// <summary>
        /// List by cost center year
        /// </summary>
        /// <param name="costCenterId">Cost center id</param>
        /// <returns>list</returns>
        List<CostYearInfo> ListbyYear(int? costCenterId, DateTime stardate, DateTime enddate, int projectId, CostType type);

        /// <summary>
        /// Update by item
        /// </summary>
        /// <param name="itemId">item id</param>
        /// <param name="ItemType">item type</param>
        /// <param name="itemValue">item value </param>
        /// <param name="itemName">item name</param>
        /// <param name="startDate">start date</param>
        void UpdatebyItem(int itemId, RenlazaType ItemType, decimal? itemValue, string itemName, DateTime? startDate);

        /// <summary>
        /// Delete by item
        /// </summary>
        /// <param name="itemId">item id</param>
        /// <param name="ItemType">item type</param>
        void DeletebyItem(int itemId, RenlazaType ItemType);

        /// <summary>
        /// Import a costs
        /// </summary>
        /// <param name="input">input file</param>
        void ImportCosts(Stream input);

        /// <summary>
        /// Export a costs
        /// </summary>
        /// <param name="costCenterIds">cost center ids</param>
        /// <param name="stardate">start date</param>
        /// <param name="enddate">end date</param>
        /// <param name="type">type</param>
        /// <param name="output">output file</param>
        void ExportCosts(int[] costCenterIds, DateTime stardate, DateTime enddate, CostType type, Stream output);
    }
}
