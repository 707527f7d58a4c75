/*
 * Stores survey questions with their response choices through Entity Framework, opening a new
 * SurveyContext for each call from the configuration given at construction. Reads include the
 * choices eagerly because the context is disposed before the caller uses the result. Update
 * reconciles the stored choices with the received ones: it deletes, edits or inserts each choice
 * as needed.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Renlaza.Component.Survey.Data;
using Renlaza.Component.Survey.Entities;
using Renlaza.Component.Survey.Interfaces;

namespace Renlaza.Component.Survey.Business
{
    /// <summary>
    /// Preguntas de las encuestas y sus opciones, guardadas en la base de datos.
    /// </summary>
    public class Questions : IQuestion
    {
        /// <summary>
        /// Configuración de la base de datos
        /// </summary>
        private readonly DbConfigurationInfo configuration;

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="Questions"/>.
        /// </summary>
        /// <param name="configuration">Configuración de la base de datos</param>
        public Questions(DbConfigurationInfo configuration)
        {
            this.configuration = configuration;
        }

        /// <inheritdoc />
        public List<QuestionInfo> List(int surveyId)
        {
            using (var db = new SurveyContext(configuration))
            {
                // Ordering by Id returns a survey's questions in creation order. An unknown survey
                // id gives an empty list.
                return db.Questions.Include(x => x.ResponseChoices).Where(x => x.SurveyId == surveyId).OrderBy(x => x.Id).ToList();
            }
        }

        /// <inheritdoc />
        public QuestionInfo Get(int id)
        {
            using (var db = new SurveyContext(configuration))
            {
                // Returns null when no question has that id.
                return db.Questions.Include(x => x.ResponseChoices).FirstOrDefault(x => x.Id == id);
            }
        }

        /// <inheritdoc />
        public void Create(QuestionInfo item)
        {
            using (var db = new SurveyContext(configuration))
            {
                db.Questions.Add(item);
                db.SaveChanges();
            }
        }

        /// <inheritdoc />
        public void Update(QuestionInfo item)
        {
            using (var db = new SurveyContext(configuration))
            {
                var current = db.Questions.Include(x => x.ResponseChoices).FirstOrDefault(x => x.Id == item.Id);
                if (current == null)
                {
                    // A question that is not stored is ignored rather than inserted.
                    return;
                }

                var entry = db.Entry(current);
                // Copies the scalar values of the received item onto the tracked one. CreatedBy is
                // then excluded, so the stored author is kept.
                entry.CurrentValues.SetValues(item);
                entry.Property(x => x.CreatedBy).IsModified = false;

                // A null choice list counts as empty, which deletes every stored choice of the
                // question.
                var choices = item.ResponseChoices ?? new List<ResponseChoiceInfo>();
                // Loops over a copy of the collection, since marking choices deleted can change
                // the tracked collection during the loop.
                foreach (var choice in current.ResponseChoices.ToList())
                {
                    var updated = choices.Find(x => x.Id == choice.Id);
                    if (updated == null)
                    {
                        db.Entry(choice).State = EntityState.Deleted;
                    }
                    else
                    {
                        choice.Text = updated.Text;
                    }
                }
                // Choices with Id 0 are new. A received choice with a nonzero Id that is not
                // stored is ignored. Example: with stored choices 1 and 2, and received choice 2
                // with new text plus one with Id 0, choice 1 is deleted, choice 2 gets the new
                // text and the new choice is inserted.
                current.ResponseChoices.AddRange(choices.Where(x => x.Id == 0));
                db.SaveChanges();
            }
        }

        /// <inheritdoc />
        public void Delete(int id)
        {
            using (var db = new SurveyContext(configuration))
            {
                var item = db.Questions.Include(x => x.ResponseChoices).FirstOrDefault(x => x.Id == id);
                if (item != null)
                {
                    db.Questions.Remove(item);
                    db.SaveChanges();
                }
            }
        }
    }
}
