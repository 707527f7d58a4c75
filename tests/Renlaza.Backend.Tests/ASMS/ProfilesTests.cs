using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class ProfilesTests
    {
        [Fact]
        public void GetbyUserAndGetbyGroup_GiveTheProfileGivenInTheProject()
        {
            int project = Unique.Id();
            using (var container = PlatformContainer.Create())
            {
                container.RegisterInstance<Renlaza.Common.Interfaces.IUser>(new SuiteAccounts());
                var profiles = container.Resolve<IProfiles>();
                var senior = new ProfileInfo { Name = "Senior" };
                profiles.Add(senior);
                var user = new UserInfo { Name = "Iris", UserName = "iris" + Unique.Id(), IsActive = true, ProfileId = senior.Id };
                container.Resolve<IUser>().Add(user, project, RenlazaType.Specialist);
                var group = new GroupInfo { Name = "Nivel 2", UserId = user.Id, Active = 1 };
                container.Resolve<IGroup>().Add(group, project, RenlazaType.Group);
                container.Resolve<IGroup>().UpdateProfile(group.Id, project, senior.Id);

                Assert.Equal("Senior", profiles.GetbyUser(user.Id, project).Name);
                Assert.Null(profiles.GetbyUser(user.Id, Unique.Id()));
                Assert.Equal("Senior", profiles.GetbyGroup(group.Id, project).Name);
                Assert.Null(profiles.GetbyGroup(Unique.Id(), project));
            }
        }
    }
}
