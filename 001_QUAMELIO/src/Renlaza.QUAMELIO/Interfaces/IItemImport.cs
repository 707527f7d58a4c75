using System.Collections.Generic;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;
using System.IO;

namespace Renlaza.QUAMELIO.Interfaces
{
    /// <summary>
    /// Item Import Interface
    /// </summary>
    public interface IItemImport
    {
        /// <summary>
        /// Loads a file in the local repository.
        /// </summary>
        /// <param name="input">File strem.</param>
        /// <param name="projectId">Identifier of the project with which the items are associated.</param>
        /// <param name="type">Type of items (Case, Problem, Change, Release).</param>
        void LoadFile(Stream input, int projectId, RenlazaType type);

        /// <summary>
        /// Inserts the records from the local repository file to the database.
        /// </summary>
        /// <param name="projectId">Identifier of the project with which the items are associated.</param>
        /// <param name="type">Type of items (Case, Problem, Change, Release).</param>
        void Import(int projectId, RenlazaType type);

        /// <summary>
        /// Lists the categories of the items in the file not existing categories for the project.
        /// </summary>
        /// <param name="projectId">Identifier of the project with which the items are associated.</param>
        /// <param name="type">Type of items (Case, Problem, Change, Release).</param>
        /// <returns>List of values not existing. <see cref="List{ItemImportInfo}"/></returns>
        List<ItemImportInfo> ListCategories(int projectId, RenlazaType type);

        /// <summary>
        /// Lists the models of the items in the file not existing models for the project.
        /// </summary>
        /// <param name="projectId">Identifier of the project with which the items are associated.</param>
        /// <param name="type">Type of items (Case, Problem, Change, Release).</param>
        /// <returns>List of values not existing. <see cref="List{ItemImportInfo}"/></returns>
        List<ItemImportInfo> ListModels(int projectId, RenlazaType type);

        /// <summary>
        /// Lists the states of the items in the file not existing states for the project.
        /// </summary>
        /// <param name="projectId">Identifier of the project with which the items are associated.</param>
        /// <param name="type">Type of items (Case, Problem, Change, Release).</param>
        /// <returns>List of values not existing. <see cref="List{ItemImportInfo}"/></returns>
        List<ItemImportInfo> ListStates(int projectId, RenlazaType type);

        /// <summary>
        /// Lists the impacts of the items in the file not existing impacts for the project.
        /// </summary>
        /// <param name="projectId">Identifier of the project with which the items are associated.</param>
        /// <param name="type">Type of items (Case, Problem, Change, Release).</param>
        /// <returns>List of values not existing. <see cref="List{ItemImportInfo}"/></returns>
        List<ItemImportInfo> ListImpacts(int projectId, RenlazaType type);

        /// <summary>
        /// Lists the urgencies of the items in the file not existing urgencies for the project.
        /// </summary>
        /// <param name="projectId">Identifier of the project with which the items are associated.</param>
        /// <param name="type">Type of items (Case, Problem, Change, Release).</param>
        /// <returns>List of values not existing. <see cref="List{ItemImportInfo}"/></returns>
        List<ItemImportInfo> ListUrgencies(int projectId, RenlazaType type);

        /// <summary>
        /// Lists the priorities of the items in the file not existing priorities for the project.
        /// </summary>
        /// <param name="projectId">Identifier of the project with which the items are associated.</param>
        /// <param name="type">Type of items (Case, Problem, Change, Release).</param>
        /// <returns>List of values not existing. <see cref="List{ItemImportInfo}"/></returns>
        List<ItemImportInfo> ListPriorities(int projectId, RenlazaType type);

        /// <summary>
        /// Lists the registrations or item types of the items in the file not existing registrations for the project.
        /// </summary>
        /// <param name="projectId">Identifier of the project with which the items are associated.</param>
        /// <param name="type">Type of items (Case, Problem, Change, Release).</param>
        /// <returns>List of values not existing. <see cref="List{ItemImportInfo}"/></returns>
        List<ItemImportInfo> ListRegistryTypes(int projectId, RenlazaType type);

        /// <summary>
        /// Lists the SLAs of the items in the file not existing SLAs for the project.
        /// </summary>
        /// <param name="projectId">Identifier of the project with which the items are associated.</param>
        /// <param name="type">Type of items (Case, Problem, Change, Release).</param>
        /// <returns>List of values not existing. <see cref="List{ItemImportInfo}"/></returns>
        List<ItemImportInfo> ListSlas(int projectId, RenlazaType type);

        /// <summary>
        /// Lists the UCs of the items in the file not existing UCs for the project.
        /// </summary>
        /// <param name="projectId">Identifier of the project with which the items are associated.</param>
        /// <param name="type">Type of items (Case, Problem, Change, Release).</param>
        /// <returns>List of values not existing. <see cref="List{ItemImportInfo}"/></returns>
        List<ItemImportInfo> ListUcs(int projectId, RenlazaType type);

