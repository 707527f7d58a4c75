/*
 * Links companies to projects per type, building ProjectCompanyInfo rows from the three ids and
 * passing them to the base Add and Delete.
 */
namespace Renlaza.ASMS.Data.Access
{
    using Context;
    using Entities;

    public class ProjectCompanyDAO : BaseDAO<ProjectCompanyInfo, BaseContext>
    {
        public ProjectCompanyDAO(BaseContext context) : base(context)
        {
        }        

        /// <summary>
        /// The RenlazaType is stored as its int value in TypeId. Delete fills the same three fields
        /// to identify the row.
        /// </summary>
        public void Add(int companyId, int projectId, RenlazaType type)
        {
            Add(new ProjectCompanyInfo()
            {
                CompanyId = companyId,
                ProjectId = projectId,
                TypeId = (int)type
            });
        }

        public void Delete(int companyId, int projectId, RenlazaType type)
        {
            Delete(new ProjectCompanyInfo()
            {
                CompanyId = companyId,
                ProjectId = projectId,
                TypeId = (int)type
            });
        }
    }
}
