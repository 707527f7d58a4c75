/*
 * Maps the survey-to-item link to the ASMS_SURVEY_DATA table in the given schema; Token is the
 * only value stored beyond the key columns.
 */
#region

using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

#endregion

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    ///     Mapeo de relación con encuesta
    /// </summary>
    internal class SurveyDataMapper : EntityTypeConfiguration<SurveyDataInfo>
    {
        #region Constructores

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        /// <param name="schema">Esquema de base de datos</param>
        public SurveyDataMapper(string schema)
        {
            ToTable("ASMS_SURVEY_DATA", schema);

            // The state is part of the key, so one survey and item can have a row per state, and
            // EF does not allow StatusId to be changed on a tracked entity.
            HasKey(x => new
            {
                x.SurveyId,
                x.ItemId,
                x.Type,
                x.StatusId
            });

            Property(x => x.SurveyId).HasColumnName("SURVEY_ID");
            Property(x => x.ItemId).HasColumnName("ITEM_ID");
            Property(x => x.Type).HasColumnName("ITEM_TYPE_ID");
            Property(x => x.StatusId).HasColumnName("STATE_ID");
            Property(x => x.Token).HasColumnName("TOKEN");
        }

        #endregion
    }
}
