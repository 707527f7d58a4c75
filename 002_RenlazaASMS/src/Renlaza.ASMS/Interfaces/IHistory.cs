using System;
using System.Collections.Generic;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Interfaces
{
    #region Interface

    /// <summary>
    /// Interface for cases history
    /// </summary>
    public interface IHistory
    {
        #region Methods

        /// <summary>
        /// Add a note
        /// </summary>
        /// <param name="item">Note item</param>
        /// <param name="isClosed">indicates if null to note</param>
        void AddNote(HistoryInfo item, bool isClosed = false);

        /// <summary>
        /// Add a note
        /// </summary>
        /// <param name="note">Note item</param>
        /// <param name="now">Time</param>
        /// <param name="isClosed">indicates if null to note</param>
        void AddNote(HistoryInfo note, DateTime now, bool isClosed = false);

        /// <summary>
        /// Delete a Note
        /// </summary>
        /// <param name="id">Note Id</param>
        void DeleteNote(int id);

        /// <summary>
        /// Delete Notes by item
        /// </summary>
        /// <param name="itemId">item id</param>
        /// <param name="type">type</param>
        void DeletebyItem(int itemId, RenlazaType type);

        /// <summary>
        /// Close a history
        /// </summary>
        /// <param name="itemId">Item Id</param>
        /// <param name="type">Type</param>
        void Close(int itemId, RenlazaType type);

        /// <summary>
        /// ReOpen a history
        /// </summary>
        /// <param name="itemId">Item Id</param>
        /// <param name="closedItemId">Closed Item Id</param>
        /// <param name="type">Type</param>
        void ReOpen(int itemId, int closedItemId, RenlazaType type);

        /// <summary>
        /// Add a note for relation
        /// </summary>
        /// <param name="parentInfo">parent item information</param>
        /// <param name="childInfo">child item information</param>
        /// <param name="relationId">Relation Id</param>
        /// <param name="noteType">Note Type</param>
        /// <param name="userId">User which generates the relationship</param>
        /// <param name="now">Time now</param>
        void AddRelationNote(RelationableInfo parentInfo, RelationableInfo childInfo, int relationId, NoteType noteType, int userId, DateTime now);

        /// <summary>
        /// Add a note for relation
        /// </summary>
        /// <param name="parentInfo">parent item information</param>
        /// <param name="childInfo">child item information</param>
        /// <param name="relation">Relation information</param>
        /// <param name="noteType">Note Type</param>
        /// <param name="userId">User which generates the relationship</param>
        /// <param name="now">Time now</param>
        void AddRelationNote(RelationableInfo parentInfo, RelationableInfo childInfo, RelationTypeInfo relation, NoteType noteType, int userId, DateTime now);

        /// <summary>
        /// List notes of an item
        /// </summary>
        /// <param name="itemId">Item Id</param>
        /// <param name="type">Type item</param>
        /// <param name="closed">closed</param>
        /// <returns>Lista de Notas</returns>
        List<HistoryInfo> ListNotes(RenlazaType type, int itemId, bool closed = false);

        /// <summary>
        /// List last note
        /// </summary>
        /// <param name="type">type</param>
        /// <param name="itemId">item id</param>
        /// <param name="onlyPublic">only public notes</param>
        /// <returns>last note</returns>
        HistoryInfo GetLastNote(RenlazaType type, int itemId, bool onlyPublic = false);

        /// <summary>
        /// List public notes of an item
        /// </summary>
        /// <param name="itemId">Item Id</param>
        /// <param name="type">Type item</param>
        /// <param name="closed">closed</param>
        /// <returns>Lista de Notas</returns>
        List<HistoryInfo> ListPublicNotes(RenlazaType type, int itemId, bool closed = false);

        /// <summary>
        /// List differences
        /// </summary>
        /// <param name="originalItem">original item</param>
        /// <param name="modifiedItem">modified item</param>
        /// <param name="exclutions"> exclutions</param>
        /// <returns>Lista de Notas</returns>
        List<HistoryDetailInfo> GetDiferences(object originalItem, object modifiedItem, List<string> exclutions);

        /// <summary>
        /// Add a detail to item
        /// </summary>
        /// <param name="itemId">Item Id</param>
        /// <param name="type">Type item</param>
        /// <param name="noteDetail">Detail</param>
        void AddDetail(int itemId, RenlazaType type, HistoryDetailInfo noteDetail);

        #endregion Methods
    }

    #endregion Interface
}
