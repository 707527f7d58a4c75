/*
 * Tests the IArticle service resolved from a container built with ASSFactory, against the test
 * database. The constructor seeds three users, a project, an open and a final state, a model, a
 * relation type and two groups owned by the second user. It then makes the first user the current
 * principal and installs the container as the application instance; Dispose undoes both. New and
 * Titles create articles with these defaults and reduce results to their titles. Each test drives
 * IArticle, or a hook resolved by the article type's name, and checks the result through list
 * methods or a direct ASSContext query.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.ASS.Business.Rules;
using Renlaza.ASS.Factories;
using Renlaza.Backend.Tests.ASMS;
using Renlaza.ASS.Data.Context;
using Renlaza.ASS.Entities;
using Renlaza.ASS.Interfaces;
using Renlaza.Common.Entities;
using UserInfo = Renlaza.ASMS.Entities.UserInfo;
using Renlaza.Common.Infraestructure;
using Renlaza.Common.Security;
using Renlaza.Common.Util;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASS
{
    /// <summary>Article as the task service resolves it (ASMSFactory, ASSFactory), on the test database.</summary>
    public class ArticleTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test saves the instance it
        /// found here and restores it in Dispose.
        /// </summary>
        private readonly ApplicationInstance previous = ApplicationContext.Instance;
        /// <summary>
        /// A fresh container for each test, disposed in Dispose.
        /// </summary>
        private readonly IUnityContainer container = Registrations.Container(new ASSFactory());
        private readonly IArticle article;
        /// <summary>
        /// Ids of the seeded rows. group and otherGroup both have the second user as their UserId,
        /// which the routing test relies on.
        /// </summary>
        private readonly int user, other, third, project, open, solved, model, relation, group, otherGroup;

        public ArticleTests()
        {
            using (var db = new ASSContext())
            {
                // Users are saved in the first SaveChanges together with the project, states,
                // model and relation type, because the groups below need the generated id of the
                // second user.
                var users = new[] { "Ana", "Beto", "Cira" }.Select(x => db.Users.Add(new UserInfo { Name = x })).ToList();
                var p = db.Projects.Add(new ProjectInfo { Name = "KB" });
                var s1 = db.Status.Add(new StatusInfo { Name = "Abierto" });
                // The Final flag marks this state as the one the tests treat as solved.
                var s2 = db.Status.Add(new StatusInfo { Name = "Solucionado", Final = 1 });
                var m = db.Models.Add(new ModelInfo { Name = "FAQ" });
                var r = db.RelationTypes.Add(new RelationTypeInfo { SourceName = "Causa", TargetName = "Efecto" });
                db.SaveChanges();
                // Groups are added after the first SaveChanges has assigned users[1].Id.
                var g1 = db.Groups.Add(new GroupInfo { Name = "Soporte", UserId = users[1].Id });
                var g2 = db.Groups.Add(new GroupInfo { Name = "Redes", UserId = users[1].Id });
                db.SaveChanges();
                (user, other, third, project, open, solved) = (users[0].Id, users[1].Id, users[2].Id, p.Id, s1.Id, s2.Id);
                (model, relation, group, otherGroup) = (m.Id, r.Id, g1.Id, g2.Id);
            }
            // Add records the current principal as AuthorId, and AddArticle relates nothing
            // without a principal, so a user is set before any test runs.
            SetUser(user);

            // Points the application instance at this test's container, so code that looks
            // services up through ApplicationContext gets the same registrations.
            ApplicationContext.Instance = new ApplicationInstance { ApplicationContainer = container };
            article = container.Resolve<IArticle>();
        }

        public void Dispose()
        {
            container.Dispose();
            // Clearing the principal stops one test's user from carrying over to the next test on
            // the same thread.
            Thread.CurrentPrincipal = null;
            ApplicationContext.Instance = previous;
        }

        /// <summary>
        /// Null removes the principal. Otherwise the principal carries the given id, the name
        /// "user" and no permissions.
        /// </summary>
        private static void SetUser(int? id) => Thread.CurrentPrincipal = id == null ? null
            : new RenlazaPrincipal(new RenlazaIdentity(id.Value, "user"), new List<PermissionAppInfo>());

        /// <summary>
        /// -1 means "use the seeded group", so callers can still pass null for no group. New("A")
        /// gets GroupId = group, while New("A", groupId: null) gets GroupId = null. StrId is "KB-"
        /// plus the title.
        /// </summary>
        private ArticleInfo New(string title, bool isPublic = false, string keyword = "", int? groupId = -1) => article.Add(new ArticleInfo
        {
            Title = title, StrId = "KB-" + title, Keyword = keyword, IsPublic = isPublic, ProjectId = project, TypeId = model,
            StateId = open, GroupId = groupId == -1 ? group : groupId, ResponsibleId = user
        });

        private static string[] Titles(IEnumerable<ArticleInfo> list) => list.Select(x => x.Title).ToArray();

        [Fact]
        public void Add_StoresTheArticleWithAuthorNamesDWAndHistory_AndEvaluatesTheRulesOfItsModel()
        {
            // Registers an alarm rule on this model and project whose condition is Title equal to
            // VPN. Alerts later returns the ids of the articles it fired on.
            var rule = AlarmRule.Add(model.ToString(), project, "Title", "\"VPN\"");
            var item = new ArticleInfo { Title = "VPN", ProjectId = project, TypeId = model, StateId = open, GroupId = group, ResponsibleId = user };
            ArticleInfo added = article.Add(item);

            // Add writes the generated id back into the object it was given, and returns an
            // article with the names of its state, group and model filled in.
            Assert.True(item.Id > 0);
            Assert.Equal(new object[] { user, "Abierto", "Soporte", "FAQ" }, new object[] { added.AuthorId, added.StateName, added.GroupName, added.TypeName });
            using (var db = new ASSContext())
            {
                // One Add gives exactly one DW row and exactly one history note for the article,
                // of type Creation.
                Assert.Equal(1, db.ArticlesDW.Count(x => x.Id == item.Id));
                Assert.Equal(NoteType.Creation, db.HistoryOpenedNotes.Single(x => x.ItemId == item.Id && x.ItemType == RenlazaType.Article).Type);
            }
            // The rule fired only for this article, which shows that Add evaluates the rules of
            // the article's model.
            Assert.Equal(new[] { item.Id }, AlarmRule.Alerts(rule));
        }

        [Fact]
        public void Add_WithoutGroupOrResponsible_AsArticleActionCreatesThem_ReturnsTheStoredArticle()
        {
            // No GroupId or ResponsibleId, as when a rule action creates an article. Add must
            // still store it and return it.
            var item = new ArticleInfo { Title = "Sin grupo", ProjectId = project, TypeId = model, StateId = open };
            Assert.Equal("Sin grupo", article.Add(item).Title);
            Assert.Equal(item.Id, article.GetObject(item.Id).Id);
        }

        [Fact]
        public void Update_StoresTheValuesWithThePreviousStateADWRowAndAModifiedNote()
        {
            ArticleInfo item = New("VPN");
            item.StateId = solved;
            item.Title = "VPN corporativa";

            ArticleInfo updated = article.Update(item);

            // PreviousStateId keeps the state the article had before this update, here open.
            Assert.Equal(new object[] { "VPN corporativa", "Solucionado", open }, new object[] { updated.Title, updated.StateName, updated.PreviousStateId });
            using (var db = new ASSContext())
            {
                // Each Add and each Update writes a DW row, so one add plus one update gives 2.
                Assert.Equal(2, db.ArticlesDW.Count(x => x.Id == item.Id));
                Assert.Contains(db.HistoryOpenedNotes.Where(x => x.ItemId == item.Id && x.ItemType == RenlazaType.Article), x => x.Type == NoteType.Modified);
            }
        }

        [Fact]
        public void ReOpen_BringsASolvedArticleBackToItsPreviousState_AndLeavesAnOpenOneAsItIs()
        {
            ArticleInfo neverSolved = New("Abierto");
            ArticleInfo item = New("Cerrado");
            item.StateId = solved;
            article.Update(item);

            // The solved article returns to open. The one never updated has no previous state, so
            // after ReOpen its PreviousStateId stays null.
            Assert.Equal(open, article.ReOpen(item.Id).StateId);
            Assert.Null(article.ReOpen(neverSolved.Id).PreviousStateId);
        }

        [Fact]
        public void Delete_RemovesTheArticleWithItsRelationsHitsFavoritesFoldersAndHistory()
        {
            // A is related to B and given a folder, a hit and a favorite, so Delete has to remove
            // all of these along with A's history.
            ArticleInfo a = New("A"), b = New("B");
            article.AddArticle(a.Id, b.Id, relation);
            article.AddFolder(Unique.Id(), a.Id);
            article.AddHit(new HitInfo { ArticleId = a.Id, UserId = user });
            article.AddFavorite(user, a.Id);

            article.Delete(a.Id);

            Assert.Null(article.GetObject(a.Id));
            // Deleting the parent also removes the relation as seen from the child's side.
            Assert.Empty(article.ListbyChild(b.Id, relation));
            Assert.False(article.IsFavorite(a.Id, user));
            using (var db = new ASSContext())
            {
                Assert.Empty(db.FolderItemOpeneds.Where(x => x.ItemId == a.Id && x.Type == RenlazaType.Article));
                Assert.Empty(db.HistoryOpenedNotes.Where(x => x.ItemId == a.Id && x.ItemType == RenlazaType.Article));
            }
        }

        [Fact]
        public void AddArticle_RelatesTwoArticlesBothWays_WithARowInTheHistoric_UntilDeleteArticle()
        {
            ArticleInfo a = New("A"), b = New("B"), c = New("C");
            // Relating A to B makes B a child of A and A a parent of B; C stays unrelated.
            article.AddArticle(a.Id, b.Id, relation);

            Assert.Equal(new[] { "B" }, Titles(article.ListbyParent(a.Id, relation)));
            // Seen from the parent, ReasonName is the relation type's TargetName.
            Assert.Equal("Efecto", article.ListbyParent(a.Id).Single().ReasonName);
            Assert.Equal(new[] { "A" }, Titles(article.ListbyChild(b.Id, relation)));
            Assert.Equal(new[] { "B" }, Titles(article.ListbyParentRules(a.Id, relation)));
            Assert.Equal(new[] { "A" }, Titles(article.ListbyChildRules(b.Id, relation)));
            // SearchnoParent and SearchnoChild return the project's articles that are neither the
            // given article nor already related to it. Only C is left.
            Assert.Equal(new[] { "C" }, Titles(article.SearchnoParent(null, project, a.Id, relation)));
            Assert.Equal(new[] { "C" }, Titles(article.SearchnoChild(null, project, b.Id, relation)));
            using (var db = new ASSContext())
            {
                // The historic row written for the relation records the name of the current user
                // who created it.
                Assert.Equal(new[] { "Ana" }, db.ArticleDWSelfs.Where(x => x.ParentId == a.Id).Select(x => x.UserName).ToArray());
            }

            article.DeleteArticle(a.Id, b.Id, relation);
            Assert.Empty(article.ListbyParent(a.Id, relation));
        }

        [Fact]
        public void AddArticle_WithoutACurrentUserOrWithAnUnknownRelation_RelatesNothing()
        {
            ArticleInfo a = New("A"), b = New("B");
            // -1 is not a relation type id that exists. The second call uses a valid relation but
            // no current principal. Both are expected to store nothing.
            article.AddArticle(a.Id, b.Id, -1);
            SetUser(null);
            article.AddArticle(a.Id, b.Id, relation);

            Assert.Empty(article.ListbyParent(a.Id));
        }

        [Fact]
        public void AddCIAndAddItem_RelateTheArticleWithACIAndAnItem_UntilDeleted()
        {
            // Ids from Unique.Id keep these relations apart from those of other tests on the same
            // database.
            int ci = Unique.Id(), item = Unique.Id();
            ArticleInfo a = New("A");
            New("B");
            article.AddCI(ci, a.Id, relation);
            article.AddItem(item, a.Id, relation);

            Assert.Equal(new[] { "A" }, Titles(article.ListbyCI(ci, relation)));
            Assert.Equal(new[] { "A" }, Titles(article.ListbyCIRules(ci, relation)));
            // The Searchno methods list the project's articles not yet related to the CI or item,
            // here only B.
            Assert.Equal(new[] { "B" }, Titles(article.SearchnoCI(null, project, ci, relation)));
            Assert.Equal(new[] { "A" }, Titles(article.ListbyItem(item)));
            Assert.Equal(new[] { "A" }, Titles(article.ListbyItemRules(item, relation)));
            Assert.Equal(new[] { "B" }, Titles(article.SearchnoItem(null, project, item, relation)));
            // CountbyItem counts the item's relations of the given type: 1 while A is related, 0
            // after DeleteItem.
            Assert.Equal(1, article.CountbyItem(item, relation));

            article.DeleteCI(ci, a.Id, relation);
            article.DeleteItem(item, a.Id, relation);
            Assert.Empty(article.ListbyCI(ci));
            Assert.Equal(0, article.CountbyItem(item, relation));
        }

        [Theory]
        [InlineData(RepositoryType.Postgres, "B")]
        [InlineData(RepositoryType.Historic, "C")]
        [InlineData(RepositoryType.Unified, "B,C")]
        public void ListbyParent_ListsTheOpenedClosedOrBothRelations(RepositoryType repository, string expected)
        {
            // B is related the normal way, which goes to the opened relations. C is inserted
            // straight into ArticleClosedSelfs. Postgres should read only the opened relations,
            // Historic only the closed ones, and Unified both, B before C.
            ArticleInfo a = New("A"), b = New("B"), c = New("C");
            article.AddArticle(a.Id, b.Id, relation);
            using (var db = new ASSContext())
            {
                db.ArticleClosedSelfs.Add(new ArticleSelfClosedInfo { ParentId = a.Id, ChildId = c.Id, TypeId = relation });
                db.SaveChanges();
            }

            Assert.Equal(expected, string.Join(",", Titles(article.ListbyParent(a.Id, relation, repository))));
        }

        [Fact]
        public void AddFolder_PutsTheArticleInTheFolder_UntilDeleteFolder()
        {
            // A unique folder id, so ListbyFolder sees only what this test puts in it.
            int folder = Unique.Id();
            ArticleInfo a = New("A");
            New("B");
            article.AddFolder(folder, a.Id);

            Assert.Equal(new[] { "A" }, Titles(article.ListbyFolder(folder)));
            // B is the project's one article not in the folder.
            Assert.Equal(new[] { "B" }, Titles(article.SearchnoFolder(null, project, folder)));

            article.DeleteFolder(folder, a.Id);
            Assert.Empty(article.ListbyFolder(folder));
        }

        [Fact]
        public void AddFavorite_MarksTheArticleForTheUser_UntilDeleteFavorite()
        {
            ArticleInfo a = New("A");
            article.AddFavorite(user, a.Id);

            Assert.True(article.IsFavorite(a.Id, user));
            // Favorites are kept per user: the second user never marked A.
            Assert.False(article.IsFavorite(a.Id, other));
            Assert.Equal(new[] { "A" }, Titles(article.ListFavorites(user)));

            article.DeleteFavorite(user, a.Id);
            Assert.False(article.IsFavorite(a.Id, user));
        }

        [Fact]
        public void AddHit_CountsTheVisits_ForTheMostVisitedAndTheLastVisitedLists()
        {
            ArticleInfo a = New("A"), b = New("B");
            // B gets two hits from the first user and A gets one from the second user.
            article.AddHit(new HitInfo { ArticleId = b.Id, UserId = user });
            article.AddHit(new HitInfo { ArticleId = b.Id, UserId = user });
            article.AddHit(new HitInfo { ArticleId = a.Id, UserId = other });

            // HitTotal counts every hit, including repeats by the same user.
            Assert.Equal(2, article.GetObject(b.Id).HitTotal);
            // Project-wide, B (2 hits) comes before A (1). Filtered by the first user, only B
            // remains. The last-ten list for the second user holds A, the only article that user
            // visited. The public list is empty because neither article is public.
            Assert.Equal(new[] { "B", "A" }, Titles(article.ListTopTenMostVisited(projectId: project)));
            Assert.Equal(new[] { "B" }, Titles(article.ListTopTenMostVisited(user, project)));
            Assert.Equal(new[] { "A" }, Titles(article.ListLastTenAdded(other, project)));
            Assert.Empty(article.ListTopTenMostVisitedPublic(projectId: project));
        }

        [Fact]
        public void ListLastTenAdded_ListsTheNewestFirst_PublicOnesOnlyInThePublicList()
        {
            New("A", isPublic: true);
            New("B");

            // B was added after A, so it comes first; only A is public.
            Assert.Equal(new[] { "B", "A" }, Titles(article.ListLastTenAdded(projectId: project)));
            Assert.Equal(new[] { "A" }, Titles(article.ListLastTenAddedPublic(projectId: project)));
        }

        [Fact]
        public void AddRating_AveragesTheRatings_ForGetRateHasRatingAndTheBestQualifiedLists()
        {
            ArticleInfo a = New("A"), b = New("B");
            // A is rated 5 and 1, and B is rated 4 by one user.
            article.AddRating(new RatingInfo { ArticleId = a.Id, UserId = user, Value = 5 });
            article.AddRating(new RatingInfo { ArticleId = a.Id, UserId = other, Value = 1 });
            article.AddRating(new RatingInfo { ArticleId = b.Id, UserId = other, Value = 4 });

            RatingValuesInfo rate = article.GetRate(a.Id);
            // A has one vote in bucket 1 and one in bucket 5, two votes in total, and an average
            // of (5 + 1) / 2 = 3.
            Assert.Equal(new[] { 1, 0, 0, 0, 1, 2 }, new[] { rate.Rating1Count, rate.Rating2Count, rate.Rating3Count, rate.Rating4Count, rate.Rating5Count, rate.RatingCount });
            Assert.Equal(3, rate.AvgRating);
            Assert.Equal(3, article.GetObject(a.Id).RatingTotal);
            Assert.True(article.HasRating(a.Id, user));
            Assert.False(article.HasRating(b.Id, user));
            // B's average of 4 puts it ahead of A's 3. The first user's own list holds only A, the
            // one article that user rated. An id with no ratings averages 0.
            Assert.Equal(new[] { "B", "A" }, Titles(article.ListTopTenQualified(projectId: project)));
            Assert.Equal(new[] { "A" }, Titles(article.ListTopTenQualified(user, project)));
            Assert.Equal(0, article.GetRate(Unique.Id()).AvgRating);
        }

        [Fact]
        public void Search_FindsByTitleOrKeyword_PublicOnesInThePublicSearch_AndCountsWhoSearchedEachWord()
        {
            New("Reiniciar VPN", isPublic: true);
            New("Impresora", keyword: "vpn");
            New("Correo");

            // Search matches "vpn" in a title regardless of case and in a keyword. The titles are
            // sorted because the test doesn't fix the order of the results.
            Assert.Equal(new[] { "Impresora", "Reiniciar VPN" }, Titles(article.Search("vpn", project)).OrderBy(x => x));
            Assert.Equal(3, article.List(project).Count);
            Assert.Equal(new[] { "Reiniciar VPN" }, Titles(article.SearchByProjectPublic(project, "vpn")));
            // SearchByProject with a user also records the search. It is called three times, twice
            // by the first user and once by the second, yet the count for the word is 2, so each
            // user is counted once.
            Assert.Equal(2, article.SearchByProject(project, "vpn", user).Count);
            article.SearchByProject(project, "vpn", user);
            article.SearchByProject(project, "vpn", other);

            ResultsInfo result = article.ListResultbyProject(project).Single();
            Assert.Equal(new object[] { "vpn", 2 }, new object[] { result.Word, result.Count });
            // ISearchable is resolved by the full name of the Article type; searching "reiniciar"
            // finds only the article whose title has that word.
            Assert.Equal(new[] { "Reiniciar VPN" }, container.Resolve<ISearchable>(typeof(Article).FullName).ListSearchValues("reiniciar", project, model, RenlazaType.Item, "ArticleId").Select(x => x.Name));
        }

        [Fact]
        public void AddKeySystemAndAddKeyUser_StoreTheKeywordsAsPrivateOrPublic()
        {
            ArticleInfo a = New("A");
            article.AddKeySystem(a.Id, "vpn");
            article.AddKeyUser(a.Id, "red");

            using (var db = new ASSContext())
            {
                // AddKeySystem stores the word with Public 0 and AddKeyUser with Public 1.
                // Ordering by Id keeps the order in which they were added.
                Assert.Equal(new[] { "vpn:0", "red:1" }, db.Keywords.Where(x => x.ArticleId == a.Id).OrderBy(x => x.Id).ToList().Select(x => x.Word + ":" + x.Public));
            }
        }

        [Fact]
        public void Route_ReassignsTheArticleByHand_AndRecordsTheRouting()
        {
            ArticleInfo a = New("A");
            // UserReplace is the new responsible. The stored routing's CreateUser is expected to
            // be the current principal.
            var routing = new RoutingManualInfo { CaseId = a.Id, UserReplace = other, CauseName = "Vacaciones" };

            article.Route(routing);

            Assert.Equal(other, article.GetObject(a.Id).ResponsibleId);
            using (var db = new ASSContext())
            {
                var stored = db.RoutingManuals.Single(x => x.CaseId == a.Id);
                Assert.Equal((other, user), (stored.UserReplace, stored.CreateUser));
            }
        }

        [Fact]
        public void Route_ReassignsTheUsersArticles_ToTheRoleUserOrTheGroupResponsible_AsTheirProjectAndGroupSay()
        {
            // byRole is in group, byUsers in otherGroup and kept has no group; all three start
            // with the first user as responsible.
            ArticleInfo byRole = New("Rol"), byUsers = New("Usuarios", groupId: otherGroup), kept = New("Sin grupo", groupId: null);
            var configs = new List<RoutingConfigInfo>
            {
                new RoutingConfigInfo { ProjectId = project, GroupId = group, Balance = BalanceType.Role, UserId = third },
                new RoutingConfigInfo { ProjectId = project, GroupId = otherGroup, Balance = BalanceType.Users }
            };

            // Routes away from the first user, who is the responsible of all three articles.
            var routing = new RoutingInfo { Id = Unique.Id(), UserId = user };
            article.Route(routing, configs);

            // The article without a group matches no config, so it keeps its responsible.
            Assert.Equal(new int?[] { third, other, user }, new[] { byRole, byUsers, kept }.Select(x => article.GetObject(x.Id).ResponsibleId));
            using (var db = new ASSContext())
            {
                // Only the two reassigned articles get a RoutingExec row under this routing id.
                Assert.Equal(new[] { byRole.Id, byUsers.Id }, db.RoutingExecs.Where(x => x.RoutingId == routing.Id).Select(x => x.CaseId).OrderBy(x => x));
            }
        }

        [Fact]
        public void ListExportAndImport_CarryTheArticlesOfAProjectIntoAnother()
        {
            New("A");
            New("B");
            int target;
            using (var db = new ASSContext())
            {
                // A second project, created here, receives the import.
                var p = db.Projects.Add(new ProjectInfo { Name = "Destino" });
                db.SaveChanges();
                target = p.Id;
            }

            using (var stream = new MemoryStream())
            {
                // The export is written to memory and rewound to position 0 so Import reads it
                // from the start.
                article.ListExport(stream, project);
                stream.Position = 0;
                article.Import(stream, target);
            }

            Assert.Equal(new[] { "A", "B" }, Titles(article.List(target)).OrderBy(x => x));
        }

        [Fact]
        public void Hooks_RelateApproveNoteAndEvaluateTheArticles()
        {
            ArticleInfo a = New("VPN"), b = New("Correo");
            string name = nameof(RenlazaType.Article);

            RelationableInfo relationable = container.Resolve<IRelationable>(name).GetRelationObject(a.Id);
            // The text joins StrId and Title: New set StrId to "KB-VPN", which gives "KB-VPN:
            // VPN". The unknown id -1 gives null.
            Assert.Equal(new object[] { RenlazaType.Article, "KB-VPN: VPN" }, new object[] { relationable.Type, relationable.Text });
            Assert.Null(container.Resolve<IRelationable>(name).GetRelationObject(-1));

            // Approving with the solved state moves the article to that state.
            container.Resolve<IApprovable>(name).Approve(a.Id, solved, null, DateTime.Now, other);
            Assert.Equal(solved, article.GetObject(a.Id).StateId);

            // The HasNewNote rule is registered before the note is added. AddNote is then expected
            // to copy the note's text into a DW row and to fire the rule for that article.
            var noted = AlarmRule.Add(model.ToString(), project, "HasNewNote", "true");
            container.Resolve<IHistoriable>(name).AddNote(new HistoryInfo { ItemId = a.Id, UserId = other, Date = DateTime.Now.AddSeconds(1), DescriptionNoHtml = "Ver anexo" });
            using (var db = new ASSContext())
            {
                Assert.Contains(db.ArticlesDW.Where(x => x.Id == a.Id), x => x.Note == "Ver anexo");
            }
            Assert.Equal(new[] { a.Id }, AlarmRule.Alerts(noted));

            // A rule on ProjectId matches both articles, so EvaluateRules on both ids alerts both.
            var all = AlarmRule.Add(model.ToString(), project, "ProjectId", project.ToString());
            container.Resolve<IEvaluable>(name).EvaluateRules(new List<int> { a.Id, b.Id });
            Assert.Equal(new[] { a.Id, b.Id }, AlarmRule.Alerts(all));
        }
    }
}
