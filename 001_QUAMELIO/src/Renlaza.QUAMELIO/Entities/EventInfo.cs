using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.Script.Serialization;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Basic events information.
    /// </summary>
    [Serializable]
    public class EventInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventInfo"/> class.
        /// </summary>
        public EventInfo()
        {
            // Fields is created here so Additionals can use the field list at once. The typed Get
            // and Set field methods still check for null because Fields has a public setter.
            Fields = new FieldDataList();
            // The string members start as empty rather than null, so a freshly built event can be
            // concatenated or compared without null checks.
            Identifier = "";
            Description = "";
            RecordId = "";
            MachineName = "";
            SourceName = "";
            LogName = "";
            NoteText = "";
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets the name of the machine.
        /// </summary>
        /// <value>The name of the machine.</value>
        public string MachineName { get; set; }

        /// <summary>
        /// Gets or sets the name of the source.
        /// </summary>
        /// <value>The name of the source.</value>
        public string SourceName { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public EventType? Type { get; set; }

        /// <summary>
        /// Gets or sets the name of the type.
        /// </summary>
        /// <value>The name of the type.</value>
        public string TypeName
        {
            get
            {
                // Type is nullable. When it has no value, Nullable ToString yields an empty
                // string, so an unset type reads back as empty rather than null.
                return this.Type.ToString();
            }
            set
            {
                // Enum.Parse is case-sensitive and throws on null, empty or unknown names. The
                // exception is swallowed, so a bad value leaves Type as it was instead of clearing
                // it. A numeric string such as "7" parses even when EventType defines no such
                // member.
                try
                {
                    this.Type = (EventType)Enum.Parse(typeof(EventType), value);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Gets or sets the state id.
        /// </summary>
        /// <value>The state id.</value>
        public int? StateId { get; set; }

        /// <summary>
        /// Gets or sets the name of the state.
        /// </summary>
        /// <value>The name of the state.</value>
        public string StateName { get; set; }

        /// <summary>
        /// Gets or sets the reason id.
        /// </summary>
        /// <value>The reason id.</value>
        public int? ReasonId { get; set; }

        /// <summary>
        /// Gets or sets the name of the reason.
        /// </summary>
        /// <value>The name of the reason.</value>
        public string ReasonName { get; set; }

        /// <summary>
        /// Gets or sets the string status color.
        /// </summary>
        /// <value>The string status color.</value>
        public string StringStatusColor
        {
            get
            {
                return StatusInfo.ColortoString(this.StatusColor);
            }
            set
            {
                this.StatusColor = StatusInfo.StringtoColor(value);
            }
        }

        /// <summary>
        /// Gets or sets the color of the status.
        /// </summary>
        /// <value>The color of the status.</value>
        public System.Drawing.Color StatusColor { get; set; }

        /// <summary>
        /// Gets the color to hexadecimal.
        /// </summary>
        /// <value>The color to hex.</value>
        public string ColorToHex
        {
            get
            {
                // Builds an HTML-style colour from the RGB channels only, with two upper-case hex
                // digits each; alpha is dropped. Example: R=255, G=128, B=0 gives "#FF8000".
                return "#" + this.StatusColor.R.ToString("X2") + this.StatusColor.G.ToString("X2") + this.StatusColor.B.ToString("X2");
            }
        }

        /// <summary>
        /// Gets or sets the author id.
        /// </summary>
        /// <value>The author id.</value>
        public int? AuthorId { get; set; }

        /// <summary>
        /// Gets or sets the name of the author.
        /// </summary>
        /// <value>The name of the author.</value>
        public string AuthorName { get; set; }

        /// <summary>
        /// Gets or sets the modifier id.
        /// </summary>
        /// <value>The modifier id.</value>
        public int? ModifierId { get; set; }

        /// <summary>
        /// Gets or sets the name of the modifier.
        /// </summary>
        /// <value>The name of the modifier.</value>
        public string ModifierName { get; set; }

        /// <summary>
        /// Gets or sets the group id.
        /// </summary>
        /// <value>The group id.</value>
        public int? GroupId { get; set; }

        /// <summary>
        /// Gets or sets the name of the group.
        /// </summary>
        /// <value>The name of the group.</value>
        public string GroupName { get; set; }

        /// <summary>
        /// Gets or sets the responsible id.
        /// </summary>
        /// <value>The responsible id.</value>
        public int? ResponsibleId { get; set; }

        /// <summary>
        /// Gets or sets the name of the responsible.
        /// </summary>
        /// <value>The name of the responsible.</value>
        public string ResponsibleName { get; set; }

        /// <summary>
        /// Gets or sets the priority id.
        /// </summary>
        /// <value>The priority id.</value>
        public int? PriorityId { get; set; }

        /// <summary>
        /// Gets or sets the name of the project.
        /// </summary>
        /// <value>The name of the project.</value>
        public string ProjectName { get; set; }

        /// <summary>
        /// Gets or sets the name of the priority.
        /// </summary>
        /// <value>The name of the priority.</value>
        public string PriorityName { get; set; }

        /// <summary>
        /// Gets or sets the ci id.
        /// </summary>
        /// <value>The ci id.</value>
        public int? CiId { get; set; }

        /// <summary>
        /// Gets or sets the name of the ci.
        /// </summary>
        /// <value>The name of the ci.</value>
        public string CiName { get; set; }

        /// <summary>
        /// Gets or sets the opened date.
        /// </summary>
        /// <value>The opened date.</value>
        public DateTime? OpenedDate { get; set; }

        /// <summary>
        /// Gets or sets the modified date.
        /// </summary>
        /// <value>The modified date.</value>
        public DateTime? ModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the closed date.
        /// </summary>
        /// <value>The closed date.</value>
        public DateTime? ClosedDate { get; set; }

        /// <summary>
        /// Gets or sets the created date.
        /// </summary>
        /// <value>The created date.</value>
        public DateTime? CreatedDate { get; set; }

        /// <summary>
        /// Gets or sets the last correlation date.
        /// </summary>
        /// <value>The last correlation date.</value>
        public DateTime? LastCorrelationDate { get; set; }

        /// <summary>
        /// Gets or sets the record id.
        /// </summary>
        /// <value>The record id.</value>
        public string RecordId { get; set; }

        /// <summary>
        /// Gets or sets the name of the log.
        /// </summary>
        /// <value>The name of the log.</value>
        public string LogName { get; set; }

        /// <summary>
        /// Gets or sets the recurrence.
        /// </summary>
        /// <value>The recurrence.</value>
        public int? Recurrence { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public decimal? Value { get; set; }

        /// <summary>
        /// Gets or sets the project id.
        /// </summary>
        /// <value>The project id.</value>
        public int? ProjectId { get; set; }

        /// <summary>
        /// Gets the opened.
        /// </summary>
        /// <returns>EventOpenedInfo.</returns>
        public EventOpenedInfo GetOpened()
        {
            EventOpenedInfo item = new EventOpenedInfo();
            // The result is a separate EventOpenedInfo. This instance is only read, and the result
            // holds whatever Generic.CopyValues writes from it.
            Generic.CopyValues(this, item);

            return item;
        }

        /// <summary>
        /// Gets or sets the additionals.
        /// </summary>
        /// <value>The additionals.</value>
        public List<FieldDataInfo> Additionals 
        {
            get
            {
                // Unlike the typed field accessors, this goes through Fields without a null check,
                // so Fields must be non-null here. The constructor ensures that unless Fields is
                // later set to null.
                return this.Fields.Fields;
            }
            set
            {
                this.Fields.Fields = value;
            }
        }

        /// <summary>
        /// Gets or sets the fields.
        /// </summary>
        /// <value>The fields.</value>
        [ScriptIgnore]
        public FieldDataList Fields { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is closed.
        /// </summary>
        /// <value><c>true</c> if this instance is closed; otherwise, <c>false</c>.</value>
        public bool isClosed 
        {
            get
            {
                // A null FinalStatus compares unequal to 1, so an event with no final status
                // counts as not closed; any value other than 1 also counts as open.
                return this.FinalStatus == 1;
            }
        }

        /// <summary>
        /// Gets or sets the final status.
        /// </summary>
        /// <value>The final status.</value>
        public int? FinalStatus { get; set; }

        /// <summary>
        /// Gets or sets the previous state id.
        /// </summary>
        /// <value>The previous state id.</value>
        public int? PreviousStateId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has new note.
        /// </summary>
        /// <value><c>true</c> if this instance has new note; otherwise, <c>false</c>.</value>
        public bool HasNewNote { get; set; }

        /// <summary>
        /// Gets or sets the note author.
        /// </summary>
        /// <value>The note author.</value>
        public int? NoteAuthor { get; set; }

        /// <summary>
        /// Gets or sets the note text.
        /// </summary>
        /// <value>The note text.</value>
        public string NoteText { get; set; }

        /// <summary>
        /// Gets or sets the changes.
        /// </summary>
        /// <value>The changes.</value>
        [ScriptIgnore]
        public List<Renlaza.ASMS.Entities.HistoryDetailInfo> Changes { get; set; }

        /// <summary>
        /// Determines whether [has changed] [the specified field name].
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <returns><c>true</c> if [has changed] [the specified field name]; otherwise, <c>false</c>.</returns>
        public bool HasChanged(string fieldName)
        {
            bool value = false;

            // With no change list, the answer is false rather than an exception.
            if (this.Changes != null)
            {
                // Field names are compared with ==, which is ordinal and case-sensitive, so the
                // name must match the recorded FieldName exactly.
                value = this.Changes.Exists(x => x.FieldName == fieldName);
            }

            return value;
        }

        /// <summary>
        /// Gets the string field.
        /// </summary>
        /// <param name="fieldId">The field id.</param>
        /// <returns>System.String.</returns>
        public string GetStringField(int fieldId)
        {
            string value = default(string);
            // When Fields is null, the getters return null instead of throwing. A null result
            // therefore does not tell a missing list apart from an unset field.
            if (this.Fields != null)
                value = this.Fields.GetString(fieldId);
            return value;
        }

        /// <summary>
        /// Gets the date field.
        /// </summary>
        /// <param name="fieldId">The field id.</param>
        /// <returns>System.Nullable&lt;System.DateTime&gt;.</returns>
        public DateTime? GetDateField(int fieldId)
        {
            DateTime? value = default(DateTime?);
            // The same null rule as GetStringField applies: no field list yields null.
            if (this.Fields != null)
                value = this.Fields.GetDate(fieldId);
            return value;
        }

        /// <summary>
        /// Gets the bool field.
        /// </summary>
        /// <param name="fieldId">The field id.</param>
        /// <returns>System.Nullable&lt;System.Boolean&gt;.</returns>
        public bool? GetBoolField(int fieldId)
        {
            bool? value = default(bool?);
            if (this.Fields != null)
                value = this.Fields.GetBool(fieldId);
            return value;
        }

        /// <summary>
        /// Gets the float field.
        /// </summary>
        /// <param name="fieldId">The field id.</param>
        /// <returns>System.Nullable&lt;System.Double&gt;.</returns>
        public double? GetFloatField(int fieldId)
        {
            double? value = default(double?);
            if (this.Fields != null)
                value = this.Fields.GetFloat(fieldId);
            return value;
        }

        /// <summary>
        /// Gets the int field.
        /// </summary>
        /// <param name="fieldId">The field id.</param>
        /// <returns>System.Nullable&lt;System.Int32&gt;.</returns>
        public int? GetIntField(int fieldId)
        {
            int? value = default(int?);
            if (this.Fields != null)
                value = this.Fields.GetInt(fieldId);
            return value;
        }

        /// <summary>
        /// Sets the string field.
        /// </summary>
        /// <param name="fieldId">The field id.</param>
        /// <param name="value">The value.</param>
        public void SetStringField(int fieldId, string value)
        {
            // With no field list, the setters do nothing, so a value written while Fields is null
            // is lost without any error.
            if (this.Fields != null)
                this.Fields.SetString(fieldId, value);
        }

        /// <summary>
        /// Sets the date field.
        /// </summary>
        /// <param name="fieldId">The field id.</param>
        /// <param name="value">The value.</param>
        public void SetDateField(int fieldId, DateTime? value)
        {
            // This is the same silent no-op as SetStringField when Fields is null.
            if (this.Fields != null)
                this.Fields.SetDate(fieldId, value);
        }

        /// <summary>
        /// Sets the bool field.
        /// </summary>
        /// <param name="fieldId">The field id.</param>
        /// <param name="value">The value.</param>
        public void SetBoolField(int fieldId, bool? value)
        {
            if (this.Fields != null)
                this.Fields.SetBool(fieldId, value);
        }

        /// <summary>
        /// Sets the float field.
        /// </summary>
        /// <param name="fieldId">The field id.</param>
        /// <param name="value">The value.</param>
        public void SetFloatField(int fieldId, double? value)
        {
            if (this.Fields != null)
                this.Fields.SetFloat(fieldId, value);
        }

        /// <summary>
        /// Sets the int field.
        /// </summary>
        /// <param name="fieldId">The field id.</param>
        /// <param name="value">The value.</param>
        public void SetIntField(int fieldId, int? value)
        {
            if (this.Fields != null)
                this.Fields.SetInt(fieldId, value);
        }
    }
}