        /// <summary>
        /// Lists the OLAs of the items in the file not existing OLAs for the project.
        /// </summary>
        /// <param name="projectId">Identifier of the project with which the items are associated.</param>
        /// <param name="type">Type of items (Case, Problem, Change, Release).</param>
        /// <returns>List of values not existing. <see cref="List{ItemImportInfo}"/></returns>
        List<ItemImportInfo> ListOlas(int projectId, RenlazaType type);

        /// <summary>
        /// Clean the local repository.
        /// </summary>
        void Clean();

        /// <summary>
        /// Gets the current step in the item import process.
        /// </summary>
        /// <param name="projectId">Identifier of the project with which the items are associated.</param>
        /// <param name="type">Type of items (Case, Problem, Change, Release).</param>
        /// <returns>Number of step in the item import process.</returns>
        int CurrentStep(int projectId, RenlazaType type);

        #region Replacements

        /// <summary>
        /// Replacements for the categories reported by ListCategories. It takes the same projectId
        /// and type pair, so a list gathered for one project and item type must be sent back with
        /// that same pair.
        /// </summary>
        void UpdateCategories(List<ItemImportInfo> replaces, int projectId, RenlazaType type);

        /// <summary>
        /// Replacements for the values reported by ListStates, keyed by the same projectId and
        /// type.
        /// </summary>
        void UpdateStates(List<ItemImportInfo> replaces, int projectId, RenlazaType type);

        /// <summary>
        /// Replacements for the values reported by ListImpacts, keyed by the same projectId and
        /// type.
        /// </summary>
        void UpdateImpacts(List<ItemImportInfo> replaces, int projectId, RenlazaType type);

        /// <summary>
        /// Replacements for the values reported by ListUrgencies, keyed by the same projectId and
        /// type.
        /// </summary>
        void UpdateUrgencies(List<ItemImportInfo> replaces, int projectId, RenlazaType type);

        /// <summary>
        /// Replacements for the values reported by ListPriorities, keyed by the same projectId and
        /// type.
        /// </summary>
        void UpdatePriorities(List<ItemImportInfo> replaces, int projectId, RenlazaType type);

        /// <summary>
        /// Replacements for the values reported by ListRegistryTypes, keyed by the same projectId
        /// and type.
        /// </summary>
        void UpdateRegistryTypes(List<ItemImportInfo> replaces, int projectId, RenlazaType type);

        /// <summary>
        /// Replacements for the values reported by ListSlas, keyed by the same projectId and type.
        /// </summary>
        void UpdateSlas(List<ItemImportInfo> replaces, int projectId, RenlazaType type);

        /// <summary>
        /// Replacements for the values reported by ListUcs, keyed by the same projectId and type.
        /// </summary>
        void UpdateUcs(List<ItemImportInfo> replaces, int projectId, RenlazaType type);

        /// <summary>
        /// Replacements for the values reported by ListOlas, keyed by the same projectId and type.
        /// </summary>
        void UpdateOlas(List<ItemImportInfo> replaces, int projectId, RenlazaType type);


        /// <summary>
        /// Mapper list for categories. It uses the same ItemImportInfo shape and the same projectId
        /// and type key as ListCategories and UpdateCategories, so keep the three signatures
        /// aligned when changing one.
        /// </summary>
        List<ItemImportInfo> ListCategoriesMappers(int projectId, RenlazaType type);

        /// <summary>
        /// Mapper list for states, aligned with ListStates and UpdateStates.
        /// </summary>
        List<ItemImportInfo> ListStatesMappers(int projectId, RenlazaType type);

        /// <summary>
        /// Mapper list for impacts, aligned with ListImpacts and UpdateImpacts.
        /// </summary>
        List<ItemImportInfo> ListImpactsMappers(int projectId, RenlazaType type);

        /// <summary>
        /// Mapper list for urgencies, aligned with ListUrgencies and UpdateUrgencies.
        /// </summary>
        List<ItemImportInfo> ListUrgenciesMappers(int projectId, RenlazaType type);


        /// <summary>
        /// Mapper list for priorities, aligned with ListPriorities and UpdatePriorities.
        /// </summary>
        List<ItemImportInfo> ListPrioritiesMappers(int projectId, RenlazaType type);

        /// <summary>
        /// Mapper list for registry types, aligned with ListRegistryTypes and UpdateRegistryTypes.
        /// </summary>
        List<ItemImportInfo> ListRegistryTypesMappers(int projectId, RenlazaType type);


        /// <summary>
        /// Mapper list for SLAs, aligned with ListSlas and UpdateSlas.
        /// </summary>
        List<ItemImportInfo> ListSlasMappers(int projectId, RenlazaType type);

        /// <summary>
        /// Mapper list for UCs, aligned with ListUcs and UpdateUcs.
        /// </summary>
        List<ItemImportInfo> ListUcsMappers(int projectId, RenlazaType type);

        /// <summary>
        /// Mapper list for OLAs, aligned with ListOlas and UpdateOlas.
        /// </summary>
        List<ItemImportInfo> ListOlasMappers(int projectId, RenlazaType type);

        #endregion
    }
}
