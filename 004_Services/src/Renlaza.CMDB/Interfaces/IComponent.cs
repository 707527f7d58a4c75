namespace Renlaza.CMDB.Interfaces
{
    using System.Collections.Generic;
    using Renlaza.CMDB.Entities;

    /// <summary>
    /// Interface using to contract methods using to CComponent
    /// </summary>
    public interface IComponent
    {
        /// <summary>
        /// Add a new component
        /// </summary>
        /// <param name="component">The component to add</param>
        void Add(ComponentInfo component);

        /// <summary>
        /// Update the information of the CI
        /// </summary>
        /// <param name="component">The component to update</param>
        void Update(ComponentInfo component);

        /// <summary>
        /// Delete the component.
        /// </summary>
        /// <param name="componentId">The identifier component</param>
        void Delete(int componentId);

        /// <summary>
        /// Get component.
        /// </summary>
        /// <param name="componentId">The identifier component</param>
        /// <returns>The component</returns>
        ComponentInfo Get(int componentId);

        /// <summary>
        /// Get the list of components by CI 
        /// </summary>
        ///<param name="ciId">The identifier CI</param>
        ///<param name="closed">The record is closed</param>
        /// <returns>The list of components getted</returns>
        List<ComponentInfo> ListbyCI(int ciId, bool closed = false);

        /// <summary>
        /// Get the list of components
        /// </summary>
        ///<param name="baseLineId">The identifier baseLine</param>
        ///<param name="ciId">The identifier CI</param>
        /// <returns>The list of components getted</returns>
        List<ComponentInfo> ListbyBaseLine(int baseLineId, int ciId);
    }

    /// <summary>
    /// Component depreciation interface
    /// </summary>
    /// <remarks>Los métodos que aquí se relacionan están planteados para trabajar con el tipo de entidad <see cref="Renlaza.CMDB.Entities.CIInfo"/>
    /// los cuales deben ser de tipo hardware completamente instanciado tanto para depreciación mensual como anual.
    /// Si se quiere calcular la depreciación de varios activos hardware, se debe consumir desde ciclo while completo
    /// </remarks>
    public interface IDepreciation
    {
        /// <summary>
        /// Meets the components valued monthly list
        /// </summary>
        /// <param name="item">The configuration item type hardware</param>
        /// <returns>List <see cref="DepreciationInfo"/></returns>
        List<DepreciationInfo> ListMonthly(CIInfo item);

        /// <summary>
        /// Reaching the list valued components in time
        /// </summary>
        /// <param name="item">The configuration item type hardware</param>
        /// <returns>List <see cref="DepreciationInfo"/></returns>
        List<DepreciationInfo> ListAnnual(CIInfo item);
    }
}
