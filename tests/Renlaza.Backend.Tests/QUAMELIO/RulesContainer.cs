using System;
using System.Collections.Generic;
using System.Linq;
using Castle.DynamicProxy;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.QUAMELIO.Interfaces;
using ISchedule = Renlaza.Common.Interfaces.ISchedule;
using Renlaza.ASMS.Util;
using Renlaza.QUAMELIO.Data.Context;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    /// <summary>
    /// A container set up as QUAMELIOFactory sets up its rules (context per container, rules built with
    /// FactoryUtil.GeInjectionConstructor, platform DAOs and interfaces named by the context), with recording
    /// stand-ins for the platform's rule interfaces (ASMS, Common), which the platform factory registers.
    /// </summary>
    public sealed class RulesContainer : IDisposable
    {
        private readonly UnityContainer container = new UnityContainer();
        private readonly Dictionary<Type, object> fakes = new Dictionary<Type, object>();

        public RulesContainer()
        {
            container.RegisterType<QUAMELIOContext>(new HierarchicalLifetimeManager(), new InjectionConstructor());
            foreach (var dao in new[] { typeof(ServiceGroupOpenedDAO), typeof(ServiceGroupClosedDAO), typeof(ModelProfileDAO),
                typeof(EventCIOpenedDAO), typeof(EventCIClosedDAO), typeof(EventCIDWDAO) })
                container.RegisterType(dao, nameof(QUAMELIOContext), new InjectionConstructor(typeof(QUAMELIOContext)));
            Fake<IHistory>();
            Fake<IFields>();
            Fake<IStatus>();
            Fake<IRelationType>();
            Fake<IUser>();
            Fake<IRule>();
            Fake<IFolders>();
            Fake<ITemplates>();
            Fake<ICategory>(named: false);
            Fake<IMetrics>(named: false);
            Fake<ISchedule>(named: false);
        }

        /// <summary>The context the rules of this container use.</summary>
        public QUAMELIOContext Context => container.Resolve<QUAMELIOContext>();

        /// <summary>The rule class built as the factory builds it.</summary>
        public T Rules<T>()
        {
            container.RegisterType<T>(FactoryUtil.GeInjectionConstructor<QUAMELIOContext, T>());
            return container.Resolve<T>();
        }

        /// <summary>The stand-in for a platform interface (named by the context when <paramref name="named"/>).</summary>
        public Fake<T> Fake<T>(bool named = true) where T : class
        {
            if (!fakes.TryGetValue(typeof(T), out var fake))
            {
                fake = new Fake<T>();
                container.RegisterInstance(typeof(T), named ? nameof(QUAMELIOContext) : null, ((Fake<T>)fake).Object);
                fakes[typeof(T)] = fake;
            }
            return (Fake<T>)fake;
        }

        /// <summary>
        /// A user, a project and, for the type, an initial state in operation and a final state
        /// (the rows the rules' complete objects join).
        /// </summary>
        public static (int User, int Project, int Initial, int Final) Seed(RenlazaType type)
        {
            using (var context = new QUAMELIOContext())
            {
                var user = context.Users.Add(new UserInfo { Name = "Ana", IsActive = true });
                context.SaveChanges();
                var project = context.Projects.Add(new ProjectInfo { Name = "Mesa", Active = 1, UserId = user.Id });
                context.SaveChanges();
                var initial = context.Status.Add(new StatusInfo { Name = "Abierto", Type = type, ProjectId = project.Id, Behavior = 1, Initial = 1 });
                var final = context.Status.Add(new StatusInfo { Name = "Cerrado", Type = type, ProjectId = project.Id, Behavior = 2, Final = 1 });
                context.SaveChanges();
                return (user.Id, project.Id, initial.Id, final.Id);
            }
        }

        public void Dispose() => container.Dispose();
    }

    /// <summary>Records the calls to an interface; answers empty lists, defaults, or what <see cref="Answer"/> sets.</summary>
    public sealed class Fake<T> : IInterceptor where T : class
    {
        private readonly Dictionary<string, Func<object[], object>> answers = new Dictionary<string, Func<object[], object>>();

        public Fake() => Object = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<T>(this);

        public T Object { get; }

        public List<IInvocation> Calls { get; } = new List<IInvocation>();

        public Fake<T> Answer(string method, Func<object[], object> answer)
        {
            answers[method] = answer;
            return this;
        }

        public IEnumerable<object[]> CallsTo(string method) => Calls.Where(x => x.Method.Name == method).Select(x => x.Arguments);

        public void Intercept(IInvocation invocation)
        {
            Calls.Add(invocation);
            var type = invocation.Method.ReturnType;
            if (answers.TryGetValue(invocation.Method.Name, out var answer))
                invocation.ReturnValue = answer(invocation.Arguments);
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) || type.IsValueType && type != typeof(void))
                invocation.ReturnValue = Activator.CreateInstance(type);
        }
    }
}
