/*
 * Data access for process instances. Its only addition deletes by key, passing an entity with just
 * the Id set to the inherited Delete.
 */
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Access
{
    public class ProcessInstanceDAO : BaseDAO<ProcessInstanceInfo, BaseContext>
    {

        public ProcessInstanceDAO(BaseContext context)
               : base(context)
        { }

        public void Delete(int id)
        {
            Delete(new ProcessInstanceInfo()
            {
                Id = id
            });
        }

    }
}
