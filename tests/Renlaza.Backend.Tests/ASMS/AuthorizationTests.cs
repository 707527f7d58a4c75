/*
 * Checks that auditing keeps entries only for permissions the current principal holds with IsAudit
 * set, whether named or given by id, and that the event log pages them newest first. The test
 * swaps the global application context and the thread principal, which auditing reads, and resets
 * both in finally so later tests do not inherit them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Entities;
using Renlaza.Common.Infraestructure;
using Renlaza.Common.Security;
using Renlaza.Common.Util;
using Renlaza.OBVERO.Factories;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class AuthorizationTests
    {
        [Fact]
        public void AuditAction_KeepsTheAuditedPermissionsOnly_ListEventLogPagesThemNewestFirst()
        {
            int user = Unique.Id();
            string mark = "caso " + user;
            var previous = ApplicationContext.Instance;
            ApplicationContext.Instance = new ApplicationInstance { AppCode = ApplicationCode.SurveyManager };
            // Permission 7 is audited and 8 is not, and "Case.Delete" is not held at all, so of
            // the four calls below only the first and the last can leave an entry.
            Thread.CurrentPrincipal = new RenlazaPrincipal(new RenlazaIdentity(user, "ana"), new List<PermissionAppInfo>
                { new PermissionAppInfo { Id = 7, Name = "Case.Close", IsAudit = true }, new PermissionAppInfo { Id = 8, Name = "Case.View" } });
            try
            {
                using (var container = Registrations.Container(new OBVEROFactory()))
                {
                    var authorization = container.Resolve<IAuthorization>();
                    authorization.AuditAction("Case.Close", mark + " a");
                    authorization.AuditAction("Case.View", mark);
                    authorization.AuditAction("Case.Delete", mark);
                    authorization.AuditAction(7, mark + " b");

                    // Page 0 of size 2 holds the two entries just written, "b" above "a" because
                    // the newest comes first, while count gives the log's full length.
                    var page = authorization.ListEventLog(ApplicationCode.Main, ApplicationCode.SurveyManager, 0, 2, out int count);
                    Assert.Equal(new[] { mark + " b", mark + " a" }, page.Select(x => x.Additional));
                    // The entry audited by name still records the permission's id, 7.
                    Assert.Equal((user, 7), (page[1].UserId, page[1].PermissionId));
                    // The test expects a page size of 0 to return the whole log, as many rows as
                    // count.
                    Assert.Equal(count, authorization.ListEventLog(ApplicationCode.Main, ApplicationCode.SurveyManager, 0, 0, out _).Count);
                    // Finding no row of this user past the first two shows that the View and
                    // Delete calls wrote nothing.
                    Assert.DoesNotContain(authorization.ListEventLog(ApplicationCode.Main, ApplicationCode.SurveyManager, 2, count, out _), x => x.UserId == user);
                }
            }
            finally
            {
                ApplicationContext.Instance = previous;
                Thread.CurrentPrincipal = null;
            }
        }
    }
}
