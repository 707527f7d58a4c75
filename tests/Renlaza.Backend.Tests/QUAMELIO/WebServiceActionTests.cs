/*
 * Checks that a NotifySource rule queues a web service call when an incident is added in its open
 * state. The rule's parameters give the address and the credentials. The call is read back from
 * the platform's WebServices table by case id. It should carry the address, the credentials, the
 * ItemOpened type and the case as JSON.
 */
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.Backend.Tests.Common;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    public class WebServiceActionTests
    {
        [Fact]
        public void NotifySource_QueuesACallWithTheCaseForTheRulesAddress()
        {
            using (var suite = new Suite())
            {
                int model = Unique.Id();
                var (project, open, _) = suite.Project(RenlazaType.Incident, model);
                // The password parameter is spelled "paswword" and ends up in the call's Paswword
                // column.
                suite.Rule(RenlazaType.Incident, model, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.NotifySource,
                    ("url", "http://127.0.0.1/ItemService"), ("userName", "mesa"), ("paswword", "clave"));

                var item = suite.Container.Resolve<IItems>().Add(new ItemInfo { Type = RenlazaType.Incident, Subject = "Sin red", ProjectId = project, ModelId = model, StateId = open });

                using (var db = new BaseContext())
                {
                    var call = db.WebServices.Single(x => x.ItemId == item.Id);
                    Assert.Equal(("http://127.0.0.1/ItemService", RenlazaType.ItemOpened, "mesa", "clave"), (call.Url, call.Type, call.UserName, call.Paswword));
                    // The call's Value holds the case serialized as JSON, so its subject appears
                    // as a JSON property.
                    Assert.Contains("\"Subject\":\"Sin red\"", call.Value);
                }
            }
        }
    }
}
