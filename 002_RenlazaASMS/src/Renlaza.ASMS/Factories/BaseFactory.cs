/*
 * Builds a Unity container extension that makes one product's context the constructor argument for
 * every platform data-access and business-rule class. When the extension is added, Initialize
 * first turns on interception and then registers every class under the name of the TContext type.
 * Each DAO is built with TContext. Each rule is built through FactoryUtil, so a product's rules
 * can resolve the named platform classes that share the same context. The Renlaza.Common classes
 * are registered without a name, so the last product extension added to the container decides
 * which context they use.
 */
using Renlaza.ASMS.Business.Rules;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Interfaces;
using Renlaza.ASMS.Util;
using Renlaza.Common.Business.Rules;
using Renlaza.Common.Data.Access;
using Renlaza.Common.Interfaces;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.InterceptionExtension;
using InterfacesRule = Renlaza.OBVERO.Business.Rules.Interfaces;

namespace Renlaza.ASMS.Factories
{
    /// <summary>
    /// Clase base de las fabricas de los productos: agrega la intercepcion al contenedor y registra las clases
    /// de la plataforma (DAOs y reglas de negocio de ASMS) con el nombre del contexto <typeparamref name="TContext"/>,
    /// construidas con ese contexto; asi las resuelven las reglas de cada producto (<see cref="FactoryUtil"/>).
    /// </summary>
    /// <typeparam name="TContext">Contexto del producto</typeparam>
    public class BaseFactory<TContext> : UnityContainerExtension
        where TContext : BaseContext
    {
        /// <summary>
        /// Inicializa las clases de la plataforma con el nombre del contexto.
        /// </summary>
        protected override void Initialize()
        {
            // Interception must be in the container before any registration below, because every
            // registration carries an InterceptionBehavior and an Interceptor, which only take
            // effect when this extension is present.
            this.Container.AddNewExtension<Interception>();
            // The registration name is the simple type name of the context. For a context type
            // named CMDBContext, every platform DAO and rule is registered under "CMDBContext".
            // Two products therefore sit side by side in one container without overwriting each
            // other's named entries.
            this.RegisterPlatform(typeof(TContext).Name);
        }

        /// <summary>
        /// Registra los DAOs y las reglas de negocio de la plataforma.
        /// </summary>
        /// <param name="name">Nombre de los registros (null: registros por defecto)</param>
        protected void RegisterPlatform(string name)
        {
            #region DAO

            // Each DAO is registered as its own concrete type under the given name, with no
            // interface mapping. A consumer must resolve the DAO type itself with that name to get
            // the instance built with TContext. Registering the same type and name again replaces
            // the earlier entry.
            this.RegisterDAO<ArticleItemOpenedDAO>(name);
            this.RegisterDAO<ArticleItemClosedDAO>(name);
            this.RegisterDAO<ArticleItemDWDAO>(name);
            this.RegisterDAO<CIItemOpenedDAO>(name);
            this.RegisterDAO<CIItemClosedDAO>(name);
            this.RegisterDAO<CIItemDWDAO>(name);
            this.RegisterDAO<CalendarDayDAO>(name);
            this.RegisterDAO<CalendarHourDAO>(name);
            this.RegisterDAO<ConcurrencyDAO>(name);
            this.RegisterDAO<ContractDAO>(name);
            this.RegisterDAO<ContractSelfDAO>(name);
            this.RegisterDAO<ContractProjectDAO>(name);
            this.RegisterDAO<ContractCIOpenedDAO>(name);
            this.RegisterDAO<ContractServiceOpenedDAO>(name);
            this.RegisterDAO<ContractSlaOpenedDAO>(name);
            this.RegisterDAO<FieldDAO>(name);
            this.RegisterDAO<FieldBuiltinDAO>(name);
            this.RegisterDAO<FieldValueDAO>(name);
            this.RegisterDAO<FieldOpenedDataDAO>(name);
            this.RegisterDAO<FieldClosedDataDAO>(name);
            this.RegisterDAO<FieldDWDataDAO>(name);
            this.RegisterDAO<FieldHistoryDataDAO>(name);
            this.RegisterDAO<FoldersDAO>(name);
            this.RegisterDAO<FolderTypeDAO>(name);
            this.RegisterDAO<FolderItemOpenedDAO>(name);
            this.RegisterDAO<FolderItemClosedDAO>(name);
            this.RegisterDAO<FormDAO>(name);
            this.RegisterDAO<GeoFenceDAO>(name);
            this.RegisterDAO<GroupDAO>(name);
            this.RegisterDAO<GroupUserDAO>(name);
            this.RegisterDAO<GroupViewDAO>(name);
            this.RegisterDAO<GroupProjectDAO>(name);
            this.RegisterDAO<HistoryOpenedDAO>(name);
            this.RegisterDAO<HistoryClosedDAO>(name);
            this.RegisterDAO<IntegrationDAO>(name);
            this.RegisterDAO<InterfaceDAO>(name);
            this.RegisterDAO<InterfaceBuiltinDAO>(name);
            this.RegisterDAO<InterfaceStatusDAO>(name);
            this.RegisterDAO<ModelProfileDAO>(name);
            this.RegisterDAO<PositionHistDAO>(name);
            this.RegisterDAO<PositionLastDAO>(name);
            this.RegisterDAO<ProjectDAO>(name);
            this.RegisterDAO<ProjectGroupDAO>(name);
            this.RegisterDAO<ProjectUserDAO>(name);
            this.RegisterDAO<RelationTypeDAO>(name);
            this.RegisterDAO<RelationClassDAO>(name);
            this.RegisterDAO<RiskDAO>(name);
            this.RegisterDAO<RiskAnswerDAO>(name);
            this.RegisterDAO<RiskQuestionDAO>(name);
            this.RegisterDAO<RoleDAO>(name);
            this.RegisterDAO<RoleAccessDAO>(name);
            this.RegisterDAO<RolePermissionDAO>(name);
            this.RegisterDAO<PermissionDAO>(name);
            this.RegisterDAO<RoutingConfigDAO>(name);
            this.RegisterDAO<RoutingExecDAO>(name);
            this.RegisterDAO<RoutingManualDAO>(name);
            this.RegisterDAO<RuleActionTypeDAO>(name);
            this.RegisterDAO<RuleConditionDAO>(name);
            this.RegisterDAO<RuleParamDAO>(name);
            this.RegisterDAO<SettingDAO>(name);
            this.RegisterDAO<ShiftDAO>(name);
            this.RegisterDAO<SurveyConfigDAO>(name);
            this.RegisterDAO<SurveyDataDAO>(name);
            this.RegisterDAO<TaskDAO>(name);
            this.RegisterDAO<TaskPredecessorDAO>(name);
            this.RegisterDAO<TaskStatusDAO>(name);
            this.RegisterDAO<TemplateDAO>(name);
            this.RegisterDAO<UserDAO>(name);
            this.RegisterDAO<UserAuthenticationDAO>(name);
            this.RegisterDAO<UserCIOpenedDAO>(name);
            this.RegisterDAO<UserGroupDAO>(name);
            this.RegisterDAO<RuleDAO>(name);
            this.RegisterDAO<RuleActionDAO>(name);
            this.RegisterDAO<ApprovalDAO>(name);
            this.RegisterDAO<CalendarDAO>(name);
            this.RegisterDAO<CostDAO>(name);
            this.RegisterDAO<CostCenterDAO>(name);
            this.RegisterDAO<CostCenterItemDAO>(name);
            this.RegisterDAO<CostCenterProjectDAO>(name);
            this.RegisterDAO<FieldStatusDAO>(name);
            this.RegisterDAO<FileDAO>(name);
            this.RegisterDAO<MatrixDAO>(name);
            this.RegisterDAO<ModelDAO>(name);
            this.RegisterDAO<StatusDAO>(name);
            this.RegisterDAO<StatusReasonDAO>(name);
            this.RegisterDAO<StatusTransitionDAO>(name);
            this.RegisterDAO<TimeDAO>(name);
            this.RegisterDAO<TimeStatusDAO>(name);
            this.RegisterDAO<TimeOpenedDataDAO>(name);
            this.RegisterDAO<TimeClosedDataDAO>(name);
            this.RegisterDAO<TimeSlaOpenedDAO>(name);
            this.RegisterDAO<TimeSlaClosedDAO>(name);
            this.RegisterDAO<ArticleCIOpenedDAO>(name);
            this.RegisterDAO<ArticleCIDWDAO>(name);
            this.RegisterDAO<ServiceGroupOpenedDAO>(name);
            this.RegisterDAO<ServiceGroupClosedDAO>(name);
            this.RegisterDAO<EventCIOpenedDAO>(name);
            this.RegisterDAO<EventCIClosedDAO>(name);
            this.RegisterDAO<EventCIDWDAO>(name);
            this.RegisterDAO<CompanyDAO>(name);
            this.RegisterDAO<ProjectCompanyDAO>(name);
            this.RegisterDAO<MailTemplateDAO>(name);
            this.RegisterDAO<TourDAO>(name);
            this.RegisterDAO<TourStepDAO>(name);
            this.RegisterDAO<TourUserDAO>(name);
            this.RegisterDAO<WebServiceDAO>(name);
            this.RegisterDAO<WizardDAO>(name);
            this.RegisterDAO<WizardTourDAO>(name);
            this.RegisterDAO<WizardUserDAO>(name);
            this.RegisterDAO<AlertDAO>(name);
            this.RegisterDAO<ApprovalGroupDAO>(name);
            this.RegisterDAO<ApprovalOpenedDataDAO>(name);
            this.RegisterDAO<ApprovalOpenedDetailDAO>(name);
            this.RegisterDAO<ProfileDAO>(name);
            this.RegisterDAO<RoutingDAO>(name);
            this.RegisterDAO<ServiceCIOpenedDAO>(name);
            this.RegisterDAO<ProcessDAO>(name);
            this.RegisterDAO<ProcessProjectDAO>(name);
            this.RegisterDAO<ProcessInstanceDAO>(name);
            this.RegisterDAO<ServiceProcessOpenedDAO>(name);

            #endregion

            #region Rules

            // Rules map an interface to a class, so consumers resolve them by interface and name.
            // The order of these calls does not matter, because Unity resolves dependencies only
            // when an object is requested.
            this.RegisterRule<ICatalogs, Catalogs>(name);
            this.RegisterRule<IConcurrency, Concurrency>(name);
            this.RegisterRule<IForm, Form>(name);
            this.RegisterRule<IGeoFences, GeoFences>(name);
            this.RegisterRule<IGroup, Group>(name);
            this.RegisterRule<IHistory, History>(name);
            this.RegisterRule<IIntegrations, Integrations>(name);
            // InterfacesRule is the alias declared in the usings for a class in another namespace.
            // It is spelled out so the class name does not clash with the Renlaza.ASMS.Interfaces
            // namespace.
            this.RegisterRule<IInterfaces, InterfacesRule>(name);
            this.RegisterRule<IModelProfiles, ModelProfiles>(name);
            this.RegisterRule<IPositions, Positions>(name);
            this.RegisterRule<IProjects, Projects>(name);
            this.RegisterRule<IRelationType, RelationTypes>(name);
            this.RegisterRule<IRisk, Risk>(name);
            this.RegisterRule<IRoles, Roles>(name);
            this.RegisterRule<IPermission, Permissions>(name);
            this.RegisterRule<IShifts, Shifts>(name);
            this.RegisterRule<ITask, Task>(name);
            this.RegisterRule<ICalendar, Calendar>(name);
            this.RegisterRule<ICostCenters, CostCenters>(name);
            this.RegisterRule<IFields, Fields>(name);
            this.RegisterRule<IFiles, Files>(name);
            this.RegisterRule<IMatrix, Matrix>(name);
            this.RegisterRule<IModel, Model>(name);
            this.RegisterRule<IStatus, Status>(name);
            this.RegisterRule<ITimes, Times>(name);
            // The Interfaces. prefix resolves from Renlaza.ASMS.Factories to
            // Renlaza.ASMS.Interfaces. Writing the bare name would be ambiguous, because the
            // imported Common interfaces also declare types with some of these names, such as
            // IUser and ISetting.
            this.RegisterRule<Interfaces.IRule, Rule>(name);
            this.RegisterRule<IApprovals, Approvals>(name);
            this.RegisterRule<IHelp, Help>(name);
            this.RegisterRule<IMail, Mail>(name);
            this.RegisterRule<IWebService, WebService>(name);
            this.RegisterRule<IAlarms, Alarms>(name);
            this.RegisterRule<IDashboards, Dashboards>(name);
            this.RegisterRule<IReports, Reports>(name);
            this.RegisterRule<IAuthentication, Authentication>(name);
            this.RegisterRule<Interfaces.IUser, User>(name);
            this.RegisterRule<Interfaces.ISetting, Setting>(name);
            this.RegisterRule<IFolders, Folders>(name);
            this.RegisterRule<ITemplates, Templates>(name);
            this.RegisterRule<IProfiles, Profiles>(name);
            this.RegisterRule<IContract, Contract>(name);
            this.RegisterRule<IRouting, Routing>(name);
            this.RegisterRule<ISurvey, Survey>(name);

            #endregion

            #region Renlaza.Common

            // Las reglas resuelven las clases del framework sin nombre (FactoryUtil): cada fabrica las registra sin
            // nombre con su contexto y valen las del ultimo producto agregado al contenedor, que asi escriben con el
            // contexto (y en la transaccion) de las reglas de ese producto.
            this.RegisterDAO<CatalogCategoryDAO>(null);
            // Like the block above, these go through RegisterDAO and so take TContext as their
            // constructor argument. The null name makes them the container's default registration
            // for each type.
            this.RegisterDAO<CatalogValuesDAO>(null);
            this.RegisterDAO<DashBoardDAO>(null);
            this.RegisterDAO<ReportDAO>(null);
            this.RegisterDAO<ScheduleDAO>(null);
            this.RegisterDAO<AppSettingDAO>(null);
            this.RegisterDAO<AuthProviderDAO>(null);
            this.RegisterDAO<LdapConfigurationDAO>(null);
            this.RegisterDAO<UserAuditDAO>(null);

            // RegisterCommon takes no name, so these interfaces always get the default
            // registration. Common.Interfaces.IUser and Common.Interfaces.ISetting below are
            // separate registrations from the ASMS IUser and ISetting registered as rules above.
            this.RegisterCommon<ICatalog, Catalog>();
            this.RegisterCommon<IContentManager, ContentManager>();
            this.RegisterCommon<IDashboard, Dashboard>();
            this.RegisterCommon<IReport, Report>();
            this.RegisterCommon<ISchedule, Schedule>();
            this.RegisterCommon<Common.Interfaces.IUser, UserAccount>();
            this.RegisterCommon<Common.Interfaces.ISetting, AppSetting>();
            this.RegisterCommon<IAuthProvider, AuthProvider>();
            this.RegisterCommon<ILdapConfiguration, LdapConfiguration>();
            this.RegisterCommon<IUserImporter, UserImporter>();
            this.RegisterCommon<IAudit, Audit>();

            #endregion
        }

        /// <summary>
        /// Registra un DAO de la plataforma, construido con el contexto.
        /// </summary>
        /// <typeparam name="TDAO">DAO</typeparam>
        /// <param name="name">Nombre del registro</param>
        private void RegisterDAO<TDAO>(string name)
        {
            // HierarchicalLifetimeManager keeps one instance per container: a child container gets
            // its own instance, which is disposed with that child.
            // InjectionConstructor(typeof(TContext)) selects the constructor whose single
            // parameter is TContext and resolves that context from the container.
            // VirtualMethodInterceptor builds a derived class, so PolicyInjectionBehavior can
            // apply call handlers only to virtual members of a non-sealed DAO.
            this.Container.RegisterType<TDAO>(
                name,
                new HierarchicalLifetimeManager(),
                new InjectionConstructor(typeof(TContext)),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<VirtualMethodInterceptor>());
        }

        /// <summary>
        /// Registra una clase del framework (Renlaza.Common): sin nombre, construida con el contexto.
        /// </summary>
        /// <typeparam name="TInterface">Interfaz del framework</typeparam>
        /// <typeparam name="TRule">Clase que la implementa</typeparam>
        private void RegisterCommon<TInterface, TRule>()
            where TRule : TInterface
        {
            // Unlike DAOs, these are interface registrations proxied by InterfaceInterceptor. Call
            // handlers run only on calls made through TInterface, and never when the class is used
            // directly. FactoryUtil supplies the constructor selection, which ties the instance to
            // TContext.
            this.Container.RegisterType<TInterface, TRule>(
                new HierarchicalLifetimeManager(),
                FactoryUtil.GeInjectionConstructor<TContext, TRule>(),
                new InterceptionBehavior<PolicyInjectionBehavior>(),
                new Interceptor<InterfaceInterceptor>());
        }

        /// <summary>
        /// Registra una regla de negocio de la plataforma: con nombre, construida con el contexto y las clases de la
        /// plataforma de ese nombre; sin nombre, con los registros por defecto.
        /// </summary>
        /// <typeparam name="TInterface">Interfaz de la regla</typeparam>
        /// <typeparam name="TRule">Regla</typeparam>
        /// <param name="name">Nombre del registro</param>
        private void RegisterRule<TInterface, TRule>(string name)
            where TRule : TInterface
        {
            // A null name means the caller wants the default registrations.
            if (name == null)
            {
                // With no injection constructor, Unity picks the implementation's constructor with
                // the most parameters itself. It fills those parameters from the container's
                // default registrations instead of the named ones.
                this.Container.RegisterType<TInterface, TRule>(
                    new HierarchicalLifetimeManager(),
                    new InterceptionBehavior<PolicyInjectionBehavior>(),
                    new Interceptor<InterfaceInterceptor>());
            }
            else
            {
                // Named registration: FactoryUtil chooses the constructor for TContext, so that
                // the rule receives the classes registered under the same name.
                this.Container.RegisterType<TInterface, TRule>(
                    name,
                    new HierarchicalLifetimeManager(),
                    FactoryUtil.GeInjectionConstructor<TContext, TRule>(),
                    new InterceptionBehavior<PolicyInjectionBehavior>(),
                    new Interceptor<InterfaceInterceptor>());
            }
        }
    }
}
