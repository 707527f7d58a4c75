/*
 * Serializable service record holding IDs, stored display names, dates and status, plus a custom
 * field list that callers read and write through typed helpers. The constructor creates the field,
 * metric and accounting lists and blanks the text properties, and several members assume Fields
 * stays non-null after that. TypeName, StageName, StringStatusColor, isClosed and Additionals are
 * computed from other members rather than holding their own state. The XmlInclude attribute lets
 * XmlSerializer recognize ServiceOpenedInfo instances where this type is declared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;

namespace Renlaza.QUAMELIO.Entities
{
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(ServiceOpenedInfo))]
    public class ServiceInfo
    {
        public ServiceInfo()
        {
            // Creating all three lists here means Additionals and the typed field helpers work on
            // a new instance without the caller adding a null check.
            this.Fields = new FieldDataList();
            this.Metrics = new MetricDataList();
            this.Accounting = new ServiceAccountingList();
            // Empty strings, not null, are the starting values for these three texts.
            this.Name = "";
            this.Description = "";
            this.NoteText = "";
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int ProjectId { get; set; }
        public string ProjectName { get; set; }
        public int? AuthorId { get; set; }
        public string AuthorName { get; set; }
        public int? GroupId { get; set; }
        public string GroupName { get; set; }
        public int? SlaId { get; set; }
        public string SlaName { get; set; }
        public int? UcId { get; set; }
        public string UcName { get; set; }
        public int? OlaId { get; set; }
        public string OlaName { get; set; }
        public int? ResponsibleId { get; set; }
        public string ResponsibleName { get; set; }
        public int? StateId { get; set; }
        public string StateName { get; set; }
        public int? ImpactId { get; set; }
        public string ImpactName { get; set; }
        public int? ReasonId { get; set; }
        public string ReasonName { get; set; }
        public ServiceType? Type { get; set; }
        public string TypeName
        {
            // A nullable enum's ToString gives an empty string when Type is null; the setter
            // discards any value, so the name always follows Type.
            get { return Type.ToString(); }
            set { }
        }
        public DateTime? OpenedDate { get; set; }
        public ServiceStage? Stage { get; set; }
        public string StageName
        {
            get { return Stage.ToString(); }
            set { }
        }
        public int? CostCenterId { get; set; }
        public int? IncomeCenterId { get; set; }
        public string StringStatusColor
        {
            // Text form of StatusColor, converted both ways by StatusInfo, so setting either
            // property changes the same stored Color.
            get { return StatusInfo.ColortoString(StatusColor); }
            set { StatusColor = StatusInfo.StringtoColor(value); }
        }
        public Color StatusColor { get; set; }
        public List<FieldDataInfo> Additionals
        {
            // Passes straight through to Fields.Fields, so it throws if Fields has been set to
            // null.
            get { return this.Fields.Fields; }
            set { this.Fields.Fields = value; }
        }
        /// <summary>
        /// JavaScriptSerializer skips Fields, so JSON output carries the custom fields once, under
        /// Additionals.
        /// </summary>
        [System.Web.Script.Serialization.ScriptIgnore]
        public FieldDataList Fields { get; set; }
        public MetricDataList Metrics { get; set; }
        public ServiceAccountingList Accounting { get; set; }
        public DateTime? ClosedDate { get; set; }
        public int? PreviousStateId { get; set; }
        public DateTime? ModifiedDate { get; set; }
        public int? ModifierId { get; set; }
        public string ModifierName { get; set; }
        public bool isClosed
        {
            // Closed only when FinalStatus is exactly 1; null or any other value counts as open.
            get { return this.FinalStatus == 1; }
        }
        public int? FinalStatus { get; set; }
        public List<ServiceStageInfo> Stages { get; set; }
        public List<CategoryInfo> Categories { get; set; }
        public bool HasNewNote { get; set; }
        public int? NoteAuthor { get; set; }
        public string NoteText { get; set; }

        [System.Web.Script.Serialization.ScriptIgnore]
        public List<HistoryDetailInfo> Changes { get; set; }

        /// <summary>
        /// Looks in Changes for an entry whose FieldName equals fieldName with case-sensitive
        /// ordinal comparison, so "Name" does not match "name"; with no Changes list it reports
        /// false.
        /// </summary>
        public bool HasChanged(string fieldName)
        {
            bool result = false;
            if (this.Changes != null)
            {
                result = this.Changes.Exists(x => x.FieldName == fieldName);
            }
            return result;
        }

        public string GetStringField(int fieldId)
        {
            // Each Get helper returns null when Fields is null and otherwise returns what
            // FieldDataList gives for that field ID.
            string value = null;
            if (this.Fields != null)
            {
                value = this.Fields.GetString(fieldId);
            }
            return value;
        }

        public DateTime? GetDateField(int fieldId)
        {
            DateTime? value = null;
            if (this.Fields != null)
            {
                value = this.Fields.GetDate(fieldId);
            }
            return value;
        }

        public bool? GetBoolField(int fieldId)
        {
            bool? value = null;
            if (this.Fields != null)
            {
                value = this.Fields.GetBool(fieldId);
            }
            return value;
        }

        public double? GetFloatField(int fieldId)
        {
            double? value = null;
            if (this.Fields != null)
            {
                value = this.Fields.GetFloat(fieldId);
            }
            return value;
        }

        public int? GetIntField(int fieldId)
        {
            int? value = null;
            if (this.Fields != null)
            {
                value = this.Fields.GetInt(fieldId);
            }
            return value;
        }

        public void SetStringField(int fieldId, string value)
        {
            // Each Set helper does nothing when Fields is null, so the value is dropped without an
            // error.
            if (this.Fields != null)
            {
                this.Fields.SetString(fieldId, value);
            }
        }

        public void SetDateField(int fieldId, DateTime? value)
        {
            if (this.Fields != null)
            {
                this.Fields.SetDate(fieldId, value);
            }
        }

        public void SetBoolField(int fieldId, bool? value)
        {
            if (this.Fields != null)
            {
                this.Fields.SetBool(fieldId, value);
            }
        }

        public void SetFloatField(int fieldId, double? value)
        {
            if (this.Fields != null)
            {
                this.Fields.SetFloat(fieldId, value);
            }
        }

        public void SetIntField(int fieldId, int? value)
        {
            if (this.Fields != null)
            {
                this.Fields.SetInt(fieldId, value);
            }
        }
    }
}
