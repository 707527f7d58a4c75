/*
 * Checks that CostModelDAO.SearchbyProject filters cost models by project and by a name fragment,
 * and returns them ordered by name.
 */
using System.Linq;
using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Xunit;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    public class CostModelDAOTests
    {
        [Fact]
        public void SearchbyProject_FindsTheProjectsModelsByName_Ordered()
        {
            int project = Unique.Id(), other = Unique.Id();
            using (var context = new QUAMELIOContext())
            {
                var dao = new CostModelDAO(context);
                dao.Add(new CostModelInfo { Name = "Soporte Plata", ProjectId = project });
                dao.Add(new CostModelInfo { Name = "Soporte Oro", ProjectId = project });
                dao.Add(new CostModelInfo { Name = "Soporte Oro", ProjectId = other });
            }
            // A second context reads the rows from the database instead of the entities the first
            // one tracked.
            using (var context = new QUAMELIOContext())
            {
                var dao = new CostModelDAO(context);
                // The padded lower-case " oro " still finds "Soporte Oro", and the model of the
                // other project is left out.
                Assert.Equal(new[] { "Soporte Oro" }, dao.SearchbyProject(" oro ", project).Select(x => x.Name));
                // Both names match, and Oro comes before Plata even though it was added after it.
                Assert.Equal(new[] { "Soporte Oro", "Soporte Plata" }, dao.SearchbyProject("soporte", project).Select(x => x.Name));
            }
        }
    }
}
