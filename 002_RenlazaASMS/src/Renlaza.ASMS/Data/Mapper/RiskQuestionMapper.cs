#region

using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

#endregion

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    ///     Clase encargada de mapear la pregunta de riesgo.
    /// </summary>
    internal class RiskQuestionMapper : EntityTypeConfiguration<RiskQuestionInfo>
    {
        #region Constructores

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        /// <param name="schema">Esquema de base de datos</param>
        public RiskQuestionMapper(string schema)
        {
            ToTable("ASMS_RISK_QUESTION", schema);

            // Each question has its own Id. RiskId is a plain column here, and no relationship to
            // RiskInfo is configured in this mapping.
            HasKey(x => x.Id);

            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.RiskId).HasColumnName("RISK_ID");
            Property(x => x.Question).HasColumnName("QUESTION");
            Property(x => x.PositiveScore).HasColumnName("POSITIVE_SCORE");
            Property(x => x.NegativeScore).HasColumnName("NEGATIVE_SCORE");
        }

        #endregion
    }
}
