/*
 * Checks a project's folder tree. Roots and children are listed level by level, showing only
 * active folders unless an All list is used. A folder and its parents are marked with an item type
 * while any item of that type sits in it. Status ids 1 and 2 are used as active and inactive.
 */
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class FoldersTests
    {
        private const int Active = 1, Inactive = 2;

        [Fact]
        public void Lists_GiveTheProjectsTreeLevelByLevel_OnlyActiveFoldersUnlessAll()
        {
            int project = Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var folders = container.Resolve<IFolders>();
                var root = new FolderInfo { Name = "Redes", StatusId = Active, ProjectId = project };
                folders.Add(root);
                var child = new FolderInfo { Name = "Wifi", StatusId = Active, ProjectId = project, ParentId = root.Id };
                var old = new FolderInfo { Name = "Modem", StatusId = Inactive, ProjectId = project, ParentId = root.Id };
                folders.Add(child);
                folders.Add(old);
                // This folder belongs to another project, and no list below includes it.
                folders.Add(new FolderInfo { Name = "Otro", StatusId = Active, ProjectId = Unique.Id() });

                // Only root lacks a parent, so its children are not roots.
                Assert.Equal(new[] { root.Id }, folders.ListRootbyProject(project).Select(x => x.Id));
                // The inactive Modem folder is left out of the children, and the All variant below
                // adds it back.
                Assert.Equal(new[] { child.Id }, folders.ListChildrenbyProject(root.Id, project).Select(x => x.Id));
                Assert.Equal(new[] { child.Id, old.Id }, folders.ListAllChildrenbyProject(root.Id, project).Select(x => x.Id).OrderBy(x => x));
                // The project's active folders are root and child, making 2, and counting Modem
                // makes 3.
                Assert.Equal(2, folders.ListbyProject(project).Count);
                Assert.Equal(3, folders.ListAllbyProject(project).Count);
            }
        }

        [Fact]
        public void AddItem_MarksTheFolderAndItsParentsWithTheType_DeleteItemUnmarksThemAfterTheLastItem()
        {
            int project = Unique.Id(), first = Unique.Id(), second = Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var folders = container.Resolve<IFolders>();
                var root = new FolderInfo { Name = "Hardware", StatusId = Active, ProjectId = project };
                folders.Add(root);
                var child = new FolderInfo { Name = "Impresoras", StatusId = Active, ProjectId = project, ParentId = root.Id };
                folders.Add(child);

                folders.AddItem(child.Id, RenlazaType.Incidents, first);
                folders.AddItem(child.Id, RenlazaType.Incidents, second);
                // An item in child marks both child and its parent root with the Incidents type.
                Assert.Equal(new[] { root.Id, child.Id }, folders.ListAllbyProjectandType(project, RenlazaType.Incidents).Select(x => x.Id).OrderBy(x => x));
                Assert.Empty(folders.ListAllbyProjectandType(project, RenlazaType.Problem));
                // ListAllbyItem gives only the folder that holds the item, not the parents marked
                // through it.
                Assert.Equal(new[] { child.Id }, folders.ListAllbyItem(first, RenlazaType.Incidents, project).Select(x => x.Id));

                folders.DeleteItem(child.Id, RenlazaType.Incidents, first);
                // Removing the first item leaves both folders marked, because second is still in
                // child, and removing the last item clears the mark on both.
                Assert.Equal(2, folders.ListAllbyProjectandType(project, RenlazaType.Incidents).Count);
                folders.DeleteItem(child.Id, RenlazaType.Incidents, second);
                Assert.Empty(folders.ListAllbyProjectandType(project, RenlazaType.Incidents));
            }
        }
    }
}
