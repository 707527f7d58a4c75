/*
 * Maps the closed-approval detail entity to ASMS_APPROVALS_DETAIL_CLOSED, with the user and group
 * names stored as columns. Properties that belong to the approval header rather than the vote row
 * are excluded, so Entity Framework neither reads nor writes them.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class ApprovalClosedDetailMapper : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<Renlaza.ASMS.Entities.ApprovalClosedDetailInfo>
    {
        public ApprovalClosedDetailMapper(string schema)
        {
            this.ToTable("ASMS_APPROVALS_DETAIL_CLOSED", schema);
            // Unlike the opened detail mapping, GroupId is part of the key, so the same user may
            // appear once per group for a single result.
            this.HasKey(x => new { x.ResultId, x.GroupId, x.UserId });

            this.Property(x => x.ResultId).HasColumnName("RESULT_ID");
            this.Property(x => x.GroupId).HasColumnName("GROUP_ID");
            this.Property(x => x.UserId).HasColumnName("USER_ID");
            this.Property(x => x.VotedDate).HasColumnName("VOTED_DATE");
            this.Property(x => x.Result).HasColumnName("RESULT");
            this.Property(x => x.Description).HasColumnName("DESCRIPTION");
            this.Property(x => x.UserName).HasColumnName("USER_NAME");
            this.Property(x => x.GroupName).HasColumnName("GROUP_NAME");

            this.Ignore(x => x.ApprovalId);
            this.Ignore(x => x.ItemId);
            this.Ignore(x => x.StatusId);
            this.Ignore(x => x.StatusName);
            this.Ignore(x => x.ApprovalResult);
            this.Ignore(x => x.StringStatusColor);
            this.Ignore(x => x.StatusColor);
            this.Ignore(x => x.ApprovalDate);
        }
    }
}
