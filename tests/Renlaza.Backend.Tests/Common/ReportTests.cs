/*
 * Tests the report service over three containers: adding, listing an application's reports
 * together with those in its subfolders, case-insensitive search, update and delete. The folders
 * are built with DashboardTests.Folder.
 */
using System.Linq;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.ASMS;
using Renlaza.Common.Entities;
using Renlaza.Common.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.Common
{
    public class ReportTests
    {
        [Fact]
        public void Reports_GoToARootFolderOfTheirApplication_AndAreListedWithThoseOfItsSubfolders()
        {
            int root = DashboardTests.Folder(ApplicationCode.SurveyManager);
            int sub = DashboardTests.Folder(ApplicationCode.SurveyManager, root);
            // This folder belongs to another application, so report C must not show up in the
            // SurveyManager list.
            int other = DashboardTests.Folder(ApplicationCode.Request);
            string name = "Encuestas " + Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                container.Resolve<IReports>().Add(new ReportInfo { Name = "A " + name, FolderId = (int)ApplicationCode.SurveyManager, Report = "<xml/>" });
                // IReport.Create takes a real folder id, whereas IReports.Add above takes the
                // application code.
                container.Resolve<IReport>().Create(new ReportInfo { Name = "B " + name, FolderId = sub });
                container.Resolve<IReport>().Create(new ReportInfo { Name = "C " + name, FolderId = other });
            }
            using (var container = AsmsContainer.Create())
            {
                var reports = container.Resolve<IReports>();
                // The expected order puts the subfolder's report B before A. The Where filter
                // keeps only this run's reports, since other tests add reports too.
                Assert.Equal(new[] { "B " + name, "A " + name }, reports.List(ApplicationCode.SurveyManager).Select(x => x.Name).Where(x => x.EndsWith(name)));
                var report = reports.GetObject(reports.Search(name.ToLower()).Single(x => x.Name == "A " + name).Id);
                Assert.Equal("<xml/>", report.Report);

                // Description goes from unset to a value; the next container reads it back to show
                // that Update persisted it.
                reports.Update(new ReportInfo { Id = report.Id, Name = "A " + name, Description = "Respuestas", Report = "<xml></xml>" });
            }
            using (var container = AsmsContainer.Create())
            {
                var reports = container.Resolve<IReports>();
                var report = reports.Search("A " + name).Single();
                Assert.Equal("Respuestas", reports.GetObject(report.Id).Description);
                reports.Delete(report.Id);
                Assert.Null(reports.GetObject(report.Id));
            }
        }
    }
}
