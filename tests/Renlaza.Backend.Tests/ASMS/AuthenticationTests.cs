/*
 * Checks the password flows of IAuthentication against the user store. Profile and password
 * updates made through one container must be visible through a fresh one. A password reminder
 * mails a link with a token that changes the password, and a pending reminder leaves the current
 * password valid.
 */
using System;
using System.Text.RegularExpressions;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.Common;
using Renlaza.OBVERO.Factories;
using Unity;
using Xunit;
using ApplicationCode = Renlaza.Common.Entities.ApplicationCode;

namespace Renlaza.Backend.Tests.ASMS
{
    public class AuthenticationTests
    {
        [Fact]
        public void UpdateUserAndPassword_GoToTheUsersSuiteAccount()
        {
            var user = new UserInfo { Name = "Luis", UserName = "luis" + Unique.Id(), IsActive = true, Password = "clave" };
            using (var container = Registrations.Container(new OBVEROFactory()))
            {
                container.Resolve<IUser>().Add(user);
                var authentication = container.Resolve<IAuthentication>();

                authentication.UpdateUser(new UserInfo { Id = user.Id, Name = "Luis Mora", Email = "luis@renlaza.co", Mobil = "300", TimeZone = "SA Pacific Standard Time", CultureName = "es-CO" });
                Assert.True(authentication.UpdateUserPassword(user.Id, "nueva"));
            }
            // A second container shows that the profile fields and the password "nueva" were
            // saved, not just held in the first container. The three-argument call passes "nueva",
            // the password set above.
            using (var container = Registrations.Container(new OBVEROFactory()))
            {
                var account = container.Resolve<IUser>().GetObject(user.Id);
                Assert.Equal(("Luis Mora", "luis@renlaza.co", "300", "SA Pacific Standard Time", "es-CO"), (account.Name, account.Email, account.Mobil, account.TimeZone, account.CultureName));
                Assert.True(container.Resolve<IAuthentication>().UpdateUserPassword(user.Id, "otra", "nueva"));
            }
        }

        [Fact]
        public void RememberPassword_MailsALinkThatChangesThePassword_AndTheUsersPasswordStaysInForceUntilItIsUsed()
        {
            using (var suite = new Suite())
            {
                var user = new UserInfo { Name = "Marta " + Unique.Id(), UserName = "marta" + Unique.Id(), Email = "marta@renlaza.test", IsActive = true, Password = "clave" };
                suite.Container.Resolve<IUser>().Add(user);
                // The default Specialist template's name includes the user's name, which lets
                // Suite.Received find the mail below.
                suite.Container.Resolve<IMail>().AddTemplate(new MailTemplateInfo { Name = "Clave de {{User.Name}}", Body = "<p>{{url}}</p>", Type = RenlazaType.Specialist, IsDefault = true });
                suite.MailServer(ApplicationCode.SpecialistPortal, null);
                var authentication = suite.Container.Resolve<IAuthentication>();

                Assert.True(authentication.RememberPassword(user.UserName));
                // The link sits inside the template's p element, so the capture stops at the next
                // "<". The token is percent-decoded before use.
                string token = Uri.UnescapeDataString(Regex.Match(Suite.Received("Clave de " + user.Name).HtmlBody, "token=([^<]+)").Groups[1].Value);
                Assert.True(authentication.ChangeResetPassword(token, "nueva"));

                // A second reminder leaves a reset pending, yet "nueva", the password set with the
                // first token, is still accepted.
                Assert.True(authentication.RememberPassword(user.UserName));
                Assert.True(authentication.UpdateUserPassword(user.Id, "otra", "nueva"));
            }
        }
    }
}
