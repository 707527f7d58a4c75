/*
 * Checks the custom-field service: fields are numbered within a project and item type, and an
 * item's values are kept, compared on update and cleared by item.
 */
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class FieldsTests
    {
        [Fact]
        public void Add_NumbersTheProjectsFieldsOfAType()
        {
            int project = Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var fields = container.Resolve<IFields>();
                fields.Add(new FieldInfo { Name = "Cargo", Identifier = "CARGO", Type = RenlazaType.Client, FieldType = FieldType.ShortText, ProjectId = project });
                fields.Add(new FieldInfo { Name = "Sede", Identifier = "SEDE", Type = RenlazaType.Client, FieldType = FieldType.ShortText, ProjectId = project });
                // Nivel belongs to another type, so it starts its own numbering and leaves Cargo
                // at 1 and Sede at 2.
                fields.Add(new FieldInfo { Name = "Nivel", Identifier = "NIVEL", Type = RenlazaType.Specialist, FieldType = FieldType.ShortText, ProjectId = project });

                Assert.Equal(new[] { ("Cargo", 1), ("Sede", 2) }, fields.ListbyProject(RenlazaType.Client, project).OrderBy(x => x.Order).Select(x => (x.Name, x.Order.Value)));
            }
        }

        [Fact]
        public void UpdatebyItem_KeepsTheItemsValues_AndGivesWhatChanged()
        {
            int project = Unique.Id(), item = Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var fields = container.Resolve<IFields>();
                var field = new FieldInfo { Name = "Cargo", Identifier = "CARGO", Type = RenlazaType.Client, FieldType = FieldType.ShortText, ProjectId = project };
                fields.Add(field);
                // AddbyItem creates the item's empty values for the project's fields before any
                // update.
                fields.AddbyItem(item, RenlazaType.Client, project, null);

                // The first update reports one change, from null to the new value.
                var changes = fields.UpdatebyItem(new List<FieldDataInfo> { new FieldDataInfo { FieldId = field.Id, StringValue = "Gerente" } }, item, RenlazaType.Client, project, null);
                Assert.Equal(("Cargo", null, "Gerente"), changes.Select(x => (x.FieldName, x.OldValue, x.NewValue)).Single());
                // Sending the same value again reports no change.
                Assert.Empty(fields.UpdatebyItem(new List<FieldDataInfo> { new FieldDataInfo { FieldId = field.Id, StringValue = "Gerente" } }, item, RenlazaType.Client, project, null));
                Assert.Equal("Gerente", fields.ListDatabyItem(item, RenlazaType.Client, projectId: project).Single().StringValue);

                fields.DeletebyItem(item, RenlazaType.Client);
                // After DeletebyItem, ListDatabyItem still lists the project's field, now without
                // a value, while ListDatabyItems finds nothing for the item.
                Assert.Null(fields.ListDatabyItem(item, RenlazaType.Client, projectId: project).Single().StringValue);
                Assert.Empty(fields.ListDatabyItems(new List<int> { item }));
            }
        }
    }
}
