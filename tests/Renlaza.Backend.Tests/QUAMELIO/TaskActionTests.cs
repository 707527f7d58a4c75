/*
 * Checks that a CreateItemChild rule creates a task under an incident when the incident is added
 * in its open state. A relation type from incidents to tasks, and an initial pending status for
 * the task model in the project, are stored through the platform context. The rule's parameters
 * name the project, status, model, subject template and relation. Adding the incident fires the
 * rule, and the test reads the single child back through that relation.
 */
using System.Linq;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.Backend.Tests.Common;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    public class TaskActionTests
    {
        [Fact]
        public void CreateItemChild_AddsATaskOfTheModelUnderTheCase()
        {
            using (var suite = new Suite())
            {
                int model = Unique.Id(), taskModel = Unique.Id();
                // The incident model id is passed, so the project and its open state are set up
                // for that model.
                var (project, open, _) = suite.Project(RenlazaType.Incident, model);
                var relation = new RelationTypeInfo { SourceType = RenlazaType.Incident, TargetType = RenlazaType.Task, SourceName = "Tarea de", TargetName = "Tareas" };
                StatusInfo pending;
                using (var db = new BaseContext())
                {
                    new RelationTypeDAO(db).Add(relation);
                    // The status is marked initial and bound to the task model and project, so the
                    // child task can start in it.
                    pending = db.Status.Add(new StatusInfo { Name = "Pendiente", Type = RenlazaType.Task, ModelId = taskModel, ProjectId = project, Initial = 1 });
                    db.SaveChanges();
                }
                // The rule fires when StateId equals the open state. The subject template takes
                // the parent's Subject, and isReverse false makes the incident the parent.
                suite.Rule(RenlazaType.Incident, model, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.CreateItemChild,
                    ("projectId", project.ToString()), ("stateId", pending.Id.ToString()), ("modelId", taskModel.ToString()), ("subject", "Revisar {{Subject}}"), ("relationId", relation.Id.ToString()), ("isReverse", "false"));
                var items = suite.Container.Resolve<IItems>();

                var item = items.Add(new ItemInfo { Type = RenlazaType.Incident, Subject = "Sin red", ProjectId = project, ModelId = model, StateId = open });

                // Single proves the rule made exactly one child through this relation.
                var task = items.ListbyParent(item.Id, relation.Id, RepositoryType.Available).Single();
                Assert.Equal((RenlazaType.Task, taskModel, "Revisar Sin red"), (task.Type, task.ModelId.Value, task.Subject));
            }
        }
    }
}
