namespace Renlaza.ASMS.Data.Access
{
    using System.Collections.Generic;
    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Entities;

    /// <summary>
    /// Servicios de CostCenterProject
    /// </summary>
    public class CostCenterProjectDAO : BaseDAO<CostCenterProjectInfo, BaseContext>
    {
        public CostCenterProjectDAO(BaseContext context) : base(context) { }

        /// <summary>
        /// Creacion de CostCenterProject
        /// </summary>
        /// <param name="costcenterId">Id Costcenter</param>
        /// <param name="projectId">Id Project</param>
        public void Add(int costcenterId, int projectId)
        {
            // Both ids are passed on unchecked, so duplicate pairs and unknown ids reach the base
            // Add.
            this.Add(new CostCenterProjectInfo { CostcenterId = costcenterId, ProjectId = projectId });
        }

        /// <summary>
        /// Eliminacion de CostCenterProject
        /// </summary>
        /// <param name="costcenterId">Id CostCenter</param>
        public void Delete(int costcenterId, int projectId)
        {
            // Only the two ids are set, and other members keep their defaults.
            this.Delete(new CostCenterProjectInfo { CostcenterId = costcenterId, ProjectId = projectId });
        }

        /// <summary>
        /// Metodo para obtener los CostCeter por Project.
        /// </summary>
        /// <param name="projectId">Id del project</param>
        /// <returns>Listado de CostCeter</returns>
        public List<CostCenterProjectInfo> ListbyProject(int projectId)
        {
            // Matches on the project id alone, so it returns links from every cost center to this
            // project, one entry per link row.
            return this.List(x => x.ProjectId == projectId);
        }
    }
}
