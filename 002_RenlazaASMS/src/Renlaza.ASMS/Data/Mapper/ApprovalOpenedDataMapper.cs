/*
 * Maps the opened-approval data entity to ASMS_APPROVALS_DATA with the same columns as the closed
 * data mapping, except the status name and color. Those are excluded here and are not loaded from
 * this table.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class ApprovalOpenedDataMapper : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<Renlaza.ASMS.Entities.ApprovalOpenedDataInfo>
    {
        public ApprovalOpenedDataMapper(string schema)
        {
            this.ToTable("ASMS_APPROVALS_DATA", schema);
            this.HasKey(x => new { x.Id });

            // No database-generated option is set on Id, so key generation follows Entity
            // Framework's conventions, unlike the closed mapping, which turns it off.
            this.Property(x => x.Id).HasColumnName("ID");
            this.Property(x => x.ApprovalId).HasColumnName("PROCESS_ID");
            this.Property(x => x.ItemId).HasColumnName("ITEM_ID");
            this.Property(x => x.ItemType).HasColumnName("ITEM_TYPE_ID");
            this.Property(x => x.StatusId).HasColumnName("STATUS_ID");
            this.Property(x => x.Result).HasColumnName("RESULT");
            this.Property(x => x.ApprovalDate).HasColumnName("CREATED_DATE");

            this.Ignore(x => x.StatusName);
            this.Ignore(x => x.StatusColorRgb);
            this.Ignore(x => x.StatusColor);
        }
    }
}
