/*
 * Exercises the IView rule: ordered columns and the select clause, the tree of conditions and the
 * where clause text, validation of free text, running a view over cases, and deletion. AddView
 * gives each view its own project id. Condition builds a numeric equality leaf. Every add, update
 * or delete of a condition returns the regenerated where clause, and the tests compare that text.
 * Reads through a fresh container check the stored clauses rather than cached objects.
 */
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Backend.Tests.Common;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Factories;
using Renlaza.QUAMELIO.Interfaces;
using Unity;
using Xunit;
using SearchConditionType = Renlaza.Common.Entities.SearchConditionType;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    public class ViewTests
    {
        private static ViewInfo AddView(IView rule)
        {
            var view = new ViewInfo { Name = "Mis casos", Type = RenlazaType.Incident, ProjectId = Unique.Id() };
            rule.AddView(view);
            return view;
        }

        /// <summary>
        /// A leaf of value type comparing a numeric field with "==", attached to the view through
        /// ParentId.
        /// </summary>
        private static SearchCondition Condition(int viewId, string field, string value) =>
            new SearchCondition { ParentId = viewId, ConditionType = SearchConditionType.Value, FieldType = FieldType.Numeric, FieldValue = field, OperatorValue = "==", Value = value };

        [Fact]
        public void Selects_KeepTheColumnsInOrder_AndTheSelectClauseFollowsThem()
        {
            using (var container = Registrations.Container(new QUAMELIOFactory()))
            {
                var context = container.Resolve<QUAMELIOContext>();
                var rule = container.Resolve<IView>();
                var view = AddView(rule);
                // Each column's resource, member and select member share one name, so the listed
                // Name and the select clause show the same text.
                var columns = new[] { "Subject", "StateName", "Id" }.Select(x => new InterfaceBuiltinInfo { Resource = x, Member = x, SelectMember = x }).ToList();
                context.InterfaceBuiltins.AddRange(columns);
                context.SaveChanges();
                foreach (var column in columns)
                    rule.AddSelect(new ViewSelectInfo { ViewId = view.Id, ColumnId = column.Id });
                // The select ids are captured in the order the columns were added, before any
                // reordering.
                var selects = rule.ListSelect(view.Id);

                // Moving the third column to position 1 puts Id first and shifts the other two
                // down.
                rule.UpdateSelect(selects[2].Id, 1);
                Assert.Equal(new[] { "Id", "Subject", "StateName" }, rule.ListSelect(view.Id).Select(x => x.Name));

                rule.DeleteSelect(selects[0].Id);
                Assert.Equal(new[] { "Id", "StateName" }, rule.ListSelect(view.Id).Select(x => x.Name));
                // The select clause joins the remaining columns in order with ", ", read from
                // storage.
                Assert.Equal("Id, StateName", Registrations.Container(new QUAMELIOFactory()).Resolve<IView>().GetObject(view.Id).SelectClause);
            }
        }

        [Fact]
        public void Wheres_BuildTheWhereClauseFromTheConditionTree()
        {
            using (var container = Registrations.Container(new QUAMELIOFactory()))
            {
                var rule = container.Resolve<IView>();
                var view = AddView(rule);

                // AddWhere returns the whole where clause as it stands after the add.
                Assert.Equal("PriorityId == 1", rule.AddWhere(Condition(view.Id, "PriorityId", "1")));
                int first = rule.ListWhere(view.Id).Single().Id;
                // Adding with the first condition's id and "||" groups both leaves under an Or
                // node, and the group is written in parentheses.
                Assert.Equal("(PriorityId == 1 || StateId == 3)", rule.AddWhere(Condition(view.Id, "StateId", "3"), first, "||"));

                var tree = rule.ListWhere(view.Id);
                // The listing holds the two leaves and, between them, the group node, which alone
                // carries a table.
                Assert.Equal(new SearchConditionTable?[] { null, SearchConditionTable.Or, null }, tree.Select(x => x.TableId));
                tree[1].ParentId = view.Id;
                tree[1].TableId = SearchConditionTable.And;
                // Switching the group node to And rewrites the operator between the leaves.
                Assert.Equal("(PriorityId == 1 && StateId == 3)", rule.UpdateWhere(tree[1]));

                var second = tree[2];
                second.Value = "4";
                // Changing a leaf's value changes only its own term in the clause.
                Assert.Equal("(PriorityId == 1 && StateId == 4)", rule.UpdateWhere(second));
                // UpdateWheres takes an expression whose C-prefixed tokens name conditions by id
                // and returns it parenthesized. The stored clause expands each token to its
                // condition's text.
                Assert.Equal($"(C{second.Id} || C{first})", rule.UpdateWheres(view.Id, $"C{second.Id} || C{first}"));
                Assert.Equal("(StateId == 4 || PriorityId == 1)", rule.GetObject(view.Id).WhereClause);
                // Deleting the first leaf leaves the second one alone, without parentheses.
                Assert.Equal("StateId == 4", rule.DeleteWhere(first));
                // An incomplete expression is rejected with a ConditionException.
                Assert.Throws<ConditionException>(() => rule.UpdateWheres(view.Id, "C1 ||"));
            }
        }

        [Fact]
        public void ValidateWhere_ParsesTheTextOverTheCasesOfTheType()
        {
            var rule = Registrations.Container(new QUAMELIOFactory()).Resolve<IView>();

            // The text is parsed with Dynamic LINQ over the fields of incidents, so a known field
            // passes and an unknown one throws its ParseException.
            rule.ValidateWhere("Subject == \"Correo\" && PriorityId == 1", RenlazaType.Incident);
            Assert.Throws<System.Linq.Dynamic.Core.Exceptions.ParseException>(() => rule.ValidateWhere("NoSuchField == 1", RenlazaType.Incident));
        }

        [Fact]
        public void AViewOfTheSchemasBuiltinCaseFields_ListsItsCasesThroughItems()
        {
            using (var suite = new Suite())
            {
                int model = Suite.Model(RenlazaType.Incident);
                var (project, open, _) = suite.Project(RenlazaType.Incident, model);
                var item = suite.Container.Resolve<IItems>().Add(new ItemInfo { Type = RenlazaType.Incident, Subject = "Sin red", ProjectId = project, ModelId = model, StateId = open });
                var rule = suite.Container.Resolve<IView>();
                var view = new ViewInfo { Name = "Abiertos", Type = RenlazaType.Incident, ProjectId = project };
                rule.AddView(view);
                // The columns are the schema's built-in case fields, taken by member name in id
                // order.
                var fields = suite.Container.Resolve<QUAMELIOContext>().InterfaceBuiltins.OrderBy(x => x.Id).ToList();
                InterfaceBuiltinInfo subject = fields.First(x => x.Member == "Subject"), state = fields.First(x => x.Member == "StateId");

                rule.AddSelect(new ViewSelectInfo { ViewId = view.Id, ColumnId = subject.Id });
                rule.AddSelect(new ViewSelectInfo { ViewId = view.Id, ColumnId = state.Id });
                rule.AddWhere(new SearchCondition { ParentId = view.Id, ConditionType = SearchConditionType.Value, FieldId = state.Id, FieldType = state.FieldType, FieldValue = state.Member, OperatorValue = "==", Value = open.ToString() });

                // The StateId column shows in the select clause as StateName.
                Assert.Equal("Subject, StateName", rule.GetObject(view.Id).SelectClause);
                // Running the view over the project's opened incidents returns the one case in the
                // open state, with its state name.
                Assert.Equal(new[] { (item.Id, "Sin red", "Abierto") }, suite.Container.Resolve<IItems>().View(view.Id, project, RenlazaType.Incident, null, RepositoryType.Opened).Select(x => (x.Id, x.Subject, x.StateName)));
            }
        }

        [Fact]
        public void DeleteView_RemovesItsColumnsAndConditions()
        {
            using (var container = Registrations.Container(new QUAMELIOFactory()))
            {
                var context = container.Resolve<QUAMELIOContext>();
                var rule = container.Resolve<IView>();
                var view = AddView(rule);
                rule.AddSelect(new ViewSelectInfo { ViewId = view.Id, ColumnId = 1 });
                rule.AddWhere(Condition(view.Id, "PriorityId", "1"));

                // Deleting a view also removes its select columns and its conditions.
                rule.DeleteView(view.Id);

                Assert.Null(rule.GetObject(view.Id));
                Assert.False(context.ViewSelects.Any(x => x.ViewId == view.Id));
                Assert.False(context.ViewWheres.Any(x => x.ParentId == view.Id));
            }
        }
    }
}
