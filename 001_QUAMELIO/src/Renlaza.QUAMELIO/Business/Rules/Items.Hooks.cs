/*
 * Exports recall reminders as an ICS calendar string, approves items, builds relation summaries
 * and records notes for items. ExportIcs lists the project's Recall entries between two dates,
 * turns each into appointments with ConvertIcs, and serializes them all in one call. Approve
 * copies the stored item, replaces its state, reason and modifier fields, and saves it with
 * Update. AddNote writes a new DW row copied from the item's latest one, then, except for
 * tracking-configuration notes, sets note flags on the complete item and re-runs rule evaluation.
 */
using Renlaza.Common.Exceptions;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.ASMS.Business.Rules;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.QUAMELIO.Business.Rules
{
    public partial class Items : IItems, IEvaluable, IApprovable, IRelationable, IHistoriable
    {
        /// <summary>
        /// Exporta en formato ICS los recordatorios abiertos entre dos fechas dadas
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        [ExceptionCallHandler]
        public string ExportIcs(int projectId, DateTime startTime, DateTime endTime)
        {
            var appointments = new List<ASMS.Entities.AppointmentInfo>();

            // Only Recall-type entries of the given project within startTime and endTime are
            // listed.
            var lista = moduleOpenedInfo.ListFSC(startTime, endTime, projectId, RenlazaType.Recall, null, null, null);

            // Each entry is cast to ItemInfo, so an entry of another type would throw
            // InvalidCastException.
            var items = lista.Select(x => (ItemInfo)x).ToList();

            foreach (var item in items)
            {
                // ConvertIcs returns a collection per item, and AddRange joins these into one list
                // before serializing.
                appointments.AddRange(ConvertIcs(item));
            }

            return Renlaza.ASMS.Business.Rules.Appointment.ToString(appointments);
        }

        /// <summary>
        /// Aprueba el ítem actual
        /// </summary>
        public void Approve(int itemId, int stateId, int? reasonId, DateTime now, int userId)
        {
            var itemState = new ItemOpened(moduleOpened.GetObject(itemId))
            {
                StateId = stateId,
                ReasonId = reasonId,
                ModifiedDate = now,
                ModifierId = userId
            };
            this.Update(itemState);
        }

        /// <summary>
        /// Obtiene un objeto relacionable
        /// </summary>
        /// <param name="id">Identificador del objeto</param>
        /// <returns>Objeto relacionable</returns>
        public RelationableInfo GetRelationObject(int id)
        {
            // Stays null when no item matches the id, so callers get null instead of an exception.
            RelationableInfo rel = null;
            var item = moduleOpened.GetObject(id);

            if (item != null)
            {
                // Text joins the per-project number and the subject, e.g. 12 and "Printer down"
                // give "12: Printer down".
                rel = new RelationableInfo
                {
                    Id = id,
                    Type = item.Type,
                    Text = $"{item.IdbyProject}: {item.Subject}"
                };
            }

            return rel;
        }

        /// <summary>
        /// Agrega una nota a los items 
        /// </summary>
        /// <param name="note">Información de la nota</param>
        public void AddNote(HistoryInfo note)
        {
            // If the item has no earlier DW row, no DW row is written for this note.
            var itemDW = moduleDW.GetLast(note.ItemId);
            if (itemDW != null)
            {
                var newItemDW = new ItemDWInfo(itemDW);
                newItemDW.ModifierId = note.UserId;
                newItemDW.ModifiedDate = note.Date;
                newItemDW.Note = note.DescriptionNoHtml;
                moduleDW.Add(newItemDW);
            }

            // Notas distintas de la configuración de seguimiento.
            if (note.Type != NoteType.TrackingConfiguration)
            {
                var item = moduleOpened.GetCompleteObject(note.ItemId);
                if (item != null)
                {
                    // A visible note marks a new public note and a hidden one a new private note,
                    // so exactly one flag is true.
                    item.HasNewPublicNote = note.Visible;
                    item.HasNewPrivateNote = !note.Visible;
                    item.NoteAuthor = note.UserId;
                    item.NoteText = note.DescriptionNoHtml;

                    // Rules are evaluated after the note fields are set, so they can react to the
                    // new note.
                    this.EvaluateRules(item);
                }
            }
        }
    }
}
