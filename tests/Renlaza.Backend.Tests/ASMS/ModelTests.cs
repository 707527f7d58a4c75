/*
 * Tests the change-model module on a model that the Model helper builds. The helper's order
 * matters: the model is added first so its Id and ProfileId exist, states come before transitions,
 * a transition before its reason, and the time before its timer status. Last, the model is updated
 * with TimeId. The tests check that Add gives a default profile, that Clone and Import rebuild the
 * flow under new ids, and that Delete removes the model with its states, times and profiles.
 */
using System.IO;
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class ModelTests
    {
        private const RenlazaType Type = RenlazaType.Change;

        /// <summary>A model with the flow (entry) -> Open -> Closed with a reason, and a time from Open to Closed that runs in Open.</summary>
        private static ModelInfo Model(Unity.IUnityContainer container)
        {
            var model = new ModelInfo { Name = "Change " + Unique.Id(), Type = Type, IsActive = true };
            container.Resolve<IModel>().Add(model);
            var status = container.Resolve<IStatus>();
            // Behavior reads model.ProfileId, which Add must already have filled in.
            var open = new StatusInfo { Name = "Open", Type = Type, ModelId = model.Id, Behavior = model.ProfileId, BackgroundColorRgb = "1,2,3" };
            var closed = new StatusInfo { Name = "Closed", Type = Type, ModelId = model.Id };
            status.Add(open);
            status.Add(closed);
            // A transition with no CodIni is the entry transition; GetInitialTransition later
            // finds it by its CodFin.
            status.AddTransition(new StatusTransitionInfo { Type = Type, ModelId = model.Id, CodFin = open.Id });
            var transition = new StatusTransitionInfo { Type = Type, ModelId = model.Id, CodIni = open.Id, CodFin = closed.Id };
            status.AddTransition(transition);
            status.AddReason(new StatusReasonInfo { TransitionId = transition.Id, Name = "Done" });
            var times = container.Resolve<ITimes>();
            var time = new TimeInfo { Name = "Duration", ModelId = model.Id, StartStatusId = open.Id, EndStatusId = closed.Id, Target = 90 };
            times.Add(time);
            // Only Open gets a running timer, which the clone test checks state by state.
            times.UpdateStatus(new TimeStatusInfo { TimeId = time.Id, StatusId = open.Id, Timer = true });
            // The model is updated last, because the time's Id exists only after times.Add.
            model.TimeId = time.Id;
            container.Resolve<IModel>().Update(model);
            return model;
        }

        [Fact]
        public void Add_GivesTheModelADefaultProfile()
        {
            using (var container = AsmsContainer.Create())
            {
                var model = Model(container);

                // Single fails unless Add created exactly one profile for the model.
                var profile = container.Resolve<IModelProfiles>().ListbyModel(Type, model.Id).Single();
                Assert.Equal(profile.Id, container.Resolve<IModel>().GetObject(model.Id).ProfileId);
                Assert.Equal(model.Id, container.Resolve<IModel>().GetbyName(Type, model.Name).Id);
            }
        }

        [Fact]
        public void Clone_CopiesTheFlowTimesAndProfiles_WithTheNewIds()
        {
            // The copy's id is kept outside the first container so the second container can read
            // it back.
            int copyId;
            string name = "Copy " + Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                copyId = container.Resolve<IModel>().Clone(Model(container).Id, name);
            }
            using (var container = AsmsContainer.Create())
            {
                var copy = container.Resolve<IModel>().GetObject(copyId);
                var status = container.Resolve<IStatus>();
                var times = container.Resolve<ITimes>();
                var open = status.GetbyModelName(Type, copyId, "Open");
                var closed = status.GetbyModelName(Type, copyId, "Closed");
                var time = times.ListbyModel(copyId).Single();
                var profile = container.Resolve<IModelProfiles>().ListbyModel(Type, copyId).Single();

                Assert.Equal(name, copy.Name);
                Assert.Equal("1,2,3", open.BackgroundColorRgb);
                // The copied Open state's Behavior points at the copy's own profile, not at the
                // source model's.
                Assert.Equal(profile.Id, open.Behavior);
                Assert.Equal(profile.Id, copy.ProfileId);
                // From Open, the only next state in the copy is Closed.
                Assert.Equal(new[] { "Closed" }, status.ListSequencebyModel(open.Id, Type, copyId).Select(x => x.Name));
                Assert.Equal("Done", status.ListReasonbyState(open.Id, closed.Id).Single().Name);
                Assert.Equal(open.Id, status.GetInitialTransition(open.Id).CodFin);
                // The copied time links the copy's Open and Closed states and keeps the target of
                // 90.
                Assert.Equal((open.Id, closed.Id, 90), (time.StartStatusId, time.EndStatusId, time.Target.Value));
                Assert.Equal(time.Id, copy.TimeId);
                // Of the copy's time states, only Open has Timer set.
                Assert.Equal(new[] { open.Id }, times.ListStatusbyTime(time.Id).Where(x => x.Timer).Select(x => x.StatusId));
            }
        }

        [Fact]
        public void ExportThenImport_MakesAModelUnderTheGivenName()
        {
            string name = "Imported " + Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var model = container.Resolve<IModel>();
                using (var xml = new MemoryStream())
                {
                    model.Export(Model(container).Id, xml);
                    // The stream is rewound after Export, because Import would otherwise start
                    // reading at the end.
                    xml.Position = 0;
                    model.Import(name, xml);
                }
            }
            using (var container = AsmsContainer.Create())
            {
                var imported = container.Resolve<IModel>().SearchbyType(name, Type).Single();
                // The imported model has both states, Open and Closed.
                Assert.Equal(2, container.Resolve<IStatus>().ListbyModel(Type, imported.Id).Count);
            }
        }

        [Fact]
        public void Delete_RemovesTheModelWithItsFlowAndTimes()
        {
            using (var container = AsmsContainer.Create())
            {
                var model = Model(container);
                container.Resolve<IModel>().Delete(model.Id);

                // GetbyName returns null once the model is deleted, and the following lists are
                // empty for its id.
                Assert.Null(container.Resolve<IModel>().GetbyName(Type, model.Name));
                Assert.Empty(container.Resolve<IStatus>().ListbyModel(Type, model.Id));
                Assert.Empty(container.Resolve<ITimes>().ListbyModel(model.Id));
                Assert.Empty(container.Resolve<IModelProfiles>().ListbyModel(Type, model.Id));
            }
        }
    }
}
