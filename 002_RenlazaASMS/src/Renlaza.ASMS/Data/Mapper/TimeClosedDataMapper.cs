/*
 * Maps the closed time data entity onto ASMS_TIMES_DATA_CLOSED in the schema passed to the
 * constructor. It uses the same time columns as the all data mapper, plus ITEM_TYPE_ID and
 * TIME_NAME, and its key adds the item type to the item and time.
 */
namespace Renlaza.ASMS.Data.Mapper
{
    using Renlaza.ASMS.Entities;
    using System.Data.Entity.ModelConfiguration;

    /// <summary>
    /// Data close state times
    /// </summary>
    internal class TimeClosedDataMapper : EntityTypeConfiguration<TimeClosedDataInfo>
    {
        /// <summary>
        /// Build an instance of <see cref="TimeClosedDataMapper"/>
        /// </summary>
        /// <param name="schema">Database schema</param>
        public TimeClosedDataMapper(string schema)
        {
            #region Mapper

            this.ToTable("ASMS_TIMES_DATA_CLOSED", schema);

            // Key
            HasKey(x => new { x.ItemId, x.TimeId, x.Type });

            // Columns
            this.Property(x => x.ItemId).HasColumnName("ITEM_ID");
            this.Property(x => x.TimeId).HasColumnName("TIME_ID");
            // Because Type is part of the key, the same item and time pair can appear once for
            // each ITEM_TYPE_ID value. For example, item 7 with time 2 may have one row for type 1
            // and another for type 3.
            this.Property(x => x.Type).HasColumnName("ITEM_TYPE_ID");
            this.Property(x => x.EstimatedTime).HasColumnName("ESTIMATED_TIME");
            this.Property(x => x.EstimatedDate).HasColumnName("ESTIMATED_DATE");
            this.Property(x => x.EndTime).HasColumnName("END_TIME");
            this.Property(x => x.EndDate).HasColumnName("END_DATE");
            this.Property(x => x.StartDate).HasColumnName("START_DATE");
            this.Property(x => x.LastShot).HasColumnName("SDB_LAST_SHOT");
            this.Property(x => x.Time).HasColumnName("SDB_CURRENT_TIME");
            this.Property(x => x.Progress).HasColumnName("SDB_CURRENT_PROGRESS");
            this.Property(x => x.StatusType).HasColumnName("STATUS_TYPE");
            this.Property(x => x.CalendarId).HasColumnName("CALENDAR_ID");
            this.Property(x => x.Complies).HasColumnName("COMPLIES");
            this.Property(x => x.ContractType).HasColumnName("TYPE_AGREE");
            this.Property(x => x.StartStatusId).HasColumnName("START_STATE_ID");
            this.Property(x => x.EndStatusId).HasColumnName("END_STATE_ID");
            // TimeName is persisted here in TIME_NAME, while the all data mapper ignores it.
            this.Property(x => x.TimeName).HasColumnName("TIME_NAME");

            #endregion
        }
    }
}
