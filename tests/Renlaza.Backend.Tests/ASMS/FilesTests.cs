/*
 * Covers the file service through several cases. Uploads are kept in a folder per item type and
 * item, and a second upload of the same name replaces the first. Files move when their item
 * changes type or is reopened, go when the item is deleted, and are kept on disk when a content
 * folder is configured. Upload sends UTF-8 text with the description "About " plus the name, and
 * Text decodes downloads the same way.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Entities;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class FilesTests
    {
        private static int Upload(IFiles files, string name, string text, int item, RenlazaType type = RenlazaType.Incidents)
        {
            using (var input = new MemoryStream(Encoding.UTF8.GetBytes(text)))
            {
                return files.UploadFile(name, "About " + name, input, item, type);
            }
        }

        private static string Text(byte[] content) => Encoding.UTF8.GetString(content);

        [Fact]
        public void AnUploadedFile_IsListedInItsItemsFolder_AndReadsBack()
        {
            int item = Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var files = container.Resolve<IFiles>();
                int id = Upload(files, "log.txt", "first", item);

                var document = files.ListFilesInfo(item, RenlazaType.Incidents).Single();
                Assert.Equal((id, "log.txt", "About log.txt"), (document.Id, document.Name, document.Description));
                Assert.Equal(DateTime.Today, document.CreationDate.Date);
                Assert.Equal("first", Text(files.DownloadFile(id)));
                // The path is ServiceDesk/Incidents/, then the item id, then the file name.
                Assert.Equal(id, files.GetFileInfobyPath("ServiceDesk/Incidents/" + item + "/log.txt").Id);

                // Uploading the same name to the same item returns the same id and replaces the
                // content instead of adding a file.
                Assert.Equal(id, Upload(files, "log.txt", "second", item));
                Assert.Equal("second", Text(files.DownloadFile(id)));
                // Only files of the given folder itself are listed. The item folder holds one,
                // while ServiceDesk/Incidents, whose files sit in item subfolders, lists none.
                Assert.Single(files.ListFilesInfo("ServiceDesk/Incidents/" + item + "/"));
                Assert.Empty(files.ListFilesInfo("ServiceDesk/Incidents"));
            }
        }

        [Fact]
        public void AnItemsFiles_MoveWithItsType_AndReOpening_AndGoWithIt()
        {
            int item = Unique.Id(), reopened = Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var files = container.Resolve<IFiles>();
                int id = Upload(files, "a.txt", "a", item);
                Upload(files, "b.txt", "b", item);

                // Converting the item moves its files from the Incidents folder to the Problem
                // one.
                Assert.True(files.UpdateFolderInfoConvertItem(files.ListFilesInfo(item, RenlazaType.Incidents), item, RenlazaType.Problem));
                Assert.Empty(files.ListFilesInfo(item, RenlazaType.Incidents));
                Assert.Equal(new[] { "a.txt", "b.txt" }, files.ListFilesInfo(item, RenlazaType.Problem).Select(x => x.Name).OrderBy(x => x));

                // After ReOpen the new item lists both files, and deleting through the old item
                // then returns false and keeps the file.
                files.ReOpen(reopened, item, RenlazaType.Problem);
                Assert.Equal(2, files.ListFilesInfo(reopened, RenlazaType.Problem).Count);
                Assert.False(files.DeleteFile(id, item, RenlazaType.Problem));
                Assert.True(files.FileExist(id));

                // Deleting the new item's files also removes the content, so the download throws.
                files.DeletebyItem(reopened, RenlazaType.Problem);
                Assert.Empty(files.ListFilesInfo(reopened, RenlazaType.Problem));
                Assert.False(files.FileExist(id));
                Assert.Throws<FileNotFoundException>(() => files.DownloadFile(id));
            }
        }

        [Fact]
        public void WithAContentFolder_TheContentIsKeptInIt()
        {
            // The absolute folder sits under the temp path and is unique per run.
            string folder = Path.Combine(Path.GetTempPath(), "renlaza-content-" + Unique.Id());
            using (var container = AsmsContainer.Create())
            {
                var files = container.Resolve<IFiles>();
                // A relative path is refused with ArgumentException.
                Assert.Throws<ArgumentException>(() => files.SaveConfiguration(new ContentConfigurationInfo { Path = "relative/folder" }));
                try
                {
                    files.SaveConfiguration(new ContentConfigurationInfo { Path = folder });
                    Assert.Equal(folder, files.GetConfiguration().Path);

                    int id = Upload(files, "scan.pdf", "pdf", Unique.Id());
                    // The content goes into a file named by the file's id in the configured
                    // folder.
                    Assert.Equal("pdf", File.ReadAllText(Path.Combine(folder, id.ToString())));
                    Assert.Equal("pdf", Text(files.GetFile(id).Content));

                    files.DeleteFile(id);
                    Assert.False(File.Exists(Path.Combine(folder, id.ToString())));
                }
                finally
                {
                    // Clearing the configuration in finally keeps later tests from writing into
                    // the temp folder, and afterwards Path is null.
                    files.DeleteConfiguration();
                }
                Assert.Null(files.GetConfiguration().Path);
            }
        }
    }
}
