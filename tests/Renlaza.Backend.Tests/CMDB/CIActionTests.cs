/*
 * Checks the rule actions on configuration items. Each test builds a Suite with a CI category and
 * project states, registers a rule, and adds or updates a CI or an incident. It then reads the
 * effect from the test mail server or from CMDBContext. Rules on a CI use RenlazaType.Ci with the
 * category as their model. In the related-CI test the rule belongs to an incident model and
 * reaches the CI through a relation type.
 */
using System;
using System.Data.Entity;
using System.Linq;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.Backend.Tests.Common;
using Renlaza.Common.Entities;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;
using Renlaza.CMDB.Interfaces;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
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
                // SpecialistAssigned sends to the CI's ResponsibleId. The project id in the
                // subject lets Received find this test's message.
                suite.Rule(RenlazaType.Ci, category, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.SendMail,
                    ("projectId", project.ToString()), ("receiverType", "SpecialistAssigned"), ("subject", "Activo " + project), ("body", "Hola {{User.Name}}"));

                // ICI.Add takes the project as a separate argument, not as a field of the CI.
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
                // The only parameter moves the state to closed, so a CI added as open should end
                // up closed.
                suite.Rule(RenlazaType.Ci, category, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.ChangeFieldCI, ("stateId", closed.ToString()));

                var ci = suite.Container.Resolve<ICI>().Add(new CIInfo { Name = "srv-web", Type = RenlazaType.CI, StateId = open, CategoryId = category, ResponsibleId = suite.UserId }, project);

                using (var db = new CMDBContext())
                {
                    // CIsDW can hold several rows for a CI; one of them has to carry the closed
                    // state.
                    Assert.Contains(db.CIsDW.Where(x => x.Id == ci.Id).ToList(), x => x.StateId == closed);
                }
            }
        }

        [Fact]
        public void ChangeFieldRelatedCI_OfARuleOfTheCasesModel_WithoutAResponsible_ChangesOnlyTheStateOfTheAffectedCI()
        {
            using (var suite = new Suite())
            {
                // The incident model is a unique number passed to Project for the incident type,
                // while category is a CI category from Suite.Model.
                int model = Unique.Id(), category = Suite.Model(RenlazaType.CI);
                var (project, open, _) = suite.Project(RenlazaType.Incident, model);
                // A second Project call gives the CI states: the CI starts as running, and the
                // rule should move it to maintenance.
                var (_, running, maintenance) = suite.Project(RenlazaType.CI);
                var relation = new RelationTypeInfo { SourceType = RenlazaType.Incident, TargetType = RenlazaType.CI, SourceName = "Afecta a", TargetName = "Afectado por" };
                // The relation type runs from the incident type to the CI type and is saved
                // through RelationTypeDAO on BaseContext.
                using (var db = new BaseContext())
                {
                    new RelationTypeDAO(db).Add(relation);
                }
                var cis = suite.Container.Resolve<ICI>();
                var items = suite.Container.Resolve<IItems>();
                // Serial, price, check-in date, useful life and responsible are filled in, so the
                // test can show the action leaves them untouched.
                var ci = cis.Add(new CIInfo { Name = "srv-web", Type = RenlazaType.CI, StateId = running, CategoryId = category, ResponsibleId = suite.UserId,
                    Serial = "SN-1", Price = 1200m, CheckinDate = new DateTime(2026, 1, 5), UsefulLife = 36 }, project);
                var item = items.Add(new ItemInfo { Type = RenlazaType.Incident, Subject = "Sin red", ProjectId = project, ModelId = model, StateId = open });
                // Relates the incident to the CI with the relation type the rule names in
                // relationId.
                cis.AddItem(item.Id, ci.Id, relation.Id);
                // No responsibleId is given, so only the CI's state should change; modelId limits
                // the action to CIs of this category.
                suite.Rule(RenlazaType.Incident, model, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.ChangeFieldRelatedCI,
                    ("stateId", maintenance.ToString()), ("modelId", category.ToString()), ("relationId", relation.Id.ToString()));

                // Updating the incident, still open, makes the rule's condition hold. The copy
                // passed in has ModifiedDate set to null.
                items.Update(new ItemOpened(item) { ModifiedDate = null });

                using (var db = new CMDBContext())
                {
                    // AsNoTracking reads the row as stored. The tuple puts the new state next to
                    // the fields that must not change, including the suite's user as responsible.
                    var stored = db.CIOpeneds.AsNoTracking().Single(x => x.Id == ci.Id);
                    Assert.Equal((maintenance, "SN-1", 1200m, new DateTime(2026, 1, 5), 36, suite.UserId),
                        (stored.StateId, stored.Serial, stored.Price, stored.CheckinDate, stored.UsefulLife, stored.ResponsibleId));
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
                // A CI-to-CI relation type is saved directly in CMDBContext so its id exists for
                // AddCI and for the rule's parameters.
                var relation = new RelationTypeInfo { SourceName = "Contiene", TargetName = "Parte de", SourceType = RenlazaType.CI, TargetType = RenlazaType.CI };
                using (var db = new CMDBContext())
                {
                    db.RelationTypes.Add(relation);
                    db.SaveChanges();
                }
                // The parent CI is the first argument and the child the second.
                cis.AddCI(parent.Id, child.Id, relation.Id);
                // With isReverse false, the action goes from the CI that fired the rule to its
                // children; modelId keeps it to children of this category.
                suite.Rule(RenlazaType.Ci, category, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.ChangeFieldChildCI,
                    ("stateId", closed.ToString()), ("modelId", category.ToString()), ("relationId", relation.Id.ToString()), ("isReverse", "false"));

                // Updating the parent, which is still open, fires the rule on it; the child is
                // expected to move to closed.
                cis.Update(parent, project);

                using (var db = new CMDBContext())
                {
                    Assert.Equal(closed, db.CIOpeneds.Single(x => x.Id == child.Id).StateId);
                }
            }
        }
    }
}
