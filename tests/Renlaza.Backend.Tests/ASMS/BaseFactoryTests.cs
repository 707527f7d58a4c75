/*
 * Shows that the history resolved under the context's name writes through the same QUAMELIOContext
 * the scope hands out. Its note therefore joins that context's open transaction: it is visible
 * inside the transaction and gone once the transaction rolls back.
 */
using System;
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Factories;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class BaseFactoryTests
    {
        [Fact]
        public void PlatformRuleNamedByTheContext_WritesInTheProductsTransaction()
        {
            var container = Registrations.Container(new QUAMELIOFactory());
            int item = Unique.Id();

            // The test relies on this scope giving the same context to the test and to the lazy
            // history resolved below.
            var scope = container.CreateChildContainer();
            var context = scope.Resolve<QUAMELIOContext>();
            using (var transaction = context.Database.BeginTransaction())
            {
                var history = scope.Resolve<Lazy<IHistory>>(nameof(QUAMELIOContext)).Value;
                history.AddNote(new HistoryInfo { ItemType = RenlazaType.Incident, ItemId = item, Type = NoteType.Modified }, DateTime.Now);
                Assert.Equal(1, context.HistoryOpenedNotes.Count(x => x.ItemId == item));
                transaction.Rollback();
            }

            using (var context2 = new QUAMELIOContext())
            {
                Assert.Equal(0, context2.HistoryOpenedNotes.Count(x => x.ItemId == item));
            }
        }
    }
}
