/*
 * Writes settings in one container and reads them in another, so the checked values come back from
 * storage rather than from the first container. A value is kept per key, application code and
 * project. A later SetValue for the same three replaces the earlier one, and a null int is stored
 * as null.
 */
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.ASMS;
using Renlaza.Common.Entities;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.Common
{
    public class AppSettingTests
    {
        [Fact]
        public void SuiteSettings_KeepOneValuePerKeyApplicationAndProject()
        {
            int project = Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var settings = container.Resolve<ISetting>();
                settings.SetValue("SurveyUrl", ApplicationCode.SurveyManager, "http://renlaza/a", project);
                settings.SetValue("SurveyUrl", ApplicationCode.SurveyManager, "http://renlaza/b", project);
                settings.SetValue("SurveyUrl", ApplicationCode.QUAMELIO, "http://renlaza/c", project);
                settings.SetValue("Limit", ApplicationCode.SurveyManager, 5, project);
                // The nullable type argument lets null be written as the value.
                settings.SetValue<int?>("Limit", ApplicationCode.QUAMELIO, null, project);
            }
            using (var container = AsmsContainer.Create())
            {
                var settings = container.Resolve<ISetting>();
                Assert.Equal("http://renlaza/b", settings.GetValue<string>("SurveyUrl", ApplicationCode.SurveyManager, project));
                Assert.Equal("http://renlaza/c", settings.GetValue<string>("SurveyUrl", ApplicationCode.QUAMELIO, project));
                // Another project id finds nothing for the same key and application.
                Assert.Null(settings.GetValue<string>("SurveyUrl", ApplicationCode.SurveyManager, Unique.Id()));
                Assert.Equal(5, settings.GetValue<int?>("Limit", ApplicationCode.SurveyManager, project));
                Assert.Null(settings.GetValue<int?>("Limit", ApplicationCode.QUAMELIO, project));
                // List for one application and project returns both keys, in that order, with this
                // project's id.
                Assert.Equal(new[] { "SurveyUrl", "Limit" }, settings.List(ApplicationCode.SurveyManager, project).Select(x => x.Key));
                Assert.Equal(project, settings.List(ApplicationCode.SurveyManager, project)[0].ProjectId);
                // The overload that takes only application codes leaves out this project's rows.
                Assert.DoesNotContain(settings.List(new List<ApplicationCode> { ApplicationCode.SurveyManager }), x => x.ProjectId == project);
            }
        }
    }
}
