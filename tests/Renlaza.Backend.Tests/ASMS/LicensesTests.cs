using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Castle.DynamicProxy;
using Renlaza.ASMS.Business.Rules;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.ASMS.Util;
using Renlaza.Common.Entities;
using UserInfo = Renlaza.ASMS.Entities.UserInfo;
using Unity;
using Xunit;
using SettingInfo = Renlaza.ASMS.Entities.SettingInfo;

namespace Renlaza.Backend.Tests.ASMS
{
    public class LicensesTests : IInterceptor
    {
        private readonly BaseContext context = new BaseContext();
        private readonly ILicenses module;
        private readonly List<IInvocation> userCalls = new List<IInvocation>();

        public LicensesTests()
        {
            var container = new UnityContainer();
            container.RegisterInstance(context);
            container.RegisterInstance(typeof(BaseContext).Name, new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IUser>(this));
            container.RegisterType<ILicenses, Licenses>(FactoryUtil.GeInjectionConstructor<BaseContext, Licenses>());
            module = container.Resolve<ILicenses>();
        }

        [Fact]
        public void Register_RefusesALicenceTheVendorDidNotSign_AndKeepsNothing()
        {
            var licences = context.Settings.Count(x => x.Key == "License");

            Assert.False(module.Register(Stream(Licence(MachineKey()))));
            Assert.False(module.Register(Stream("not a licence")));

            Assert.Equal(licences, context.Settings.Count(x => x.Key == "License"));
            Assert.Empty(module.ListInfo(ApplicationCode.ServiceDesk));
        }

        [Fact]
        public void ALicenceWrittenStraightIntoTheDatabase_DoesNotVerify_SoNoUserCanBeNamedInIt()
        {
            var forged = new SettingInfo { AppCode = ApplicationCode.ServiceDesk, Key = "License", Value = Licence(MachineKey()) };
            context.Settings.Add(forged);
            context.SaveChanges();

            Assert.Null(module.GetInfo(forged.Id));
            Assert.Throws<InvalidOperationException>(() => module.AddUser(forged.Id, Unique.Id()));
        }

        [Fact]
        public void GetMachineKey_WritesThisMachinesStableKey()
        {
            Assert.Matches("^[0-9A-F]{64}$", MachineKey());
            Assert.Equal(MachineKey(), MachineKey());
        }

        [Fact]
        public void TheSpecialistLists_AskForTheUsersNamedInTheLicence()
        {
            int licence = Unique.Id(), user = Unique.Id();
            context.Settings.Add(new SettingInfo { AppCode = ApplicationCode.Main, Key = "LicenseUser." + licence, Value = user.ToString() });
            context.SaveChanges();

            module.ListAllSpecialistbyLicense(licence);
            module.SearchSpecialistnoLicense("ana", licence);
            module.ListAllSpecialistbyLicense(0);

            Assert.Equal(new[] { "ListAllSpecialistbyIds", "SearchAllSpecialistnoIds", "ListAllSpecialist" }, userCalls.Select(x => x.Method.Name));
            Assert.Equal(new[] { user }, (int[])userCalls[0].Arguments[0]);
            Assert.Equal(new[] { user }, (int[])userCalls[1].Arguments[1]);
        }

        void IInterceptor.Intercept(IInvocation invocation)
        {
            userCalls.Add(invocation);
            invocation.ReturnValue = new List<UserInfo>();
        }

        private string MachineKey()
        {
            var output = new MemoryStream();
            module.GetMachineKey(output);
            return Encoding.UTF8.GetString(output.ToArray());
        }

        private static string Licence(string machineKey)
        {
            return "<License><Product>ServiceDesk</Product><LicenseType>Enterprise</LicenseType><ExpiryDate>2099-12-31</ExpiryDate>"
                + "<NamedUsers>10</NamedUsers><MachineKey>" + machineKey + "</MachineKey></License>";
        }

        private static Stream Stream(string text)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(text));
        }
    }
}
