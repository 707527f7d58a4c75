/*
 * Base article entity shared by ArticleOpenedInfo, ArticleDWInfo and ArticleDWLastInfo: plain
 * nullable columns, a few computed flags derived from them, and a bag of additional fields reached
 * through Fields. The typed Get and Set helpers delegate to Fields by field id, turning a missing
 * Fields into null reads and ignored writes, while Additionals exposes the same list for
 * serialization. Changes, when assigned, lets HasChanged answer whether a field name appears in
 * the article's history details.
 */
using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web.Script.Serialization;

namespace Renlaza.ASS.Entities
{
    /// <summary>
    /// Entidad base de los articulos
    /// </summary>
    [Serializable]
    public class ArticleInfo
    {
        /// <summary>
        /// ctor
        /// </summary>
        public ArticleInfo()
        {
            // Strings start empty rather than null, and Fields starts as an empty list, so
            // Additionals and the typed field helpers work on a freshly built instance.
            Content = "";
            Url = "";
            StrId = "";
            Description = "";
            Title = "";
            Keyword = "";
            NoteText = "";
            Fields = new FieldDataList();
        }

        public DateTime? OpenedDate { get; set; }

        public DateTime? ModifiedDate { get; set; }

        public DateTime? ClosedDate { get; set; }

        public double? HitTotal { get; set; }

        public double? RatingTotal { get; set; }

        public int Id { get; set; }

        public string Content { get; set; }

        public int? StateId { get; set; }

        public int? PreviousStateId { get; set; }

        public string StateName { get; set; }

        public string Url { get; set; }

        public string StrId { get; set; }

        public string Keyword { get; set; }

        public string Description { get; set; }

        public int? TypeId { get; set; }

        public string TypeName { get; set; }

        public int? ClassId { get; set; }

        /// <summary>
        /// Only ClassId 1 yields "Extern"; null or any other id, for example 2, yields "Intern".
        /// </summary>
        public string ClassName => ClassId == 1 ? "Extern" : "Intern";

        public string Title { get; set; }

        public int? AuthorId { get; set; }

        public string AuthorName { get; set; }

        public int? ResponsibleId { get; set; }

        public string ResponsibleName { get; set; }

        public int? GroupId { get; set; }

        public string GroupName { get; set; }

        public int? ModifierId { get; set; }

        public string ModifierName { get; set; }

        public int? ReasonId { get; set; }

        public string ReasonName { get; set; }

        public string InterfaceId { get; set; }

        public int? IntegrationId { get; set; }

        /// <summary>
        /// True whenever IntegrationId has a value, including 0.
        /// </summary>
        public bool isImported => IntegrationId != null;

        public int Public { get; set; }

        /// <summary>
        /// Boolean view over the integer Public column: it reads true only when Public is exactly
        /// 1, so a stored 2 reads false, and writing stores 1 or 0.
        /// </summary>
        public bool IsPublic
        {
            get { return Public == 1; }
            set { Public = value ? 1 : 0; }
        }

        public int? ProjectId { get; set; }

        public string ProjectName { get; set; }
                       

        /// <summary>
        /// Setea y retorna el Color de estado
        /// </summary>
        public string StringStatusColor
        {
            // StatusColor holds the only state; this string form is converted through StatusInfo
            // on each read and each write.
            get { return StatusInfo.ColortoString(StatusColor); }

            set { StatusColor = StatusInfo.StringtoColor(value); }
        }

        /// <summary>
        /// Setea y retorna el Color de status
        /// </summary>
        public Color StatusColor { get; set; }

        /// <summary>
        /// Retorna el nombre Hexadecimal del color de estado
        /// </summary>
        public string ColorToHex => StatusInfo.ColortoHex(StatusColor);

        /// <summary>
        /// Passes straight through to Fields.Fields, so it throws NullReferenceException if Fields
        /// has been set to null, unlike the typed helpers below. Since Fields carries ScriptIgnore,
        /// this property is how the additional values reach JavaScriptSerializer output.
        /// </summary>
        public List<FieldDataInfo> Additionals
        {
            get { return Fields.Fields; }
            set { Fields.Fields = value; }
        }

        /// <summary>
        /// Clase auxiliar de campos adicionales en la entidad principal
        /// </summary>
        [ScriptIgnore]
        public FieldDataList Fields { get; set; }

        /// <summary>
        /// Indica si el articulo esta cerrado
        /// </summary>
        public bool isClosed => FinalStatus == 1;

        /// <summary>
        /// Ids de los posibles estados finales usados por el usuario
        /// </summary>
        public int? FinalStatus { get; set; }
        
        public bool isFavorite { get; set;}

        public bool HasNewNote { get; set; }

        public int? NoteAuthor { get; set; }

        public string NoteText { get; set; }

        /// <summary>
        /// Not set by the constructor, so it stays null until history is assigned; HasChanged
        /// treats null as no changes. Hidden from JavaScriptSerializer.
        /// </summary>
        [ScriptIgnore]
        public List<HistoryDetailInfo> Changes { get; set; }

        /// <summary>
        /// HasChanged obtiene un valor que indica si un campo ha sido cambiado
        /// </summary>
        /// <param name="fieldName">string fieldName</param>
        /// <returns>bool</returns>
        public bool HasChanged(string fieldName)
        {
            var hasChanged = false;

            // A null Changes list means no recorded changes, so the result stays false instead of
            // throwing.
            if (Changes != null)
            {
                // True as soon as any change entry carries this field name.
                hasChanged = Changes.Exists(x => x.FieldName == fieldName);
            }

            return hasChanged;
        }

        public string GetStringField(int fieldId)
        {
            string val = null;

            // Each getter returns null when Fields is null; otherwise the result is whatever
            // Fields returns for the given id.
            if (Fields != null)
                val = Fields.GetString(fieldId);

            return val;
        }

        public DateTime? GetDateField(int fieldId)
        {
            DateTime? val = null;

            if (Fields != null)
                val = Fields.GetDate(fieldId);

            return val;
        }

        public bool? GetBoolField(int fieldId)
        {
            bool? val = null;

            if (Fields != null)
                val = Fields.GetBool(fieldId);

            return val;
        }

        public double? GetFloatField(int fieldId)
        {
            double? val = null;

            if (Fields != null)
                val = Fields.GetFloat(fieldId);

            return val;
        }

        public int? GetIntField(int fieldId)
        {
            int? val = null;

            if (Fields != null)
                val = Fields.GetInt(fieldId);

            return val;
        }

        public void SetStringField(int fieldId, string value)
        {
            // Each setter does nothing when Fields is null, so a write can be lost without any
            // error.
            if (Fields != null)
                Fields.SetString(fieldId, value);
        }

        public void SetDateField(int fieldId, DateTime? value)
        {
            if (Fields != null)
                Fields.SetDate(fieldId, value);
        }

        public void SetBoolField(int fieldId, bool? value)
        {
            if (Fields != null)
                Fields.SetBool(fieldId, value);
        }

        public void SetFloatField(int fieldId, double? value)
        {
            if (Fields != null)
                Fields.SetFloat(fieldId, value);
        }

        public void SetIntField(int fieldId, int? value)
        {
            if (Fields != null)
                Fields.SetInt(fieldId, value);
        }
    }
}
