/*
 * Maps InterfaceInfo to the ASMS_INTERFACE table under the given schema, with a single Id key and
 * explicit upper-case column names.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class InterfaceMapper : EntityTypeConfiguration<InterfaceInfo>
    {
        public InterfaceMapper(string schema)
        {
            ToTable("ASMS_INTERFACE", schema);

            HasKey(x => x.Id);

            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.Label).HasColumnName("LABEL");
            Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
            Property(x => x.ModelId).HasColumnName("MODEL_ID");
            // The property Type is stored in the ITEM_TYPE_ID column, not a column called TYPE.
            Property(x => x.Type).HasColumnName("ITEM_TYPE_ID");
            Property(x => x.BuiltinId).HasColumnName("BUILTIN_ID");

            // Because Name is ignored, Entity Framework expects no NAME column and never reads or
            // writes this value.
            Ignore(x => x.Name);
        }
    }
}
