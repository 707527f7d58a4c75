using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.Backend.Tests.Common;
using Renlaza.Common.Entities;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;
using Renlaza.CMDB.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.CMDB
{
    /// <summary>The mail test needs the SMTP server of tests/servers/smtp.sh (RENLAZA_SMTP_PORT, RENLAZA_SMTP_DIR).</summary>
    public class CIActionTests
    {
        [Fact]
        public void SendMail_OfARuleOfTheCIsCategory_MailsTheCIsResponsible()
        {
            using (var suite = new Suite())
            {
                int category = Suite.Model(RenlazaType.CI);
                var (project, open, _) = suite.Project(RenlazaType.CI);
                suite.MailServer(ApplicationCode.ServiceDesk, project);
                suite.Rule(RenlazaType.Ci, category, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.SendMail,
                    ("projectId", project.ToString()), ("receiverType", "SpecialistAssigned"), ("subject", "Activo " + project), ("body", "Hola {{User.Name}}"));

                suite.Container.Resolve<ICI>().Add(new CIInfo { Name = "srv-web", Type = RenlazaType.CI, StateId = open, CategoryId = category, ResponsibleId = suite.UserId }, project);

                var message = Suite.Received("Activo " + project);
                Assert.Equal("ana@renlaza.test", message.To.Mailboxes.Single().Address);
                Assert.Contains("Hola Ana", message.HtmlBody);
            }
        }

        [Fact]
        public void ChangeFieldCI_OfARuleOfTheCIsCategory_ChangesTheCIWhoseConditionHolds()
        {
            using (var suite = new Suite())
            {
                int category = Suite.Model(RenlazaType.CI);
                var (project, open, closed) = suite.Project(RenlazaType.CI);
                suite.Rule(RenlazaType.Ci, category, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.ChangeFieldCI, ("stateId", closed.ToString()));

                var ci = suite.Container.Resolve<ICI>().Add(new CIInfo { Name = "srv-web", Type = RenlazaType.CI, StateId = open, CategoryId = category, ResponsibleId = suite.UserId }, project);

                using (var db = new CMDBContext())
                {
                    Assert.Contains(db.CIsDW.Where(x => x.Id == ci.Id).ToList(), x => x.StateId == closed);
                }
            }
        }

        [Fact]
        public void ChangeFieldChildCI_OfARuleOfTheCIsCategory_ChangesItsChildCIsOfTheRulesCategory()
        {
            using (var suite = new Suite())
            {
                int category = Suite.Model(RenlazaType.CI);
                var (project, open, closed) = suite.Project(RenlazaType.CI);
                var cis = suite.Container.Resolve<ICI>();
                var parent = cis.Add(new CIInfo { Name = "srv-web", Type = RenlazaType.CI, StateId = open, CategoryId = category, ResponsibleId = suite.UserId }, project);
                var child = cis.Add(new CIInfo { Name = "disco", Type = RenlazaType.CI, StateId = open, CategoryId = category, ResponsibleId = suite.UserId }, project);
                var relation = new RelationTypeInfo { SourceName = "Contiene", TargetName = "Parte de", SourceType = RenlazaType.CI, TargetType = RenlazaType.CI };
                using (var db = new CMDBContext())
                {
                    db.RelationTypes.Add(relation);
                    db.SaveChanges();
                }
                cis.AddCI(parent.Id, child.Id, relation.Id);
                suite.Rule(RenlazaType.Ci, category, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.ChangeFieldChildCI,
                    ("stateId", closed.ToString()), ("modelId", category.ToString()), ("relationId", relation.Id.ToString()), ("isReverse", "false"));

                cis.Update(parent, project);

                using (var db = new CMDBContext())
                {
                    Assert.Equal(closed, db.CIOpeneds.Single(x => x.Id == child.Id).StateId);
                }
            }
        }
    }
}
