namespace Renlaza.CMDB.Entities
{
    using Renlaza.ASMS.Entities;
    using System;
    using System.Drawing;
    using System.Text;
    using System.Web.Script.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Class Configuration Item.
    /// </summary>
    [Serializable]
    public class CIInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CIInfo"/> class.
        /// </summary>
        public CIInfo()
        {
            // These nine strings start as empty, not null, so code that concatenates or compares
            // them needs no null check on a new instance. Other strings such as StateName,
            // CategoryName or ImageFileName still start as null.
            Name = "";
            BarCode = "";
            RFID = "";
            Description = "";
            Serial = "";
            AssetTag = "";
            LicenseNumber = "";
            UnitSize = "";
            NoteText = "";

            // Fields is created here so Additionals and QRCode work on a new instance. Both read
            // through Fields with no null check, so setting Fields to null later makes them throw
            // NullReferenceException. The Get and Set field helpers below test for null instead.
            Fields = new FieldDataList();
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the bar code.
        /// </summary>
        /// <value>The bar code.</value>
        public string BarCode { get; set; }

        /// <summary>
        /// Gets or sets the RFID.
        /// </summary>
        /// <value>The RFID.</value>
        public string RFID { get; set; }

        /// <summary>
        /// Gets or sets the serial.
        /// </summary>
        /// <value>The serial.</value>
        public string Serial { get; set; }

        /// <summary>
        /// Gets or sets the asset tag
        /// </summary>
        /// <value>The asset tag.</value>
        public string AssetTag { get; set; }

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
        /// Gets or sets the model id.
        /// </summary>
        /// <value>The model id.</value>
        public int? ModelId { get; set; }

        /// <summary>
        /// Gets or sets the name of the model.
        /// </summary>
        /// <value>The name of the model.</value>
        public string ModelName { get; set; }

        /// <summary>
        /// Gets or sets the license number.
        /// </summary>
        /// <value>The license number.</value>
        public string LicenseNumber { get; set; }

        /// <summary>
        /// Gets or sets the price.
        /// </summary>
        /// <value>The price.</value>
        public decimal? Price { get; set; }

        /// <summary>
        /// Gets or sets the impact id.
        /// </summary>
        /// <value>The impact id.</value>
        public int? ImpactId { get; set; }

        /// <summary>
        /// Gets or sets the name of the impact.
        /// </summary>
        /// <value>The name of the impact.</value>
        public string ImpactName { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the category id.
        /// </summary>
        /// <value>The category id.</value>
        public int? CategoryId { get; set; }

        /// <summary>
        /// Gets or sets the name of the category.
        /// </summary>
        /// <value>The name of the category.</value>
        public string CategoryName { get; set; }

        /// <summary>
        /// Gets or sets the category image.
        /// </summary>
        /// <value>The category image.</value>
        public string CategoryImage { get; set; }

        /// <summary>
        /// Gets or sets the brand id.
        /// </summary>
        /// <value>The brand id.</value>
        public int? BrandId { get; set; }

        /// <summary>
        /// Gets or sets the name of the brand.
        /// </summary>
        /// <value>The name of the brand.</value>
        public string BrandName { get; set; }

        /// <summary>
        /// Gets or sets the manufacturer id.
        /// </summary>
        /// <value>The manufacturer id.</value>
        public int? ManufacturerId { get; set; }

        /// <summary>
        /// Gets or sets the name of the manufacturer.
        /// </summary>
        /// <value>The name of the manufacturer.</value>
        public string ManufacturerName { get; set; }

        /// <summary>
        /// Gets or sets the provider id.
        /// </summary>
        /// <value>The provider id.</value>
        public int? ProviderId { get; set; }

        /// <summary>
        /// Gets or sets the name of the provider.
        /// </summary>
        /// <value>The name of the provider.</value>
        public string ProviderName { get; set; }

        /// <summary>
        /// Gets or sets the name of the unit.
        /// </summary>
        /// <value>The name of the unit.</value>
        public string UnitName { get; set; }

        /// <summary>
        /// Gets or sets the unit id.
        /// </summary>
        /// <value>The unit id.</value>
        public int? UnitId { get; set; }

        /// <summary>
        /// Gets or sets the size of the unit.
        /// </summary>
        /// <value>The size of the unit.</value>
        public string UnitSize { get; set; }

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
        /// Gets or sets the installation date.
        /// </summary>
        /// <value>The installation date.</value>
        public DateTime? InstallationDate { get; set; }

        /// <summary>
        /// Gets or sets the reponsible date.
        /// </summary>
        /// <value>The reponsible date.</value>
        public DateTime? ReponsibleDate { get; set; }

        /// <summary>
        /// Gets or sets the checkin date.
        /// </summary>
        /// <value>The checkin date.</value>
        public DateTime? CheckinDate { get; set; }

        /// <summary>
        /// Gets or sets the accept date.
        /// </summary>
        /// <value>The accept date.</value>
        public DateTime? AcceptDate { get; set; }

        /// <summary>
        /// Gets or sets the check out date.
        /// </summary>
        /// <value>The check out date.</value>
        public DateTime? CheckOutDate { get; set; }

        /// <summary>
        /// Gets or sets the created date.
        /// </summary>
        /// <value>The created date.</value>
        [XmlIgnore]
        public DateTime? CreatedDate { get; set; }

        /// <summary>
        /// Gets or sets the modified date.
        /// </summary>
        /// <value>The modified date.</value>
        [XmlIgnore]
        public DateTime? ModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the useful life.
        /// </summary>
        /// <value>The useful life.</value>
        public int? UsefulLife { get; set; }

        /// <summary>
        /// Gets or sets the depreciation method.
        /// </summary>
        /// <value>The depreciation method.</value>
        public DepreciationType? DepreciationMethod { get; set; }


        /// <summary>
        /// Gets or sets the residual value.
        /// </summary>
        /// <value>The residual value.</value>
        public decimal? ResidualValue { get; set; }

        /// <summary>
        /// Gets or sets the name of the image file.
        /// </summary>
        /// <value>The name of the image file.</value>
        public string ImageFileName { get; set; }

        /// <summary>
        /// Gets or sets the cost center id.
        /// </summary>
        /// <value>The cost center id.</value>
        public int? CostCenterId { get; set; }

        /// <summary>
        /// Gets or sets the name of the cost center.
        /// </summary>
        /// <value>The name of the cost center.</value>
        public string CostCenterName { get; set; }

        /// <summary>
        /// Gets or sets the modifier id.
        /// </summary>
        /// <value>The modifier id.</value>
        [XmlIgnore]
        public int? ModifierId { get; set; }

        /// <summary>
        /// Gets or sets the name of the modifier.
        /// </summary>
        /// <value>The name of the modifier.</value>
        public string ModifierName { get; set; }

        /// <summary>
        /// Gets or sets the author id.
        /// </summary>
        /// <value>The author id.</value>
        [XmlIgnore]
        public int? AuthorId { get; set; }

        /// <summary>
        /// Gets or sets the name of the author.
        /// </summary>
        /// <value>The name of the author.</value>
        public string AuthorName { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        public int? Version { get; set; }

        /// <summary>
        /// Gets or sets the interface id.
        /// </summary>
        /// <value>The interface id.</value>
        public string InterfaceId { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public RenlazaType Type { get; set; }

        /// <summary>
        /// Gets or sets the name of the type.
        /// </summary>
        /// <value>The name of the type.</value>
        public string TypeName
        {
            // TypeName is always derived from Type. The setter discards whatever is written, so a
            // deserializer may assign it without effect. To change the name, change Type.
            get { return this.Type.ToString(); }
            set { ; }
        }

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
        /// Gets or sets the status color as a string.
        /// </summary>
        /// <value>The string color of the status.</value>
        public string StringStatusColor
        {
            // There is no separate string field. Reading formats StatusColor and writing parses
            // into StatusColor, so both properties always describe the same color. StatusColor is
            // a System.Drawing.Color struct and starts as its default value.
            get { return StatusInfo.ColortoString(StatusColor); }
            set { StatusColor = StatusInfo.StringtoColor(value); }
        }

        /// <summary>
        /// Gets or sets the color of the status.
        /// </summary>
        /// <value>The color of the status.</value>
        public Color StatusColor { get; set; }

        /// <summary>
        /// Gets the color to hexadecimal.
        /// </summary>
        /// <value>The color to hexadecimal.</value>
        /// <remarks>
        /// Solo se usa por diseño para poder renderizar un color en HTML.
        /// </remarks>
        public string ColorToHex
        {
            get
            {
                // This is computed from StatusColor on every read and nothing is stored, so it
                // changes as soon as StatusColor or StringStatusColor is set.
                return StatusInfo.ColortoHex(StatusColor);
            }
        }

        /// <summary>
        /// Gets or sets the additionals.
        /// </summary>
        /// <value>The additionals.</value>
        public System.Collections.Generic.List<FieldDataInfo> Additionals
        {
            // Additionals passes straight through to Fields.Fields. Fields is marked ScriptIgnore,
            // so JavaScriptSerializer output carries the custom field list only under this name.
            get { return Fields.Fields; }
            set { Fields.Fields = value; }
        }

        /// <summary>
        /// Gets or sets the fields.
        /// </summary>
        /// <value>The fields.</value>
        [ScriptIgnore]
        public FieldDataList Fields { get; set; }

        /// <summary>
        /// Gets or sets the last position.
        /// </summary>
        /// <value>The last position.</value>
        [XmlIgnore]
        [ScriptIgnore]
        public PositionInfo LastPosition { get; set; }

        /// <summary>
        /// Gets or sets the geo fences.
        /// </summary>
        /// <value>The geo fences.</value>
        [XmlIgnore]
        [ScriptIgnore]
        public System.Collections.Generic.List<GeoFenceInfo> GeoFences { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether is closed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is closed; otherwise, <c>false</c>.
        /// </value>
        public bool isClosed
        {
            // The item is closed only when FinalStatus is exactly 1. Null, 0 or any other number,
            // such as 2, reads as open. The setter writes only 1 or 0, so it never puts
            // FinalStatus back to null.
            get { return FinalStatus.GetValueOrDefault() == 1 && FinalStatus.HasValue; }
            set { FinalStatus = value ? 1 : 0; }
        }

        /// <summary>
        /// Gets or sets the final status.
        /// </summary>
        /// <value>The final status.</value>
        public int? FinalStatus { get; set; }

        /// <summary>
        /// Gets or sets the closed date.
        /// </summary>
        /// <value>The closed date.</value>
        [XmlIgnore]
        public DateTime? ClosedDate { get; set; }

        /// <summary>
        /// Gets or sets the previous state id.
        /// </summary>
        /// <value>The previous state id.</value>
        public int? PreviousStateId { get; set; }

        /// <summary>
        /// Gets or sets the integration id.
        /// </summary>
        /// <value>The integration id.</value>
        public int? IntegrationId { get; set; }

        /// <summary>
        /// Gets or sets the risk.
        /// </summary>
        /// <value>The risk.</value>
        public RiskLevel? RiskLevel { get; set; }

        /// <summary>
        /// Gets a value indicating whether the item was imported.
        /// </summary>
        /// <value><c>true</c> if imported; otherwise, <c>false</c>.</value>
        public bool isImported
        {
            // Any IntegrationId counts, including 0. Only null means the item was not imported.
            get { return IntegrationId.HasValue; }
        }

        /// <summary>
        /// Gets the qr code.
        /// </summary>
        /// <value>The qr code.</value>
        [XmlIgnore]
        [ScriptIgnore]
        public byte[] QRCode
        {
            get
            {
                // The payload is rebuilt and the image regenerated on every read, so cache the
                // bytes if they are needed more than once. Dictionary keys must stay unique,
                // because a repeated key throws ArgumentException when the initializer adds it.
                var js = new JavaScriptSerializer();
                // Null properties, such as an unset CategoryName, serialize as JSON null. A null
                // ReponsibleDate or Price becomes an empty string through Nullable ToString, and
                // set values are formatted with the current culture. The output keys differ from
                // the field names read: Address comes from Address1, Building from TheBuilding and
                // Site from Branch.
                var datos = js.Serialize(new System.Collections.Generic.Dictionary<string, string>
                {
                    {"Id", Id.ToString()},
                    {"Name", Name},
                    {"Category", CategoryName},
                    {"Responsible", ResponsibleName},
                    {"DateResponsible", ReponsibleDate.ToString()},
                    {"AssetTag", AssetTag},
                    {"Serial", Serial},
                    {"Impact", ImpactName},
                    {"Price", Price.ToString()},
                    {"Brand", BrandName},
                    {"Model", ModelName},
                    {"Description", Description},
                    {"Address", Fields.GetString("Address1")},
                    {"Country", Fields.GetString("Country")},
                    {"City", Fields.GetString("City")},
                    {"Building", Fields.GetString("TheBuilding")},
                    {"Department", Fields.GetString("Department")},
                    {"Site", Fields.GetString("Branch")},
                    {"Subsidiary", Fields.GetString("Subsidiary")}
                });

                return ASMS.Entities.Generic.QRCode(datos, 200, 200, 1);
            }
        }



        /// <summary>
        /// Gets or sets a value indicating whether has a new note.
        /// </summary>
        /// <value>
        ///   <c>true</c> if has new note; otherwise, <c>false</c>.
        /// </value>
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
        [XmlIgnore]
        [ScriptIgnore]
        public System.Collections.Generic.List<HistoryDetailInfo> Changes { get; set; }

        /// <summary>
        /// Determines whether [has changed] [the specified field name].
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <returns><c>true</c> if [has changed] [the specified field name]; otherwise, <c>false</c>.</returns>
        public bool HasChanged(string fieldName)
        {
            // This returns false both when Changes is null and when no entry matches, so callers
            // cannot tell an unloaded change list from an unchanged field.
            bool result = false;

            if (Changes != null)
            {
                // String == is ordinal and case-sensitive, so Name and name count as different
                // fields here.
                result = Changes.Exists(x => x.FieldName == fieldName);
            }

            return result;
        }

        /// <summary>
        /// Determines whether the last position lies inside the specified geo fence.
        /// </summary>
        /// <param name="GeoFenceId">The geo fence identifier.</param>
        /// <returns><c>true</c> if the last position is inside the geo fence; otherwise, <c>false</c>.</returns>
        public bool LastPositioninGeoFence(int GeoFenceId)
        {
            // The result is false when GeoFences or LastPosition is null, or when no fence has the
            // given id. Only a fence that is found decides the result, through ContainsPoint.
            bool result = false;

            if (GeoFences != null && LastPosition != null)
            {
                // Find returns the first fence with this id, so a duplicate id later in the list
                // is never tested.
                var geofence = GeoFences.Find(x => x.Id == GeoFenceId);
                if (geofence != null)
                {
                    result = geofence.ContainsPoint(LastPosition);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the string field.
        /// </summary>
        /// <param name="fieldId">The field identifier.</param>
        /// <returns>System.String.</returns>
        public string GetStringField(int fieldId)
        {
            // The getters below share one rule: they return null when Fields is null, and
            // otherwise whatever Fields returns for that id. A null result therefore cannot tell a
            // missing list from a missing or empty value.
            string result = null;
            if (Fields != null)
            {
                result = Fields.GetString(fieldId);
            }

            return result;
        }

        /// <summary>
        /// Gets the date field.
        /// </summary>
        /// <param name="fieldId">The field identifier.</param>
        /// <returns>DateTime.</returns>
        public DateTime? GetDateField(int fieldId)
        {
            DateTime? result = null;
            if (Fields != null)
            {
                result = Fields.GetDate(fieldId);
            }

            return result;
        }

        /// <summary>
        /// Gets the bool field.
        /// </summary>
        /// <param name="fieldId">The field identifier.</param>
        /// <returns>System.Boolean.</returns>
        public bool? GetBoolField(int fieldId)
        {
            bool? result = null;
            if (Fields != null)
            {
                result = Fields.GetBool(fieldId);
            }

            return result;
        }

        /// <summary>
        /// Gets the float field.
        /// </summary>
        /// <param name="fieldId">The field identifier.</param>
        /// <returns>System.Double.</returns>
        public double? GetFloatField(int fieldId)
        {
            double? result = null;
            if (Fields != null)
            {
                result = Fields.GetFloat(fieldId);
            }

            return result;
        }

        /// <summary>
        /// Gets the int field.
        /// </summary>
        /// <param name="fieldId">The field identifier.</param>
        /// <returns>System.Nullable&lt;System.Int32&gt;.</returns>
        public int? GetIntField(int fieldId)
        {
            int? result = null;
            if (Fields != null)
            {
                result = Fields.GetInt(fieldId);
            }

            return result;
        }

        /// <summary>
        /// Sets the string field.
        /// </summary>
        /// <param name="fieldId">The field identifier.</param>
        /// <param name="value">The value.</param>
        public void SetStringField(int fieldId, string value)
        {
            // The setters below share one rule: when Fields is null the value is dropped silently,
            // with no exception and nothing stored.
            if (Fields != null)
            {
                Fields.SetString(fieldId, value);
            }
        }

        /// <summary>
        /// Sets the date field.
        /// </summary>
        /// <param name="fieldId">The field identifier.</param>
        /// <param name="value">The value.</param>
        public void SetDateField(int fieldId, DateTime? value)
        {
            if (Fields != null)
            {
                Fields.SetDate(fieldId, value);
            }
        }

        /// <summary>
        /// Sets the bool field.
        /// </summary>
        /// <param name="fieldId">The field identifier.</param>
        /// <param name="value">The value.</param>
        public void SetBoolField(int fieldId, bool? value)
        {
            if (Fields != null)
            {
                Fields.SetBool(fieldId, value);
            }
        }

        /// <summary>
        /// Sets the float field.
        /// </summary>
        /// <param name="fieldId">The field identifier.</param>
        /// <param name="value">The value.</param>
        public void SetFloatField(int fieldId, double? value)
        {
            if (Fields != null)
            {
                Fields.SetFloat(fieldId, value);
            }
        }

        /// <summary>
        /// Sets the int field.
        /// </summary>
        /// <param name="fieldId">The field identifier.</param>
        /// <param name="value">The value.</param>
        public void SetIntField(int fieldId, int? value)
        {
            if (Fields != null)
            {
                Fields.SetInt(fieldId, value);
            }
        }
    }
}
