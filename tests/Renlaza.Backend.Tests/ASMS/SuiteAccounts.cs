using System.Collections.Generic;
using Account = Renlaza.Common.Entities.UserInfo;

namespace Renlaza.Backend.Tests.ASMS
{
    /// <summary>The suite's user accounts (Renlaza.Common.Interfaces.IUser, not in this repository), which keep the passwords.</summary>
    internal class SuiteAccounts : Renlaza.Common.Interfaces.IUser
    {
        public readonly Dictionary<int, string> Passwords = new Dictionary<int, string>();
        public readonly Dictionary<int, Account> Updated = new Dictionary<int, Account>();
        public readonly Dictionary<int, string> Cultures = new Dictionary<int, string>();
        public Account Get(int id) => new Account { Id = id };
        public Account Update(Account item) => Updated[item.Id] = item;
        public Account Update(Account item, string password) { Passwords[item.Id] = password; return item; }
        public void SetUserCultureName(int userId, string cultureName) => Cultures[userId] = cultureName;
    }
}
