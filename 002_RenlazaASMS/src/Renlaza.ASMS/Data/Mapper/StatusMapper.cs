/*
 * Maps the status entity onto ASMS_STATUS in the schema given to the constructor, keyed by Id. Ten
 * properties are stored under STAT_ column names. Six color and flag properties are kept out of
 * the model, so they live only on the object and are never loaded or saved.
 */
namespace Renlaza.ASMS.Data.Mapper
{
    using Renlaza.ASMS.Entities;
    using System.Data.Entity.ModelConfiguration;

    /// <summary>
    /// Data access for status
    /// </summary>
    internal class StatusMapper : EntityTypeConfiguration<StatusInfo>
    {
        /// <summary>
        /// Build an instance of <see cref="StatusMapper"/>
        /// </summary>
        /// <param name="schema">Database schema</param>
        public StatusMapper(string schema)
        {
            #region Mapper

            this.ToTable("ASMS_STATUS", schema);

            // Key
            this.HasKey(x => x.Id);

            // Columns
            this.Property(x => x.Id).HasColumnName("STAT_ID");
            this.Property(x => x.Name).HasColumnName("STAT_NAME");
            this.Property(x => x.Description).HasColumnName("STAT_DESCRIPTION");
            this.Property(x => x.BackgroundColorRgb).HasColumnName("STAT_BACKGROUND_COLOR_RGB");
            this.Property(x => x.ProjectId).HasColumnName("STAT_PROJECT");
            this.Property(x => x.ModelId).HasColumnName("STAT_MODEL_ID");
            // Type is stored in STAT_APP_CATEGORY, a column whose name does not follow the
            // property name.
            this.Property(x => x.Type).HasColumnName("STAT_APP_CATEGORY");
            this.Property(x => x.Behavior).HasColumnName("STAT_BEHAVIOR");
            this.Property(x => x.Final).HasColumnName("STAT_FINAL");
            this.Property(x => x.Initial).HasColumnName("STAT_INITIAL");

            // Of the color values only BackgroundColorRgb is persisted. The ignored ones below,
            // together with IsInitial and IsFinal, are never read or written, unlike the stored
            // Initial and Final.
            this.Ignore(x => x.BackgroundRGBColor);
            this.Ignore(x => x.BackgroundRGBHex);
            this.Ignore(x => x.ForegroundColorRgb);
            this.Ignore(x => x.ForegroundRGBColor);
            this.Ignore(x => x.IsInitial);
            this.Ignore(x => x.IsFinal);

            #endregion
        }
    }
}
