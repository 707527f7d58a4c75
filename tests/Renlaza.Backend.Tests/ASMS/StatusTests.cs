/*
 * Builds a small status flow for one model and checks the status module's queries against it.
 * Those queries cover next states, initial and non-final states, reasons, transition counts,
 * colour parsing, paths reached through a category, and deletion. Flow writes the model and its
 * category link straight through a BaseContext. It then adds four states and four transitions,
 * each with one reason, through the IStatus it is given. Each test resolves its own IStatus from a
 * fresh container and passes it to Flow.
 */
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class StatusTests
    {
        /// <summary>
        /// Every model, category link, state and transition uses this one type, so the queries by
        /// type find them.
        /// </summary>
        private const RenlazaType Type = RenlazaType.Incident;

        /// <summary>A model of a category, whose flow is: (entry) -> Open -> Work -> Done, and Open -> Cancelled, each with a reason.</summary>
        private static (int model, int category, StatusInfo[] states) Flow(IStatus status)
        {
            // The unique category id keeps each run's rows apart; model is assigned once the model
            // row is saved.
            int category = Unique.Id(), model;
            using (var context = new BaseContext())
            {
                var item = context.Models.Add(new ModelInfo { Name = "Flow " + category, Type = Type });
                // The model's Id is read only after SaveChanges, which is where the context
                // assigns it.
                context.SaveChanges();
                model = item.Id;
                // This link lets ListPath and ListPath2 find the model from the category id alone.
                context.CategoryTypes.Add(new CategoryTypeInfo { CategoryId = category, Type = Type, ModelId = model });
                context.SaveChanges();
            }
            var states = new[] { "Open", "Work", "Done", "Cancelled" }
                .Select(name => new StatusInfo { Name = name, Type = Type, ModelId = model, BackgroundColorRgb = "10,20,30" }).ToArray();
            foreach (var state in states)
            {
                // Add assigns each state's Id, which the transitions below refer to.
                status.Add(state);
            }
            // Each pair holds indexes into states: null to 0 is the entry into Open, then Open to
            // Work, Work to Done, and Open to Cancelled.
            foreach (var (from, to) in new (int?, int)[] { (null, 0), (0, 1), (1, 2), (0, 3) })
            {
                // A transition with no start state has CodIni set to null.
                var transition = new StatusTransitionInfo { Type = Type, ModelId = model, CodIni = from.HasValue ? states[from.Value].Id : (int?)null, CodFin = states[to].Id };
                status.AddTransition(transition);
                // The reason is added after AddTransition because it needs the transition's Id;
                // its name is "to " plus the target, e.g. "to Work".
                status.AddReason(new StatusReasonInfo { TransitionId = transition.Id, Name = "to " + states[to].Name });
            }
            return (model, category, states);
        }

        [Fact]
        public void Transitions_AllowTheNextStatesOnly_AndMarkInitialAndFinalStates()
        {
            using (var container = AsmsContainer.Create())
            {
                var status = container.Resolve<IStatus>();
                var (model, _, s) = Flow(status);

                // From Open the flow leads to Work and Cancelled; sorting makes the check
                // independent of the module's order.
                Assert.Equal(new[] { "Cancelled", "Work" }, status.ListSequencebyModel(s[0].Id, Type, model).Select(x => x.Name).OrderBy(x => x));
                // Done has no outgoing transition, so its sequence is empty.
                Assert.Empty(status.ListSequencebyModel(s[2].Id, Type, model));
                // Only Open is the target of the entry transition.
                Assert.Equal(new[] { "Open" }, status.ListInitialbyModel(Type, model).Select(x => x.Name));
                // Open and Work have outgoing transitions, while Done and Cancelled have none.
                Assert.Equal(new[] { "Open", "Work" }, status.ListNoFinalbyModel(Type, model).Select(x => x.Name).OrderBy(x => x));
                Assert.Equal("to Work", status.ListReasonbyState(s[0].Id, s[1].Id).Single().Name);
                // The reason on the entry transition into Open is "to Open".
                Assert.Equal("to Open", status.ListInitialReasons(s[0].Id).Single().Name);
                Assert.Equal(s[0].Id, status.GetInitialTransition(s[0].Id).CodFin);
                // Four transitions were added; the plain listing is expected to give three and the
                // export listing all four.
                Assert.Equal(3, status.ListTransitionsbyModel(Type, model).Count);
                Assert.Equal(4, status.ListTransitionsbyModelExport(Type, model).Count);
                Assert.Equal(System.Drawing.Color.FromArgb(10, 20, 30), status.GetbyModelName(Type, model, "Work").BackgroundRGBColor);
            }
        }

        [Fact]
        public void ListPath_FollowsTheCategorysModel_OrIsEmptyWhenNoWayLeads()
        {
            using (var container = AsmsContainer.Create())
            {
                var status = container.Resolve<IStatus>();
                var (_, category, s) = Flow(status);

                // Going from Open to Done runs through Work; the path lists the states after the
                // start state.
                Assert.Equal(new[] { "Work", "Done" }, status.ListPath(s[0].Id, s[2].Id, Type, category).Select(x => x.Name));
                // No transition leads back from Done, so no path exists.
                Assert.Empty(status.ListPath(s[2].Id, s[0].Id, Type, category));
                Assert.Equal(new[] { "Cancelled" }, status.ListPath2(s[0].Id, Type, category).Select(x => x.Name));
                // A fresh category id has no model linked, so no path is found.
                Assert.Empty(status.ListPath(s[0].Id, s[2].Id, Type, Unique.Id()));
            }
        }

        [Fact]
        public void Delete_RemovesTheStatesTransitionsAndReasons_AndRecalculatesTheFlow()
        {
            using (var container = AsmsContainer.Create())
            {
                var status = container.Resolve<IStatus>();
                var (model, _, s) = Flow(status);

                status.Delete(s[1].Id);

                Assert.Null(status.GetbyModelName(Type, model, "Work"));
                // Deleting Work removes Open to Work and Work to Done. The entry transition and
                // Open to Cancelled remain, each with its reason.
                Assert.Equal(2, status.ListTransitionsbyModelExport(Type, model).Count);
                Assert.Equal(2, status.ListReasonbyModel(Type, model).Count);
                // Done lost its only incoming transition together with Work, and it is now
                // expected to be listed as initial alongside Open.
                Assert.Equal(new[] { "Done", "Open" }, status.ListInitialbyModel(Type, model).Select(x => x.Name).OrderBy(x => x));
            }
        }
    }
}
