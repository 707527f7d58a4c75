using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Practices.Unity.InterceptionExtension;
using Moq;
using Renlaza.ASMS.Business.Rules;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.ASMS.Util;
using Renlaza.CMDB.Data.Context;
using Renlaza.Common.Entities;
using UserInfo = Renlaza.ASMS.Entities.UserInfo;
using Renlaza.Common.Security;
using Renlaza.Common.Util;
using Renlaza.QUAMELIO.Business.Rules;
using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    /// <summary>
    /// Items registered as QUAMELIOFactory registers it (FactoryUtil constructor, interface interception), on the
    /// test database. The platform's rule classes it calls: History and RelationTypes as they are; the others, not
    /// in the build yet, as loose doubles under the name FactoryUtil resolves them by.
    /// </summary>
    public class ItemsTests : IDisposable
    {
        private readonly QUAMELIOContext context = new QUAMELIOContext();
        private readonly UnityContainer container = new UnityContainer();
        private readonly Mock<IRule> rules;
        private readonly int userId = Unique.Id(), modelId = Unique.Id(), projectId, openState, closedState, relation;
        private readonly IItems items;

        public ItemsTests()
        {
            container.AddNewExtension<Interception>();
            container.RegisterInstance(context);
            container.RegisterInstance<BaseContext>(context);
            container.RegisterInstance<CMDBContext>(context);
            Platform<IHistory, History>();
            Platform<IRelationType, RelationTypes>();
            rules = Double<IRule>();
            Double<IStatus>().Setup(x => x.ListInitialbyModel(RenlazaType.Incident, modelId)).Returns(() => new List<StatusInfo> { new StatusInfo { Id = openState } });
            Double<IUser>().Setup(x => x.GetObject(userId)).Returns(new UserInfo { Id = userId, Name = "Agente" });
            Double<ISetting>();
            Double<IIntegrations>();
            Double<ISurvey>();
            Double<IFields>();
            Double<ITimes>();
            Double<IApprovals>();
            Double<IConcurrency>();
            Double<IFiles>();
            container.RegisterType<ICostModels, CostModels>();
            Register<IItems>(null);
            Register<IEvaluable>(RenlazaType.Incident.ToString());
            Register<IRelationable>(RenlazaType.Incident.ToString());
            items = container.Resolve<IItems>();

            var project = new ProjectInfo { Name = "Mesa " + modelId, UserId = userId, Active = 1 };
            context.Projects.Add(project);
            var open = new StatusInfo { Name = "Abierto", Type = RenlazaType.Incident, ModelId = modelId, Initial = 1 };
            var closed = new StatusInfo { Name = "Cerrado", Type = RenlazaType.Incident, ModelId = modelId, Final = 1 };
            context.Status.Add(open);
            context.Status.Add(closed);
            context.SaveChanges();
            var type = new RelationTypeInfo { SourceType = RenlazaType.Incident, TargetType = RenlazaType.Incident, SourceName = "Padre de", TargetName = "Hijo de" };
            new RelationTypeDAO(context).Add(type);
            projectId = project.Id;
            openState = open.Id;
            closedState = closed.Id;
            relation = type.Id;
            Thread.CurrentPrincipal = new RenlazaPrincipal(new RenlazaIdentity(userId, "agente"), new List<PermissionAppInfo>());
        }

        public void Dispose()
        {
            Thread.CurrentPrincipal = null;
            container.Dispose();
            context.Dispose();
        }

        [Fact]
        public void Add_StoresTheCaseWithItsNumberAndNames_AndEvaluatesTheRulesOfItsModel()
        {
            ItemInfo added = items.Add(NewItem());

            Assert.Equal("1", added.IdbyProject);
            Assert.Equal("Abierto", added.StateName);
            Assert.Equal("Mesa " + modelId, added.ProjectName);
            Assert.False(added.isClosed);
            using (var db = new QUAMELIOContext())
            {
                Assert.Equal("Caso", db.ItemsOpened.Single(x => x.Id == added.Id).Subject);
                Assert.Equal("1", db.ItemDWLasts.Single(x => x.Id == added.Id).IdbyProject);
            }
            rules.Verify(x => x.Evaluate(It.Is<ItemOpened>(i => i.Id == added.Id), modelId.ToString(), projectId), Moq.Times.Once);
        }

        [Fact]
        public void AddItem_RelatesTheCasesWithANoteOnBoth_AndDeleteItem_UnrelatesThem()
        {
            ItemInfo parent = items.Add(NewItem()), child = items.Add(NewItem());

            items.AddItem(parent.Id, child.Id, relation);

            Assert.Equal(new[] { child.Id }, items.ListbyParent(parent.Id, relation, RepositoryType.Available).Select(x => x.Id));
            Assert.Equal(new[] { parent.Id }, items.ListbyChild(child.Id, relation, RepositoryType.Available).Select(x => x.Id));
            using (var db = new QUAMELIOContext())
            {
                Assert.Equal(2, db.HistoryOpenedNotes.Count(x => (x.ItemId == parent.Id || x.ItemId == child.Id) && x.Type == NoteType.ItemCIAdd));
            }

            items.DeleteItem(parent.Id, child.Id, relation);

            Assert.Empty(items.ListbyParent(parent.Id, relation, RepositoryType.Available));
        }

        [Fact]
        public void AddItem_WithoutACurrentUser_RelatesNothing()
        {
            ItemInfo parent = items.Add(NewItem()), child = items.Add(NewItem());
            Thread.CurrentPrincipal = null;

            items.AddItem(parent.Id, child.Id, relation);

            Assert.Empty(items.ListbyParent(parent.Id, relation, RepositoryType.Available));
        }

        [Fact]
        public void AddCI_RelatesTheCIWithTheNoteOfTheCIRegisteredAsCI_AndDeleteCI_UnrelatesIt()
        {
            ItemInfo item = items.Add(NewItem());
            int ci = Unique.Id();
            var cis = new Mock<IRelationable>();
            cis.Setup(x => x.GetRelationObject(ci)).Returns(new RelationableInfo { Id = ci, Type = RenlazaType.CI, Text = "Servidor" });
            container.RegisterInstance(RenlazaType.CI.ToString(), cis.Object);

            items.AddCI(item.Id, ci, relation);

            Assert.Equal(new[] { item.Id }, items.ListbyCI(ci, relation, RepositoryType.Available).Select(x => x.Id));
            using (var db = new QUAMELIOContext())
            {
                Assert.Equal(1, db.HistoryOpenedNotes.Count(x => x.ItemId == ci && x.ItemType == RenlazaType.CI));
            }

            items.DeleteCI(item.Id, ci, relation);

            Assert.Empty(items.ListbyCI(ci, relation, RepositoryType.Available));
        }

        [Fact]
        public void Update_ToAFinalState_MovesTheCaseAndItsCIsToTheClosedRepository()
        {
            ItemInfo item = items.Add(NewItem());
            int ci = Unique.Id();
            new CIItemOpenedDAO(context).Add(item.Id, ci, relation, userId, DateTime.Now);

            items.Update(new ItemOpened(item) { StateId = closedState, ModifiedDate = null });

            using (var db = new QUAMELIOContext())
            {
                Assert.False(db.ItemsOpened.Any(x => x.Id == item.Id));
                Assert.NotNull(db.ItemDWLasts.Single(x => x.Id == item.Id).ClosedDate);
                Assert.Equal(new[] { ci }, db.CIItemCloseds.Where(x => x.ParentId == item.Id).Select(x => x.ChildId));
                Assert.False(db.CIItemOpeneds.Any(x => x.ParentId == item.Id));
            }
            Assert.Equal(new[] { item.Id }, items.ListbyCI(ci, relation, RepositoryType.Historic).Select(x => x.Id));
        }

        [Fact]
        public void ReOpen_CreatesTheCaseAgainInTheInitialStateOfItsModel_WithItsCIs()
        {
            ItemInfo item = items.Add(NewItem());
            int ci = Unique.Id();
            new CIItemOpenedDAO(context).Add(item.Id, ci, relation, userId, DateTime.Now);
            items.Update(new ItemOpened(item) { StateId = closedState, ModifiedDate = null });

            int reopened = items.ReOpen(item.Id).Value;

            Assert.NotEqual(item.Id, reopened);
            using (var db = new QUAMELIOContext())
            {
                ItemOpened opened = new ItemOpenedDAO(db).GetCompleteObject(reopened);
                Assert.Equal(openState, opened.StateId);
                Assert.Equal(closedState, opened.PreviousStateId);
                Assert.Equal(item.IdbyProject, opened.IdbyProject);
                Assert.False(db.ItemDWLasts.Any(x => x.Id == item.Id));
                Assert.Equal(openState, db.ItemDWLasts.Single(x => x.Id == reopened).StateId);
                Assert.Equal(new[] { ci }, db.CIItemOpeneds.Where(x => x.ParentId == reopened).Select(x => x.ChildId));
            }
        }

        [Fact]
        public void ReOpen_OfACaseThatIsNotClosed_ReturnsNull()
        {
            ItemInfo item = items.Add(NewItem());

            Assert.Null(items.ReOpen(item.Id));
            Assert.Null(items.ReOpen(Unique.Id()));
        }

        [Fact]
        public void EvaluateRules_AsTheTimeModuleResolvesIt_EvaluatesEachOpenCase()
        {
            ItemInfo first = items.Add(NewItem()), second = items.Add(NewItem());
            rules.Invocations.Clear();

            container.Resolve<IEvaluable>(RenlazaType.Incident.ToString()).EvaluateRules(new List<int> { first.Id, second.Id, Unique.Id() });

            rules.Verify(x => x.Evaluate(It.Is<ItemOpened>(i => i.Id == first.Id && i.StateName == "Abierto"), modelId.ToString(), projectId), Moq.Times.Once);
            rules.Verify(x => x.Evaluate(It.Is<ItemOpened>(i => i.Id == second.Id), modelId.ToString(), projectId), Moq.Times.Once);
            Assert.Equal(2, rules.Invocations.Count);
        }

        [Fact]
        public void AddAccounting_AddsTheEffortOfAllRecordsToTheCase()
        {
            ItemInfo item = items.Add(NewItem());

            items.AddAccounting(item.Id, userId, 30);
            ItemInfo result = items.AddAccounting(new ItemAccountingInfo { ItemId = item.Id, Effort = 15 });

            Assert.Equal(45, result.Effort);
            using (var db = new QUAMELIOContext())
            {
                Assert.Equal(45, db.ItemsOpened.Single(x => x.Id == item.Id).Effort);
                Assert.Equal(new int?[] { userId, userId }, db.ItemAccountingInfos.Where(x => x.ItemId == item.Id).Select(x => x.UserId));
            }
        }

        private ItemInfo NewItem()
        {
            return new ItemInfo { Type = RenlazaType.Incident, Subject = "Caso", ProjectId = projectId, ModelId = modelId, StateId = openState };
        }

        private void Register<TInterface>(string name)
        {
            ((IUnityContainer)container).RegisterType(typeof(TInterface), typeof(Items), name, new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<QUAMELIOContext, Items>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(), new Interceptor<InterfaceInterceptor>());
        }

        private void Platform<TInterface, TClass>() where TClass : TInterface
        {
            container.RegisterType<TInterface, TClass>(typeof(QUAMELIOContext).Name, FactoryUtil.GeInjectionConstructor<QUAMELIOContext, TClass>());
        }

        private Mock<T> Double<T>() where T : class
        {
            var mock = new Mock<T> { DefaultValueProvider = new EmptyLists() };
            container.RegisterInstance(typeof(QUAMELIOContext).Name, mock.Object);
            return mock;
        }

        /// <summary>Doubles answer empty lists, as the platform's classes do when they find nothing.</summary>
        private sealed class EmptyLists : LookupOrFallbackDefaultValueProvider
        {
            public EmptyLists()
            {
                Register(typeof(List<>), (type, mock) => Activator.CreateInstance(type));
            }
        }
    }
}
