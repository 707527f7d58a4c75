/*
 * Keeps the notes of an item in two stores, one for open notes and one for closed notes, each
 * reached through a data-access object that is created lazily on first use. Reads pick a store by
 * a flag; for six grouped item types the query spans all six types with the same item id. Close
 * and the closing form of AddNote move every open note of an item to the closed store, and ReOpen
 * moves closed notes back under a new item id. Only the public AddNote and DeleteNote open their
 * own transaction on the injected context; the other writes run inside whatever transaction the
 * caller holds. GetDiferences builds field-change detail rows by reflection.
 */
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Generic = Renlaza.ASMS.Entities.Generic;

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// Implementa la lógica de negocios para el manejo del historial de notas.
    /// </summary>
    public class History : IHistory
    {
        /// <summary>
        /// Used here only to begin the transactions in the public AddNote and in DeleteNote.
        /// </summary>
        private readonly BaseContext context;
        /// <summary>
        /// The Lazy wrapper defers building the data-access object until the property below first
        /// reads Value.
        /// </summary>
        private readonly Lazy<HistoryOpenedDAO> lazyModuleOpened;
        private HistoryOpenedDAO moduleOpened => lazyModuleOpened.Value;

        private readonly Lazy<HistoryClosedDAO> lazyModuleClosed;
        private HistoryClosedDAO moduleClosed => lazyModuleClosed.Value;

        /// <summary>
        /// Needed only by the AddRelationNote overload that receives a relation id.
        /// </summary>
        private readonly Lazy<IRelationType> lazyModuleRelationType;
        private IRelationType moduleRelationType => lazyModuleRelationType.Value;

        /// <summary>
        /// Resolves a named IHistoriable for each NoteType.Note note saved by AddNote.
        /// </summary>
        private readonly IUnityContainer Container;

        #region Constructors

        public History(BaseContext _context, Lazy<HistoryOpenedDAO> _lazyModuleOpened, Lazy<HistoryClosedDAO> _lazyModuleClosed,
            Lazy<IRelationType> _lazyModuleRelationType, IUnityContainer _Container)
        {
            context = _context;
            lazyModuleOpened = _lazyModuleOpened;
            lazyModuleClosed = _lazyModuleClosed;
            lazyModuleRelationType = _lazyModuleRelationType;
            Container = _Container;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Devuelve una lista con las notas de un caso o issue con la posibilidad de incluir sus notas cerradas
        /// </summary>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.ExceptionPolicy)]
        public List<HistoryInfo> ListNotes(RenlazaType type, int itemId, bool closed = false)
        {
            List<HistoryInfo> notes = new List<HistoryInfo>();
            // When the type is in this group, the store is queried by the whole group with the
            // item id, so notes of any of the six types that share itemId are returned together.
            var iGroupModules = new List<RenlazaType>
            {
                RenlazaType.Incidents,
                RenlazaType.Problem,
                RenlazaType.Change,
                RenlazaType.Release,
                RenlazaType.Maintenance,
                RenlazaType.ServiceCall
            };
            // The flag chooses the closed store or the open store; the identity Select only
            // converts each stored record to HistoryInfo.
            if (closed)
            {
                if (iGroupModules.Contains(type))
                    notes = moduleClosed.List(iGroupModules, itemId).Select<HistoryClosedInfo, HistoryInfo>(x => x).ToList();
                else
                    notes = moduleClosed.List(type, itemId).Select<HistoryClosedInfo, HistoryInfo>(x => x).ToList();
            }
            else
            {
                if (iGroupModules.Contains(type))
                    notes = moduleOpened.List(iGroupModules, itemId).Select<HistoryOpenedInfo, HistoryInfo>(x => x).ToList();
                else
                    notes = moduleOpened.List(type, itemId).Select<HistoryOpenedInfo, HistoryInfo>(x => x).ToList();
            }
            return notes;
        }

        [ExceptionCallHandler(Common.Exceptions.PolicyType.ExceptionPolicy)]
        public HistoryInfo GetLastNote(RenlazaType type, int itemId, bool onlyPublic = false)
        {
            // Reads only the open store, so a note already moved by Close is never returned here.
            return moduleOpened.GetLastNote(type, itemId, onlyPublic);
        }

        [ExceptionCallHandler(Common.Exceptions.PolicyType.ExceptionPolicy)]
        public List<HistoryInfo> ListPublicNotes(RenlazaType type, int itemId, bool closed = false)
        {
            List<HistoryInfo> notes = new List<HistoryInfo>();
            // Unlike ListNotes, the group of six types is not expanded here, so only notes of the
            // given type are listed.
            if (closed)
                notes = moduleClosed.List(type, itemId, true).Select<HistoryClosedInfo, HistoryInfo>(x => x).ToList();
            else
                notes = moduleOpened.List(type, itemId, true).Select<HistoryOpenedInfo, HistoryInfo>(x => x).ToList();
            return notes;
        }

        /// <summary>
        /// Adiciona un item de historia, registrando su detalle
        /// </summary>
        /// <param name="item">Objeto a adicionar</param>
        /// <param name="isClosed">Indica si se crea un historial asignado al vigente o al cerrado</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.ExceptionPolicy)]
        public void AddNote(HistoryInfo item, bool isClosed = false)
        {
            using (var dbContextTransaction = context.Database.BeginTransaction())
            {
                try
                {
                    // One timestamp is taken here and passed down so every record written by this
                    // call shares it.
                    DateTime now = DateTime.Now;
                    AddNote(item, now, isClosed);
                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    // Rolls back all writes made by the inner AddNote, including a partial close
                    // move, then rethrows the original exception for the handler attribute.
                    dbContextTransaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Opens no transaction of its own; AddRelationNote calls it twice inside the caller's
        /// transaction, passing the same time.
        /// </summary>
        public void AddNote(HistoryInfo note, DateTime now, bool isClosed = false)
        {
            // A date the caller already set is kept; only a missing date is filled with now.
            if (note.Date == null)
            {
                note.Date = now;
            }
            // When a current user exists it replaces any UserId already on the note, so the userId
            // given to AddRelationNote is kept only when there is no current user.
            if (Generic.GetCurrentUser().HasValue)
            {
                note.UserId = Generic.GetCurrentUser().Value;
            }
            // The note is first written to the open store and then moved, together with every
            // other open note of the same type and item id, to the closed store.
            if (isClosed)
            {
                var historyOpenedInfo = new HistoryOpenedInfo(note);
                moduleOpened.Add(historyOpenedInfo);

                // The query uses only the note's own type; unlike Close, the group of six types is
                // not expanded.
                var historyOpened = moduleOpened.List(note.ItemType, note.ItemId);
                bool firstModifiedNote = false;
                foreach (var openedItem in historyOpened)
                {
                    var closedItem = new HistoryClosedInfo(openedItem);
                    // Only the first note, in the order the store returns them, that is Modified
                    // and has details becomes Closed; every later one keeps its type.
                    if (!firstModifiedNote && closedItem.Type == NoteType.Modified && closedItem.Details != null)
                    {
                        closedItem.Type = NoteType.Closed;
                        firstModifiedNote = true;
                    }
                    moduleClosed.Add(closedItem);
                    // Each note is written to the closed store before its open copy is deleted.
                    moduleOpened.Delete(openedItem);
                }
            }
            else
            {
                var historyOpenedInfo = new HistoryOpenedInfo(note);
                moduleOpened.Add(historyOpenedInfo);
            }

            // Only plain notes are forwarded to the item's module; change and relation notes are
            // not.
            if (note.Type == NoteType.Note)
            {
                // Any exception from resolving or from module.AddNote is discarded, so the note
                // already written stays and the surrounding transaction is not rolled back by this
                // step.
                try
                {
                    // The registration name is the enum name, so a note whose ItemType is
                    // Incidents resolves the IHistoriable registered under "Incidents".
                    IHistoriable module = Container.Resolve<IHistoriable>(note.ItemType.ToString());
                    module.AddNote(note);
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Appends the detail to the first note the open store returns for the item and saves it;
        /// nothing happens when the item has no open notes or that note's Details is null.
        /// </summary>
        public void AddDetail(int itemId, RenlazaType type, HistoryDetailInfo noteDetail)
        {
            List<HistoryOpenedInfo> opennedNotes = moduleOpened.List(type, itemId);
            if (opennedNotes.Count > 0)
            {
                HistoryOpenedInfo historyInfo = opennedNotes[0];
                if (historyInfo.Details != null)
                {
                    historyInfo.Details.Add(noteDetail);
                    moduleOpened.Update(historyInfo);
                }
            }
        }

        /// <summary>
        /// Borra una historia del caso
        /// </summary>
        /// <param name="id">Identificador de la historia</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.ExceptionPolicy)]
        public void DeleteNote(int id)
        {
            // A failed delete rolls back and rethrows, as in the public AddNote.
            using (var dbContextTransaction = context.Database.BeginTransaction())
            {
                try
                {
                    moduleOpened.Delete(id);
                    dbContextTransaction.Commit();
                }
                catch (Exception)
                {
                    dbContextTransaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Looks up the relation by id and then writes one note on each side, as the overload that
        /// receives the relation object does.
        /// </summary>
        public void AddRelationNote(RelationableInfo parentInfo, RelationableInfo childInfo, int relationId, NoteType noteType, int userId, DateTime now)
        {
            RelationTypeInfo relation = moduleRelationType.GetObject(relationId);
            // If the relation, the parent or the child is missing, nothing is written and no error
            // is raised.
            if (relation != null && parentInfo != null && childInfo != null)
            {
                List<HistoryDetailInfo> noteDetailsParent = new List<HistoryDetailInfo>();
                List<HistoryDetailInfo> noteDetailsChild = new List<HistoryDetailInfo>();

                string fieldNameParent = relation.SourceName;
                string fieldNameChild = relation.TargetName;

                // Each side records the name of the opposite end: with SourceType Incidents,
                // SourceName S and TargetName T, an Incidents parent gets field T and the child
                // gets field S; otherwise the parent gets S and the child T.
                if (parentInfo.Type == relation.SourceType)
                {
                    fieldNameParent = relation.TargetName;
                    fieldNameChild = relation.SourceName;
                }

                // OldValue carries the other item's type name and NewValue its Text, not a
                // before-and-after pair.
                noteDetailsParent.Add(new HistoryDetailInfo()
                {
                    FieldName = fieldNameParent,                                  
                    OldValue = childInfo.Type.ToString(),
                    NewValue = childInfo.Text
                });
                noteDetailsChild.Add(new HistoryDetailInfo()
                {
                    FieldName = fieldNameChild,                                  
                    OldValue = parentInfo.Type.ToString(),
                    NewValue = parentInfo.Text
                });

                // Both notes are added as open notes with the same time, and the pair is written
                // inside the caller's transaction.
                AddNote(new HistoryInfo()
                {
                    Date = now,
                    Type = noteType,
                    UserId = userId,
                    ItemId = parentInfo.Id,
                    Visible = true,
                    ItemType = parentInfo.Type,
                    Details = noteDetailsParent

                }, now);

                AddNote(new HistoryInfo()
                {
                    Date = now,
                    Type = noteType,
                    UserId = userId,
                    ItemId = childInfo.Id,
                    Visible = true,
                    ItemType = childInfo.Type,
                    Details = noteDetailsChild
                }, now);
            }
        }

        /// <summary>
        /// Same steps as the overload above, with the relation already loaded.
        /// </summary>
        public void AddRelationNote(RelationableInfo parentInfo, RelationableInfo childInfo, RelationTypeInfo relation, NoteType noteType, int userId, DateTime now)
        {
            if (relation != null && parentInfo != null && childInfo != null)
            {
                List<HistoryDetailInfo> noteDetailsParent = new List<HistoryDetailInfo>();
                List<HistoryDetailInfo> noteDetailsChild = new List<HistoryDetailInfo>();

                string fieldNameParent = relation.SourceName;
                string fieldNameChild = relation.TargetName;

                // Same swap of field names as in the overload above.
                if (parentInfo.Type == relation.SourceType)
                {
                    fieldNameParent = relation.TargetName;
                    fieldNameChild = relation.SourceName;
                }

                noteDetailsParent.Add(new HistoryDetailInfo()
                {
                    FieldName = fieldNameParent,                                   
                    OldValue = childInfo.Type.ToString(),
                    NewValue = childInfo.Text
                });
                noteDetailsChild.Add(new HistoryDetailInfo()
                {
                    FieldName = fieldNameChild,                                   
                    OldValue = parentInfo.Type.ToString(),
                    NewValue = parentInfo.Text
                });

                AddNote(new HistoryInfo()
                {
                    Date = now,
                    Type = noteType,
                    UserId = userId,
                    ItemId = parentInfo.Id,
                    Visible = true,
                    ItemType = parentInfo.Type,
                    Details = noteDetailsParent

                }, now);

                AddNote(new HistoryInfo()
                {
                    Date = now,
                    Type = noteType,
                    UserId = userId,
                    ItemId = childInfo.Id,
                    Visible = true,
                    ItemType = childInfo.Type,
                    Details = noteDetailsChild
                }, now);
            }
        }

        /// <summary>
        /// Elimina todas las historias asociadas a un item
        /// </summary>
        /// <param name="itemId">Id de caso o issue al que se le van a eliminar las historias</param>
        /// <param name="type">Tipo de la historia (Caso o Issue)</param>
        public void DeletebyItem(int itemId, RenlazaType type)
        {
            // Removes notes from the open store only; closed notes of the item are left in place.
            moduleOpened.DeletebyItem(itemId, type);
        }

        public List<HistoryDetailInfo> GetDiferences(object originalItem, object modifiedItem, List<string> exclutions)
        {
            List<HistoryDetailInfo> notes = new List<HistoryDetailInfo>();
            // A null modified object yields an empty list.
            if (modifiedItem != null)
            {
                Type newType = modifiedItem.GetType();
                // With no original, its type is taken from the modified object, so every property
                // is compared against an empty string.
                Type OldType = newType;
                if (originalItem != null)
                {
                    OldType = originalItem.GetType();
                }

                // Objects of different runtime types produce no details at all.
                if (OldType == newType)
                {
                    foreach (PropertyInfo prop in OldType.GetProperties())
                    {
                        object items = null;
                        if (originalItem != null)
                        {
                            items = prop.GetValue(originalItem, null);
                        }
                        // Each value is read from the object's own public property.
                        object modifieds = prop.GetValue(modifiedItem, null);

                        string oldValue = "";
                        string newValue = "";
                        if (items != null)
                        {
                            oldValue = items.ToString();
                        }
                        if (modifieds != null)
                        {
                            newValue = modifieds.ToString();
                        }
                        // Values are compared by their ToString text, so null and an empty string
                        // count as equal; e.g. Status 1 changed to 2 gives FieldName "Status",
                        // OldValue "1", NewValue "2" unless "Status" is in the exclusions list,
                        // which is matched case-sensitively.
                        if (oldValue != newValue && !exclutions.Contains(prop.Name))
                        {
                            HistoryDetailInfo detail = new HistoryDetailInfo();
                            detail.FieldName = prop.Name;
                            detail.OldValue = oldValue;
                            detail.NewValue = newValue;
                            notes.Add(detail);
                        }
                    }
                }
            }
            return notes;
        }

        /// <summary>
        /// Mueve un caso al historial de casos cerrados
        /// </summary>
        /// <param name="itemId">Identificador del caso a cerrar</param>
        public void Close(int itemId, RenlazaType type)
        {
            var iGroupModules = new List<RenlazaType>
            {
                RenlazaType.Incidents,
                RenlazaType.Problem,
                RenlazaType.Change,
                RenlazaType.Release,
                RenlazaType.Maintenance,
                RenlazaType.ServiceCall
            };
            // Reads notes through the same group expansion as ListNotes, so closing one grouped
            // item moves notes of all six types that share the id.
            List<HistoryOpenedInfo> listHistoryOpened = new List<HistoryOpenedInfo>();

            if (iGroupModules.Contains(type))
                listHistoryOpened = moduleOpened.List(iGroupModules, itemId);
            else
                listHistoryOpened = moduleOpened.List(type, itemId);

            // As in AddNote, only the first Modified note with details, in store order, is marked
            // Closed.
            bool firstModifiedNote = false;
            foreach (var InfoItem in listHistoryOpened)
            {
                var HistoryClosedInfo = new HistoryClosedInfo(InfoItem);
                if (!firstModifiedNote && HistoryClosedInfo.Type == NoteType.Modified && HistoryClosedInfo.Details != null)
                {
                    HistoryClosedInfo.Type = NoteType.Closed;
                    firstModifiedNote = true;
                }
                moduleClosed.Add(HistoryClosedInfo);
                // Each note is added to the closed store before being removed from the open one;
                // there is no transaction here, so the caller must provide one for the move to be
                // all or nothing.
                moduleOpened.Delete(InfoItem);
            }
        }

        /// <summary>
        /// Reabre un caso desde el historial de casos cerrados
        /// </summary>
        /// <param name="itemId">Identificador del caso en el historial vigente</param>
        /// <param name="closedItemId">Identificador del caso en el historial de cerrados</param>
        /// <param name="type">Tipo del item a reabrir</param>
        public void ReOpen(int itemId, int closedItemId, RenlazaType type)
        {
            var iGroupModules = new List<RenlazaType>
            {
                RenlazaType.Incidents,
                RenlazaType.Problem,
                RenlazaType.Change,
                RenlazaType.Release,
                RenlazaType.Maintenance,
                RenlazaType.ServiceCall
            };

            List<HistoryClosedInfo> closedNotes = new List<HistoryClosedInfo>();

            // Closed notes are looked up by closedItemId, with the same group expansion as Close.
            if (iGroupModules.Contains(type))
                closedNotes = moduleClosed.List(iGroupModules, closedItemId);
            else
                closedNotes = moduleClosed.List(type, closedItemId);

            foreach (var closedInfoItem in closedNotes)
            {
                var HistoryOpenedInfo = new HistoryOpenedInfo(closedInfoItem);
                // Each note is moved under itemId, so reopened notes attach to the id given for
                // the open history rather than keeping their closed id.
                HistoryOpenedInfo.ItemId = itemId;
                moduleOpened.Add(HistoryOpenedInfo);
                // The closed copy is deleted only after its open copy has been added.
                moduleClosed.Delete(closedInfoItem);
            }
        }

        #endregion Public Methods

    }
}
