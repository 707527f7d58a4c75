/*
 * Tests settings stored by key, application code, project and optional case type. In the first
 * test, writes go through one container and reads through a fresh one. A later SetValue with the
 * same key, project and type replaces the earlier value, and a value never set reads as
 * default(T). AddbyProject seeds a fixed set for each case type, and DeletebyProject removes it.
 * The last test mixes project, case-type and Main settings and checks what List and ListConfig
 * return.
 */
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Entities;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class SettingTests
    {
        [Fact]
        public void SetValue_ForACaseType_KeepsOneValuePerProjectAndType()
        {
            int project = Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var settings = container.Resolve<ISetting>();
                settings.SetValue("DefaultService", ApplicationCode.CasesServices, 7, project, RenlazaType.Incidents);
                // The value 8 replaces 7 for the incident type, while 9 for problems is a separate
                // row.
                settings.SetValue("DefaultService", ApplicationCode.CasesServices, 8, project, RenlazaType.Incidents);
                settings.SetValue("DefaultService", ApplicationCode.CasesServices, 9, project, RenlazaType.Problem);
            }
            using (var container = AsmsContainer.Create())
            {
                var settings = container.Resolve<ISetting>();
                Assert.Equal(8, settings.GetValue<int>("DefaultService", ApplicationCode.CasesServices, project, RenlazaType.Incidents));
                Assert.Equal(9, settings.GetValue<int>("DefaultService", ApplicationCode.CasesServices, project, RenlazaType.Problem));
                // Nothing was set for Change, so the read gives default(int), which is 0.
                Assert.Equal(0, settings.GetValue<int>("DefaultService", ApplicationCode.CasesServices, project, RenlazaType.Change));
                // Only one incident row remains after the two writes.
                Assert.Single(settings.List(ApplicationCode.CasesServices, project, RenlazaType.Incidents));
            }
        }

        [Fact]
        public void AddbyProject_GivesEachCaseTypeItsSettings_DeletebyProjectRemovesThem()
        {
            int project = Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var settings = container.Resolve<ISetting>();
                settings.AddbyProject(project);
                // Fourteen settings are seeded per case type, and the list-of-codes overload
                // returns the same count.
                Assert.Equal(14, settings.List(ApplicationCode.CasesServices, project, RenlazaType.Release).Count);
                Assert.Equal(14, settings.List(new List<ApplicationCode> { ApplicationCode.CasesServices }, project, RenlazaType.Task).Count);
                // AllowClose is seeded as false for Change.
                Assert.False(settings.GetValue<bool>("AllowClose", ApplicationCode.CasesServices, project, RenlazaType.Change));

                settings.DeletebyProject(project);
                // After DeletebyProject, the project has no seeded settings left.
                Assert.Empty(settings.List(ApplicationCode.CasesServices, project, RenlazaType.Release));
            }
        }

        [Fact]
        public void WithoutCaseType_TheSuitesSettingsAreUsed()
        {
            int project = Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var settings = container.Resolve<ISetting>();
                settings.SetValue("SurveyUrl", ApplicationCode.SurveyManager, "http://renlaza/encuesta", project);
                settings.SetValue("PasswordUrl", ApplicationCode.CasesServices, "http://renlaza/clave", project);
                settings.SetValue("DefaultService", ApplicationCode.CasesServices, 3, project, RenlazaType.Incidents);
                settings.SetValue("PasswordUrl", ApplicationCode.Main, "http://renlaza/clave");
                // The same Main key is written once with no project and once for this project.
                settings.SetValue("PasswordUrl", ApplicationCode.Main, "http://renlaza/otra", project);

                Assert.Equal("http://renlaza/encuesta", settings.GetValue<string>("SurveyUrl", ApplicationCode.SurveyManager, project));
                // Listing without a case type returns the project's PasswordUrl row and also its
                // incident-typed DefaultService row, in that order.
                Assert.Equal(new[] { "PasswordUrl", "DefaultService" }, settings.List(ApplicationCode.CasesServices, project).Select(x => x.Key));
                var config = settings.ListConfig(ApplicationCode.Main);
                Assert.Contains(config, x => x.Key == "PasswordUrl" && x.Value == "http://renlaza/clave");
                // ListConfig for Main returns the value saved without a project and leaves out the
                // project's own value.
                Assert.DoesNotContain(config, x => x.ProjectId == project);
            }
        }
    }
}
