/*
 * Maps ModelInfo to the ASMS_MODEL table under the given schema, storing only scalar settings and
 * ignoring every collection property on the model.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class ModelMapper : EntityTypeConfiguration<ModelInfo>
    {
        public ModelMapper(string schema)
        {
            ToTable("ASMS_MODEL", schema);

            HasKey(x => x.Id);

            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.Name).HasColumnName("NAME");
            Property(x => x.Description).HasColumnName("DESCRIPTION");
            Property(x => x.Script).HasColumnName("SCRIPT");
            // Type, IsActive and IsBuiltin use column names that differ from the property names:
            // ITEM_TYPE_ID, ACTIVE and BUILTIN.
            Property(x => x.Type).HasColumnName("ITEM_TYPE_ID");
            Property(x => x.IsActive).HasColumnName("ACTIVE");
            Property(x => x.IsBuiltin).HasColumnName("BUILTIN");
            // TimeId and ProfileId are stored as DEFAULT_TIME_ID and DEFAULT_PROFILE_ID.
            Property(x => x.TimeId).HasColumnName("DEFAULT_TIME_ID");
            Property(x => x.ProfileId).HasColumnName("DEFAULT_PROFILE_ID");
            
            // These fifteen properties are all ignored, so Entity Framework neither loads nor
            // saves them through this mapping. It also infers no relationships or columns for
            // them, and their contents stay whatever the entity code assigns.
            Ignore(x => x.States);
            Ignore(x => x.Transitions);
            Ignore(x => x.Reasons);
            Ignore(x => x.Fields);
            Ignore(x => x.FieldStatus);
            Ignore(x => x.FieldValues);
            Ignore(x => x.Interfaces);
            Ignore(x => x.InterfaceStatus);
            Ignore(x => x.Times);
            Ignore(x => x.TimeStatus);
            Ignore(x => x.Tasks);
            Ignore(x => x.TaskStatus);
            Ignore(x => x.TaskPredecessors);
            Ignore(x => x.Approvals);
            Ignore(x => x.Profiles);
        }
    }
}
