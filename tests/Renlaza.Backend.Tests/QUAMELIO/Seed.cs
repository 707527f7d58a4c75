using Renlaza.ASMS.Entities;
using Renlaza.QUAMELIO.Data.Context;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    /// <summary>
    /// A user, a project and, for the type, an initial state in operation and a final state (the rows the rules'
    /// complete objects join).
    /// </summary>
    internal static class Seed
    {
        /// <summary>
        /// Each save sets the ids the next rows need: the project refers to the user, and the
        /// states refer to the project.
        /// </summary>
        public static (int User, int Project, int Initial, int Final) Of(RenlazaType type)
        {
            using (var context = new QUAMELIOContext())
            {
                var user = context.Users.Add(new UserInfo { Name = "Ana", IsActive = true });
                context.SaveChanges();
                var project = context.Projects.Add(new ProjectInfo { Name = "Mesa", Active = 1, UserId = user.Id });
                context.SaveChanges();
                // Returned as Initial; the Cerrado state is returned as Final.
                var initial = context.Status.Add(new StatusInfo { Name = "Abierto", Type = type, ProjectId = project.Id, Behavior = 1, Initial = 1 });
                var final = context.Status.Add(new StatusInfo { Name = "Cerrado", Type = type, ProjectId = project.Id, Behavior = 2, Final = 1 });
                context.SaveChanges();
                return (user.Id, project.Id, initial.Id, final.Id);
            }
        }
    }
}
