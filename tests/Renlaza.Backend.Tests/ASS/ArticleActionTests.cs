/*
 * Checks the rule actions that run when an article is added or updated. Each test builds a Suite,
 * creates an article model and a project with its states, and registers a rule whose condition is
 * StateId equal to the open state. It then calls IArticle and reads the effect back from the test
 * SMTP server or from a fresh ASSContext. The rule is registered before the IArticle call because
 * the action is expected to take effect during Add or Update itself.
 */
using System.Data.Entity;
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASS.Data.Context;
using Renlaza.ASS.Entities;
using Renlaza.ASS.Interfaces;
using Renlaza.Backend.Tests.Common;
using Renlaza.Common.Entities;
using UserInfo = Renlaza.ASMS.Entities.UserInfo;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASS
{
    /// <summary>The mail test needs the SMTP server of tests/servers/smtp.sh (RENLAZA_SMTP_PORT, RENLAZA_SMTP_DIR).</summary>
    public class ArticleActionTests
    {
        [Fact]
        public void SendMail_OfARuleOfTheArticlesType_MailsTheArticlesResponsible()
        {
            // All work stays inside the using block, so the Suite is disposed even when an
            // assertion throws.
            using (var suite = new Suite())
            {
                int type = Suite.Model(RenlazaType.Article);
                var (project, open, _) = suite.Project(RenlazaType.Article);
                // The mail server entry is tied to this project under the ServiceDesk code,
                // matching the projectId the rule's parameters pass to SendMail.
                suite.MailServer(ApplicationCode.ServiceDesk, project);
                // SpecialistAssigned sends to the article's ResponsibleId, here the suite's user.
                // The project id in the subject lets Received pick this test's message out of the
                // shared mail directory. {{User.Name}} is expected to become the receiver's name.
                suite.Rule(RenlazaType.Article, type, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.SendMail,
                    ("projectId", project.ToString()), ("receiverType", "SpecialistAssigned"), ("subject", "Artículo " + project), ("body", "Hola {{User.Name}}"));

                // The article is added in the open state, so the rule's condition holds and the
                // mail is sent as part of Add.
                suite.Container.Resolve<IArticle>().Add(new ArticleInfo { Title = "VPN", ProjectId = project, TypeId = type, StateId = open, ResponsibleId = suite.UserId });

                // Received finds the message by subject. The assertions expect exactly one
                // recipient, the responsible user's mailbox, and the body template filled with
                // that user's name.
                var message = Suite.Received("Artículo " + project);
                Assert.Equal("ana@renlaza.test", message.To.Mailboxes.Single().Address);
                Assert.Contains("Hola Ana", message.HtmlBody);
            }
        }

        [Fact]
        public void UpdateItemArticle_OfARuleOfTheArticlesType_ChangesTheArticleWhoseConditionHolds()
        {
            using (var suite = new Suite())
            {
                int type = Suite.Model(RenlazaType.Article);
                var (project, open, closed) = suite.Project(RenlazaType.Article);
                // The action's only parameter sets stateId to the closed state, so an article
                // added as open should end up closed.
                suite.Rule(RenlazaType.Article, type, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.UpdateItemArticle, ("stateId", closed.ToString()));

                // Only Add is called; the state change has to come from the rule running during
                // it.
                var article = suite.Container.Resolve<IArticle>().Add(new ArticleInfo { Title = "VPN", ProjectId = project, TypeId = type, StateId = open, ResponsibleId = suite.UserId });

                using (var db = new ASSContext())
                {
                    // ArticlesDW can hold several rows for one article, one per write, so the test
                    // only needs one of them to carry the closed state.
                    Assert.Contains(db.ArticlesDW.Where(x => x.Id == article.Id).ToList(), x => x.StateId == closed);
                }
            }
        }

        [Fact]
        public void UpdateArticlesRelated_Reverse_OfARuleOfTheArticlesType_ChangesOnlyTheResponsibleOfTheParentArticle()
        {
            using (var suite = new Suite())
            {
                int type = Suite.Model(RenlazaType.Article);
                var (project, open, _) = suite.Project(RenlazaType.Article);
                // The second user gets a unique UserName from Unique.Id, so reruns against the
                // same database don't collide.
                var other = new UserInfo { Name = "Luis", UserName = "luis" + Unique.Id(), IsActive = true };
                var relation = new RelationTypeInfo { SourceName = "Causa", TargetName = "Efecto" };
                // The user and the relation type are saved directly so their generated ids exist
                // before the rule's parameters refer to them.
                using (var db = new ASSContext())
                {
                    db.Users.Add(other);
                    db.RelationTypes.Add(relation);
                    db.SaveChanges();
                }
                var articles = suite.Container.Resolve<IArticle>();
                // The parent gets content, a keyword and the public flag, so the final check can
                // show that these survive the action.
                var parent = articles.Add(new ArticleInfo { Title = "VPN", Content = "Pasos", Keyword = "vpn", IsPublic = true, ProjectId = project, TypeId = type, StateId = open, ResponsibleId = suite.UserId });
                var child = articles.Add(new ArticleInfo { Title = "VPN en casa", ProjectId = project, TypeId = type, StateId = open, ResponsibleId = suite.UserId });
                // Relates parent to child with the relation type. With isReverse true, the rule
                // starts from the child and reaches the parent.
                articles.AddArticle(parent.Id, child.Id, relation.Id);
                // responsibleId is the only field the action is given, so it should replace the
                // parent's responsible and nothing else.
                suite.Rule(RenlazaType.Article, type, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.UpdateArticlesRelated,
                    ("isReverse", "true"), ("relationId", relation.Id.ToString()), ("modelId", type.ToString()), ("responsibleId", other.Id.ToString()));

                // Updating the child, which is still open, makes the rule's condition hold on the
                // child.
                articles.Update(child);

                using (var db = new ASSContext())
                {
                    // AsNoTracking reads the row as stored rather than an already loaded entity.
                    // The tuple puts the new responsible next to the content, keyword and public
                    // flag given at creation, so an overwrite of any of them fails the test.
                    var stored = db.ArticlesOpened.AsNoTracking().Single(x => x.Id == parent.Id);
                    Assert.Equal((other.Id, "Pasos", "vpn", true), (stored.ResponsibleId, stored.Content, stored.Keyword, stored.IsPublic));
                }
            }
        }
    }
}
