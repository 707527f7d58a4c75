/*
 * Adds contracts through the contract service and reads them back. They are read by project and
 * type, with the company's name, the modifier and a creation note taken from the current
 * principal, by expiry within a project, and by link to another document. Companies and the author
 * are inserted straight through BaseContext, because the contract refers to them only by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.Common;
using Renlaza.Common.Entities;
using Renlaza.Common.Security;
using Renlaza.Common.Util;
using Unity;
using Xunit;
using UserInfo = Renlaza.ASMS.Entities.UserInfo;

namespace Renlaza.Backend.Tests.ASMS
{
    public class ContractTests
    {
        [Fact]
        public void Add_KeepsTheContractInTheProject_WithANoteOfItsCreationByTheCurrentUser()
        {
            int project = Unique.Id();
            var company = new CompanyInfo { Name = "Proveedor " + project, StatusId = 1 };
            var author = new UserInfo { Name = "Ana", UserName = "ana" + project, IsActive = true };
            using (var context = new BaseContext())
            {
                context.Companies.Add(company);
                context.Users.Add(author);
                context.SaveChanges();
            }
            // The user's id exists only after SaveChanges has inserted the row.
            int user = author.Id;
            var contract = new ContractInfo { Name = "Soporte 24x7", CompanyId = company.Id, Type = RenlazaType.Contract, Value = 1200m, StartDate = DateTime.Today };
            var principal = Thread.CurrentPrincipal;
            // The service takes the modifier and the note's author from the thread principal, so
            // the principal is set to the inserted user and restored in finally.
            Thread.CurrentPrincipal = new RenlazaPrincipal(new RenlazaIdentity(user, author.UserName), new List<PermissionAppInfo>());
            try
            {
                using (var container = AsmsContainer.Create())
                {
                    container.Resolve<IContract>().Add(contract, project);
                }
            }
            finally
            {
                Thread.CurrentPrincipal = principal;
            }
            // A second container reads back what the first one stored.
            using (var container = AsmsContainer.Create())
            {
                var contracts = container.Resolve<IContract>();
                Assert.Equal(new[] { contract.Id }, contracts.ListByProject(project, RenlazaType.Contract).Select(x => x.Id));
                Assert.Empty(contracts.ListByProject(project, RenlazaType.Invoice));
                var saved = contracts.Get(contract.Id);
                // CompanyName is filled from the company row, and ModifierId comes from the
                // principal's id.
                Assert.Equal((company.Name, user), (saved.CompanyName, saved.ModifierId.Value));
                Assert.Contains(contracts.List(), x => x.Id == contract.Id);
                var note = container.Resolve<IHistory>().ListNotes(RenlazaType.Contract, contract.Id).Single();
                // The note names the user by the row's Name, not by the UserName given to the
                // principal.
                Assert.Equal((NoteType.Created, "Ana"), (note.Type, note.UserName));
            }
        }

        /// <summary>A contract of the type of a new company, added through IContract (to the project if one is given).</summary>
        private static ContractInfo Add(Suite suite, RenlazaType type, int? project = null, DateTime? endDate = null)
        {
            var company = new CompanyInfo { Name = "Proveedor " + Unique.Id(), StatusId = 1 };
            using (var context = new BaseContext())
            {
                context.Companies.Add(company);
                context.SaveChanges();
            }
            // A contract with an end date gets a Day of 5. The expiry test depends on this value:
            // an end 3 days away is listed, and one 30 days away is not.
            var contract = new ContractInfo { Name = type + " " + company.Name, CompanyId = company.Id, Type = type, StartDate = DateTime.Today, EndDate = endDate, Day = endDate.HasValue ? 5 : (int?)null };
            suite.Container.Resolve<IContract>().Add(contract, project);
            return contract;
        }

        [Fact]
        public void ListToExpiry_ListsTheContractsOfTheProjectWithinTheirAlertDays()
        {
            int project = Unique.Id();
            using (var suite = new Suite())
            {
                // Only this contract is due. The second ends too far off, the third has no end
                // date, and the fourth belongs to another project.
                var contract = Add(suite, RenlazaType.Contract, project, DateTime.Today.AddDays(3));
                Add(suite, RenlazaType.Contract, project, DateTime.Today.AddDays(30));
                Add(suite, RenlazaType.Contract, project);
                Add(suite, RenlazaType.Contract, Unique.Id(), DateTime.Today.AddDays(3));

                Assert.Equal(new[] { contract.Id }, suite.Container.Resolve<IContract>().ListToExpiry(project).Select(x => x.Id));
            }
        }

        [Fact]
        public void ListbyOtherDocs_ListsTheContractsOfTheTypeThatTheDocumentIsAttachedTo()
        {
            using (var suite = new Suite())
            {
                var contracts = suite.Container.Resolve<IContract>();
                // The document is linked once as the second argument of AddContract and once as
                // the first.
                ContractInfo contract = Add(suite, RenlazaType.Contract), other = Add(suite, RenlazaType.Contract), document = Add(suite, RenlazaType.OtherDocument);
                contracts.AddContract(contract.Id, document.Id);
                contracts.AddContract(document.Id, other.Id);

                // Only the link naming the document second counts, so contract is listed and other
                // is not.
                Assert.Equal(new[] { contract.Id }, contracts.ListbyOtherDocs(document.Id, (int)RenlazaType.Contract).Select(x => x.Id));
                Assert.Empty(contracts.ListbyOtherDocs(document.Id, (int)RenlazaType.Invoice));
            }
        }
    }
}
