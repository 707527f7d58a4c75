using System;
using System.Collections.Generic;
using Renlaza.QUAMELIO.Entities;

namespace Renlaza.QUAMELIO.Interfaces
{
    /// <summary>
    /// Cost Model Interface
    /// </summary>
    public interface ICostModels
    {
        /// <summary>
        /// Adds a new object with the provided values.
        /// </summary>        
        /// <param name="item">CostModelInfo</param>
        void Add(CostModelInfo item);

        /// <summary>
        /// Adds a new object with the provided values.
        /// </summary>        
        /// <param name="item">CostModelDetailInfo</param>
        void AddDetail(CostModelDetailInfo item);

        /// <summary>
        /// Updates an object's values provided.
        /// </summary>        
        /// <param name="item">CostModelInfo</param>        
        void Update(CostModelInfo item);

        /// <summary>
        /// Updates an object's values provided.
        /// </summary>        
        /// <param name="item">CostModelDetailInfo</param>        
        void UpdateDetail(CostModelDetailInfo item);

        /// <summary>
        /// Deletes a cost model
        /// </summary>
        /// <param name="modelId">Identity cost Model</param>
        void Delete(int modelId);

        /// <summary>
        /// Deletes a cost model detail
        /// </summary>
        /// <param name="identity">Identity cost Model Detail</param>
        void DeleteDetail(int identity);

        /// <summary>
        /// Gets a object CostModelEntity from the DB
        /// </summary>
        /// <param name="modelid">Identity of cost model</param>
        /// <returns>CostModelInfo</returns>
        CostModelInfo GetObject(int modelid);

        /// <summary>
        /// Gets a object CostModelDetailEntity from the DB
        /// </summary>
        /// <param name="modelid">Identity of cost model detail</param>
        /// <returns>CostModelDetailInfo</returns>
        CostModelDetailInfo GetDetail(int modelid);

        /// <summary>
        /// Returns a List of CostModelInfo objects
        /// depending on the filters passed as parameters
        /// </summary>
        /// <returns>List of CostModelInfo</returns>
        List<CostModelInfo> ListbyProject(int projectId);

        /// <summary>
        /// Returns a List of CostModelInfo objects
        /// depending on the filters passed as parameters
        /// </summary>
        /// <param name="text">Text to search</param>
        /// <param name="projectId">Project Identifier.</param>
        /// <returns>List of CostModelInfo</returns>
        List<CostModelInfo> SearchbyProject(string text, int projectId);

        /// <summary>
        /// Returns a List of CostModelDetailInfo objects
        /// depending on the filters passed as parameters
        /// </summary>
        /// <returns>List of CostModelDetailInfo</returns>
        List<CostModelDetailInfo> ListbyModel(int modelId, CostModelDetailType type);

        /// <summary>
        /// Returns a List of CostModelDetailInfo objects
        /// depending on the filters passed as parameters
        /// </summary>
        /// <returns>List of CostModelDetailInfo</returns>
        List<CostModelDetailInfo> ListbyModel(int modelId, CostModelDetailType type, CostModelType modelType,
            CostModelItemType itemType);

        /// <summary>
        /// Calculate the cost of the item passed as a parameter.
        /// </summary>
        /// <param name="item">ItemInfo</param>
        /// <param name="accounting">Accounting</param>
        void Calculate(ItemInfo item, ItemAccountingInfo accounting);

        /// <summary>
        /// Calculate the cost of the item passed as a parameter.
        /// </summary>
        /// <param name="item">ItemInfo</param>
        /// <param name="now">date</param>
        void AddAcounting(ItemInfo item, DateTime now);
    }
}
