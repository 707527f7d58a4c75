#region

using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

#endregion

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    ///     Clase encargada de mapear la respuesta a la pregunta del reisgo.
    /// </summary>
    internal class RiskAnswerMapper : EntityTypeConfiguration<RiskAnswerInfo>
    {
        #region Constructores

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        /// <param name="schema">Esquema de base de datos</param>
        public RiskAnswerMapper(string schema)
        {
            ToTable("ASMS_RISK_ANSWER", schema);

            // Each answer has its own Id, so this mapping does not stop the same user from
            // answering the same question for an item more than once.
            HasKey(x => x.Id);

            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.ItemId).HasColumnName("ITEM_ID");
            Property(x => x.QuestionId).HasColumnName("QUESTION_ID");
            Property(x => x.UserId).HasColumnName("USER_ID");
            Property(x => x.Response).HasColumnName("RESPONSE");
            // Date maps to DATE_RESPONSE, not a column named DATE.
            Property(x => x.Date).HasColumnName("DATE_RESPONSE");
            Property(x => x.Score).HasColumnName("QUESTION_SCORE");

            // UserName is not stored and stays at its default on load.
            Ignore(x => x.UserName);
        }

        #endregion
    }
}
