/*
 * Checks the queue of outgoing web service calls. Calls added for one item come back filtered by
 * type in the order they were added, and a deleted call leaves the queue. Only rows for this
 * test's item are compared, so other queued rows do not affect the result.
 */
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class WebServiceTests
    {
        [Fact]
        public void List_GivesTheQueuedCallsOfTheTypesInArrivalOrder_UntilDeleted()
        {
            var module = AsmsContainer.Create().Resolve<IWebService>();
            int item = Unique.Id();
            var calls = new[] { RenlazaType.Incident, RenlazaType.Task, RenlazaType.Incident }
                .Select(type => new WebServiceInfo { Url = "http://127.0.0.1/hook", Type = type, ItemId = item, Value = type.ToString() }).ToList();
            calls.ForEach(module.Add);

            var queued = module.List(new List<RenlazaType> { RenlazaType.Incident }).Where(x => x.ItemId == item).ToList();
            // The first and third calls are the Incident ones, kept in the order they were added.
            Assert.Equal(new[] { calls[0].Id, calls[2].Id }, queued.Select(x => x.Id));

            module.Delete(queued[0]);
            // With no type list the remaining calls of both types come back.
            Assert.Equal(new[] { calls[1].Id, calls[2].Id }, module.List().Where(x => x.ItemId == item).Select(x => x.Id));
        }
    }
}
