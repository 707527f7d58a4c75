/*
 * Tests the dashboard service in several steps, and each step resolves it from a new ASMS
 * container, so a later step reads back what an earlier one stored. The tests give the application
 * code as FolderId and check that the board can then be found through that application's List and
 * Search. Folder inserts folder rows with raw SQL so that tests can build the folder tree that Add
 * and List depend on. ReportTests reuses Folder.
 */
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.ASMS;
using Renlaza.Common.Entities;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.Common
{
    public class DashboardTests
    {
        /// <summary>A content folder of the application (a root folder when there is no parent).</summary>
        internal static int Folder(ApplicationCode application, int? parent = null)
        {
            int id = Unique.Id();
            using (var context = new BaseContext())
            {
                context.Database.ExecuteSqlCommand("INSERT INTO AFW_FOLDERS (FOLD_ID, FOLD_PARENT_ID, FOLD_APPLICATION_ID) VALUES (@p0, @p1, @p2)", id, parent, (int)application);
            }
            return id;
        }

        [Fact]
        public void Boards_GoToARootFolderOfTheirApplication_AndAreListedSearchedUpdatedAndDeleted()
        {
            // Gives Helpdesk a root folder, because the next test shows that Add stores nothing
            // for an application without one.
            Folder(ApplicationCode.Helpdesk);
            string name = "Tablero " + Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                // FolderId holds an application code here, not a folder id.
                container.Resolve<IDashboards>().Add(new DashBoardInfo { Name = name, FolderId = (int)ApplicationCode.Helpdesk, IsActive = true });
            }
            using (var container = AsmsContainer.Create())
            {
                var boards = container.Resolve<IDashboards>();
                // The search term is lower-cased and must still match, so this relies on Search
                // ignoring case; Single also fails if the unique name matched two boards.
                var board = boards.Search(name.ToLower(), ApplicationCode.Helpdesk).Single();
                Assert.Contains(boards.List(ApplicationCode.Helpdesk), x => x.Id == board.Id);
                Assert.Null(board.Description);

                // IsActive is left at its default false, and the assertion below expects false, so
                // Update writes every field of the object, defaults included.
                boards.Update(new DashBoardInfo { Id = board.Id, Name = name, Description = "Casos abiertos", Frecuency = 60, Definition = "{}" });
            }
            using (var container = AsmsContainer.Create())
            {
                var boards = container.Resolve<IDashboards>();
                var board = boards.GetObject(boards.Search(name).Single().Id);
                Assert.Equal(new object[] { "Casos abiertos", 60, "{}", false }, new object[] { board.Description, board.Frecuency, board.Definition, board.IsActive });
                boards.Delete(board.Id);
                // A deleted id must give null from GetObject rather than an exception.
                Assert.Null(boards.GetObject(board.Id));
            }
        }

        [Fact]
        public void Add_CreatesNoBoard_WhenTheApplicationHasNoRootFolder()
        {
            // Add must neither throw nor store a row when no root folder exists; the search by the
            // unique name proves that nothing was stored.
            string name = "Tablero " + Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var boards = container.Resolve<IDashboards>();
                boards.Add(new DashBoardInfo { Name = name, FolderId = -1 }); // no application has the code -1
                Assert.Empty(boards.Search(name));
            }
        }

        [Fact]
        public void BoardsAndReports_AreAddedForEachApplication_InTheRootFolderThatTheSchemaGivesIt()
        {
            string name = "Tablero " + Unique.Id();
            using (var suite = new Suite())
            {
                var boards = suite.Container.Resolve<IDashboards>();
                var reports = suite.Container.Resolve<IReports>();
                // Goes over every ApplicationCode value and inserts no folders, so every
                // application's root folder has to exist in the schema itself; a new enum member
                // without one fails here.
                foreach (ApplicationCode application in System.Enum.GetValues(typeof(ApplicationCode)))
                {
                    boards.Add(new DashBoardInfo { Name = name, FolderId = (int)application });
                    reports.Add(new ReportInfo { Name = name, FolderId = (int)application });

                    Assert.Single(boards.Search(name, application));
                    // Reports are checked through List by application and boards through Search,
                    // so both lookup paths are covered.
                    Assert.Single(reports.List(application), x => x.Name == name);
                }
            }
        }
    }
}
