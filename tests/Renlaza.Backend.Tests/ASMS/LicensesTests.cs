/*
 * Tests the licence module against the container's database: refusing unsigned licence text,
 * ignoring a licence row saved straight through the context, the machine key output, and listing
 * specialists by licence. Each test instance builds its own container and disposes it. The helpers
 * build licence XML around the key that GetMachineKey writes, wrap text in a UTF-8 stream, and add
 * specialists through IUser. A licence carrying this machine's own key is still refused, so the
 * key alone does not make it valid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Entities;
using Renlaza.OBVERO.Factories;
using UserInfo = Renlaza.ASMS.Entities.UserInfo;
using Unity;
using Xunit;
using SettingInfo = Renlaza.ASMS.Entities.SettingInfo;

namespace Renlaza.Backend.Tests.ASMS
{
    public class LicensesTests : IDisposable
    {
        private readonly IUnityContainer container = Registrations.Container(new OBVEROFactory());
        private readonly BaseContext context;
        private readonly ILicenses module;

        public LicensesTests()
        {
            context = container.Resolve<BaseContext>();
            module = container.Resolve<ILicenses>();
        }

        public void Dispose() => container.Dispose();

        [Fact]
        public void Register_RefusesALicenceTheVendorDidNotSign_AndKeepsNothing()
        {
            // The existing License rows are counted first, so the check compares against the
            // starting count rather than zero.
            var licences = context.Settings.Count(x => x.Key == "License");

            // The first licence names the right machine key but has no signature; the second is
            // not XML at all.
            Assert.False(module.Register(Stream(Licence(MachineKey()))));
            Assert.False(module.Register(Stream("not a licence")));

            Assert.Equal(licences, context.Settings.Count(x => x.Key == "License"));
            // This assertion needs the database to hold no valid ServiceDesk licence at all.
            Assert.Empty(module.ListInfo(ApplicationCode.ServiceDesk));
        }

        [Fact]
        public void ALicenceWrittenStraightIntoTheDatabase_DoesNotVerify_SoNoUserCanBeNamedInIt()
        {
            // The row skips Register and is saved with the unsigned licence text as its value.
            var forged = new SettingInfo { AppCode = ApplicationCode.ServiceDesk, Key = "License", Value = Licence(MachineKey()) };
            context.Settings.Add(forged);
            context.SaveChanges();

            // The module does not accept the row: GetInfo returns null and AddUser throws.
            Assert.Null(module.GetInfo(forged.Id));
            Assert.Throws<InvalidOperationException>(() => module.AddUser(forged.Id, Unique.Id()));
        }

        [Fact]
        public void GetMachineKey_WritesThisMachinesStableKey()
        {
            // The key is 64 uppercase hex characters, and two calls give the same key.
            Assert.Matches("^[0-9A-F]{64}$", MachineKey());
            Assert.Equal(MachineKey(), MachineKey());
        }

        [Fact]
        public void TheSpecialistLists_GiveTheSpecialistsNamedInTheLicence_OrTheOthers()
        {
            int licence = Unique.Id();
            string name = "Ana" + licence;
            int named = Specialist(name), other = Specialist(name + "b");
            // Ties a user to a licence through a Main setting; for example, licence 41 and user 7
            // give key LicenseUser.41 with value "7".
            context.Settings.Add(new SettingInfo { AppCode = ApplicationCode.Main, Key = "LicenseUser." + licence, Value = named.ToString() });
            context.SaveChanges();

            Assert.Equal(new[] { named }, module.ListAllSpecialistbyLicense(licence).Select(x => x.Id));
            // Both names start with the same text, but the search leaves out the specialist
            // already tied to this licence.
            Assert.Equal(new[] { other }, module.SearchSpecialistnoLicense(name, licence).Select(x => x.Id));
            // With licence 0, the list includes the specialist that no licence names.
            Assert.Contains(module.ListAllSpecialistbyLicense(0), x => x.Id == other);
        }

        private int Specialist(string name)
        {
            var user = new UserInfo { Name = name, UserName = name, IsActive = true };
            // The specialist is added under a fresh project id with the Specialist type, and Add
            // fills user.Id.
            container.Resolve<IUser>().Add(user, Unique.Id(), RenlazaType.Specialist);
            return user.Id;
        }

        private string MachineKey()
        {
            var output = new MemoryStream();
            module.GetMachineKey(output);
            // GetMachineKey writes into the stream, and the bytes are decoded as UTF-8.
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
