/*
 * Maps the opened-approval vote detail entity to ASMS_APPROVALS_DETAIL. Only the vote columns are
 * stored; the header fields and the user and group names are excluded, so they stay unset when
 * rows are loaded.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class ApprovalOpenedDetailMapper : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<Renlaza.ASMS.Entities.ApprovalOpenedDetailInfo>
    {
        public ApprovalOpenedDetailMapper(string schema)
        {
            this.ToTable("ASMS_APPROVALS_DETAIL", schema);
            // The key is only ResultId and UserId, so a user can hold one row per result whatever
            // the group. GroupId is stored but, unlike in the closed detail table, it is not part
            // of the key.
            this.HasKey(x => new { x.ResultId, x.UserId });

            this.Property(x => x.ResultId).HasColumnName("RESULT_ID");
            this.Property(x => x.GroupId).HasColumnName("GROUP_ID");
            this.Property(x => x.UserId).HasColumnName("USER_ID");
            this.Property(x => x.VotedDate).HasColumnName("VOTED_DATE");
            this.Property(x => x.Result).HasColumnName("RESULT");
            this.Property(x => x.Description).HasColumnName("DESCRIPTION");

            this.Ignore(x => x.ApprovalId);
            this.Ignore(x => x.ItemId);
            this.Ignore(x => x.StatusId);
            this.Ignore(x => x.StatusName);
            this.Ignore(x => x.ApprovalResult);
            this.Ignore(x => x.StringStatusColor);
            this.Ignore(x => x.StatusColor);
            this.Ignore(x => x.GroupName);
            this.Ignore(x => x.UserName);
            this.Ignore(x => x.ApprovalDate);
        }
    }
}
