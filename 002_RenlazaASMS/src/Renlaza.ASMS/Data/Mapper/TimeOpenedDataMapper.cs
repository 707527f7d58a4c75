/*
 * Maps TimeOpenedDataInfo to ASMS_TIMES_DATA in the caller's schema. Each row has a three-part key
 * and one column per stored property, and only TimeName is kept out of the model.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad <see cref="TimeOpenedDataInfo"/>.
    /// </summary>
    internal class TimeOpenedDataMapper : EntityTypeConfiguration<TimeOpenedDataInfo>
    {
        public TimeOpenedDataMapper(string schema)
        {
            ToTable("ASMS_TIMES_DATA", schema);

            // The key is item, time and type together, so one ItemId may appear once for each time
            // and type pair; EF takes key order from the member order here, which Find calls must
            // follow.
            HasKey(x => new
            {
                x.ItemId,
                x.TimeId,
                x.Type
            });

            Property(x => x.ItemId).HasColumnName("ITEM_ID");
            Property(x => x.TimeId).HasColumnName("TIME_ID");
            // Type maps to ITEM_TYPE_ID, a column name unlike the property name.
            Property(x => x.Type).HasColumnName("ITEM_TYPE_ID");


            Property(x => x.EstimatedTime).HasColumnName("ESTIMATED_TIME");
            Property(x => x.EstimatedDate).HasColumnName("ESTIMATED_DATE");
            Property(x => x.EndTime).HasColumnName("END_TIME");
            Property(x => x.EndDate).HasColumnName("END_DATE");
            Property(x => x.StartDate).HasColumnName("START_DATE");
            // LastShot, Time and Progress use SDB_-prefixed columns, unlike the other properties.
            Property(x => x.LastShot).HasColumnName("SDB_LAST_SHOT");
            Property(x => x.Time).HasColumnName("SDB_CURRENT_TIME");
            Property(x => x.Progress).HasColumnName("SDB_CURRENT_PROGRESS");
            Property(x => x.StatusType).HasColumnName("STATUS_TYPE"); 
            Property(x => x.CalendarId).HasColumnName("CALENDAR_ID");
            Property(x => x.Complies).HasColumnName("COMPLIES");
            Property(x => x.ContractType).HasColumnName("TYPE_AGREE");
            Property(x => x.StartStatusId).HasColumnName("START_STATE_ID");
            Property(x => x.EndStatusId).HasColumnName("END_STATE_ID");

            // TimeName is not stored or loaded by EF.
            Ignore(x => x.TimeName);
        }
    }
}
