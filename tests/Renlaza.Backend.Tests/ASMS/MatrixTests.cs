/*
 * Checks the priority matrix, where each cell maps an impact and urgency pair within a project and
 * case type to a priority. Each test writes through one container and reads through a second,
 * fresh one.
 */
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class MatrixTests
    {
        [Fact]
        public void ImpactAndUrgency_GiveThePriorityOfTheProjectsMatrix()
        {
            int project = Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                // Three cells: incident (1,1) gives 1, incident (1,2) gives 2, and problem (1,1)
                // gives 3.
                container.Resolve<IMatrix>().Update(new[]
                {
                    new MatrixInfo { ImpactId = 1, UrgencyId = 1, PriorityId = 1, ProjectId = project, Type = RenlazaType.Incident },
                    new MatrixInfo { ImpactId = 1, UrgencyId = 2, PriorityId = 2, ProjectId = project, Type = RenlazaType.Incident },
                    new MatrixInfo { ImpactId = 1, UrgencyId = 1, PriorityId = 3, ProjectId = project, Type = RenlazaType.Problem },
                }.ToList());
            }
            using (var container = AsmsContainer.Create())
            {
                var matrix = container.Resolve<IMatrix>();
                // The same impact and urgency give 2 for an incident and 3 for a problem, so the
                // case type keeps the cells apart.
                Assert.Equal(2, matrix.GetObject(1, 2, project, RenlazaType.Incident).PriorityId);
                Assert.Equal(3, matrix.GetObject(1, 1, project, RenlazaType.Problem).PriorityId);
                // The pair (2,2) was never written, so there is no cell for it.
                Assert.Null(matrix.GetObject(2, 2, project, RenlazaType.Incident));
                // The problem cell is left out, so only the two incident cells are listed.
                Assert.Equal(2, matrix.List(project, RenlazaType.Incident).Count);
            }
        }

        [Fact]
        public void Update_ChangesAnExistingCellsPriority()
        {
            int project = Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                container.Resolve<IMatrix>().Add(new MatrixInfo { ImpactId = 3, UrgencyId = 3, PriorityId = 4, ProjectId = project, Type = RenlazaType.Incident });
                // Update finds the cell by impact, urgency, project and type and changes its
                // priority from 4 to 5.
                container.Resolve<IMatrix>().Update(new MatrixInfo { ImpactId = 3, UrgencyId = 3, PriorityId = 5, ProjectId = project, Type = RenlazaType.Incident });
            }
            using (var container = AsmsContainer.Create())
            {
                Assert.Equal(5, container.Resolve<IMatrix>().GetObject(3, 3, project, RenlazaType.Incident).PriorityId);
            }
        }
    }
}
