using Renlaza.ASMS.Entities;
using Renlaza.CMDB.Entities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web.Script.Serialization;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Elemento abierto
    /// </summary>
    [Serializable]
    public class ItemOpened : ItemInfo
    {
        /// <summary>
        /// Constructor de la clase ItemOpened
        /// </summary>
        public ItemOpened()
        {
        }

        /// <summary>
        /// Constructor de la clase ItemOpened
        /// </summary>
        /// <param name="item">Item</param>
        public ItemOpened(ItemInfo item)
        {
            // The parameterless ItemInfo constructor runs before this body, so Times, Fields,
            // Survey, Customer, Company, Ci and the five defaulted strings already hold their
            // starting values before this call. Anything the call does not assign keeps those
            // defaults rather than becoming null.
            Generic.CopyValues<ItemOpened, ItemInfo>(item, this);
        }
    }

    /// <summary>
    /// Información de item
    /// </summary>
    [Serializable]
    public class ItemInfo
    {
        #region Constructors

        /// <summary>
        /// Constructor 
        /// </summary>
        public ItemInfo()
        {
            // Additionals reads and writes through Fields with no null check, so Fields must exist
            // from construction onward. A caller that later sets Fields to null makes Additionals
            // throw, while the Get*Field and Set*Field helpers below return null or do nothing
            // instead.
            Times = new TimeDataList();
            Fields = new FieldDataList();
            Survey = new FieldDataList();
            // Customer, Company and Ci start as empty objects, not null, so code can read their
            // members on a fresh item. Changes is not set here and stays null until assigned,
            // which HasChanged allows for.
            Customer = new UserInfo();
            Company = new CompanyInfo();
            Ci = new CIInfo();
            // Only Subject, Description, IdbyProject, NoteText and Commentary start non-null. The
            // other strings, such as DescriptionNoHtml, CommentaryNoHtml and Cause, stay null
            // until assigned, so string operations on them need their own null check.
            Subject = "";
            Description = "";
            IdbyProject = "";
            NoteText = "";
            Commentary = "";
        }
        #endregion

        /// <summary>
        /// Id de la información del item
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Asunto
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// Descripción
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Descripcion sin formato html
        /// </summary>
        public string DescriptionNoHtml { get; set; }

        /// <summary>
        /// Tipo de registro
        /// </summary>
        public RenlazaType Type { get; set; }

        /// <summary>
        /// Código único de proyecto (X-Consecutivo)
        /// </summary>
        public string IdbyProject { get; set; }

        /// <summary>
        /// Nombre del proyecto
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// Nombre del estado
        /// </summary>
        public string StateName { get; set; }

        /// <summary>
        /// Nombre del motivo
        /// </summary>
        public string ReasonName { get; set; }

        /// <summary>
        /// Nombre del cliente
        /// </summary>
        public string CustomerName { get; set; }

        /// <summary>
        /// Nombre de compañia
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// Nombre de proveedor
        /// </summary>
        public string ProviderName { get; set; }

        /// <summary>
        /// Nombre de unidad
        /// </summary>
        public string UnitName { get; set; }

        /// <summary>
        /// Nombre de categoria
        /// </summary>
        public string CategoryName { get; set; }

        /// <summary>
        /// Nombre del responsable
        /// </summary>
        public string ResponsibleName { get; set; }

        /// <summary>
        /// Nombre de prioridad
        /// </summary>
        public string PriorityName { get; set; }

        /// <summary>
        /// Nombre del grupo de solucion (asignado a)
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// Nombre de urgencia
        /// </summary>
        public string UrgencyName { get; set; }

        /// <summary>
        /// Nombre de servicio
        /// </summary>
        public string ServiceName { get; set; }

        /// <summary>
        /// Nombre de sla
        /// </summary>
        public string SlaName { get; set; }

        /// <summary>
        /// Nombre de contratos
        /// </summary>
        public string UcName { get; set; }

        /// <summary>
        /// Id de ola
        /// </summary>
        public int? OlaId { get; set; }

        /// <summary>
        /// Nombre de ola
        /// </summary>
        public string OlaName { get; set; }

        /// <summary>
        /// Nombre del tipo de registro
        /// </summary>
        public string RegistryTypeName { get; set; }

        /// <summary>
        /// Nombre del impacto
        /// </summary>
        public string ImpactName { get; set; }

        /// <summary>
        /// Categoria jerarquica
        /// </summary>
        public string CategoryHierarchy { get; set; }

        /// <summary>
        /// Nombre del autor
        /// </summary>
        public string AuthorName { get; set; }

        /// <summary>
        /// Email del autor
        /// </summary>
        public string AuthorEmail { get; set; }

        /// <summary>
        /// Nombre del ci
        /// </summary>
        public string CiName { get; set; }

        /// <summary>
        /// Serial del Ci
        /// </summary>
        public string CiSerial { get; set; }

        /// <summary>
        /// Activo del ci
        /// </summary>
        public string CiAssetTag { get; set; }

        /// <summary>
        /// Nombre de modelo del ci
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// Propiedad para serializar el tipo de registro
        /// </summary>
        public string TypeName
        {
            // TypeName is the text form of Type used for serialization; Type itself is the stored
            // value. For a Type value with no matching enum member, ToString returns the number as
            // text, and the setter parses that back.
            get { return Type.ToString(); }
            set
            {
                // Enum.Parse is case-sensitive and accepts member names and numeric strings,
                // including numbers with no defined member. A null, empty, misspelled or
                // differently cased value throws. The exception is caught and Type keeps its
                // previous value, which is the enum's zero value on a new instance.
                try
                {
                    Type = (RenlazaType)Enum.Parse(typeof(RenlazaType), value);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Nombre de sla del calendario
        /// </summary>
        public string CalendarSlaName { get; set; }

        /// <summary>
        /// Uc del calendario
        /// </summary>
        public string CalendarUcName { get; set; }

        /// <summary>
        /// Ola del calendario
        /// </summary>
        public string CalendarOlaName { get; set; }

        /// <summary>
        /// Fecha de apertura
        /// </summary>
        public DateTime? OpenedDate { get; set; }

        /// <summary>
        /// Fecha de cierre
        /// </summary>
        public DateTime? ClosedDate { get; set; }

        /// <summary>
        /// Fecha de modificacion
        /// </summary>
        public DateTime? ModifiedDate { get; set; }

        /// <summary>
        /// fecha de creacion
        /// </summary>
        public DateTime? CreatedDate { get; set; }

        /// <summary>
        /// Nombre del operador que recibe la solicitud
        /// </summary>
        public string ReceptorName { get; set; }

        /// <summary>
        /// Estado del registro
        /// </summary>
        public int? StateId { get; set; }

        /// <summary>
        /// Gets or sets the addInt1.
        /// </summary>
        /// <value>The addInt1.</value>
        [ScriptIgnore]
        public int? AddInt1 { get; set; }
        /// <summary>
        /// Gets or sets the addInt2.
        /// </summary>
        /// <value>The addInt2.</value>
        [ScriptIgnore]
        public int? AddInt2 { get; set; }
        /// <summary>
        /// Gets or sets the addInt3.
        /// </summary>
        /// <value>The addInt3.</value>
        [ScriptIgnore]
        public int? AddInt3 { get; set; }
        /// <summary>
        /// Gets or sets the addInt4.
        /// </summary>
        /// <value>The addInt4.</value>
        [ScriptIgnore]
        public int? AddInt4 { get; set; }
        /// <summary>
        /// Gets or sets the addInt5.
        /// </summary>
        /// <value>The addInt5.</value>
        [ScriptIgnore]
        public int? AddInt5 { get; set; }
        /// <summary>
        /// Gets or sets the addInt6.
        /// </summary>
        /// <value>The addInt6.</value>
        [ScriptIgnore]
        public int? AddInt6 { get; set; }
        /// <summary>
        /// Gets or sets the addInt7.
        /// </summary>
        /// <value>The addInt7.</value>
        [ScriptIgnore]
        public int? AddInt7 { get; set; }
        /// <summary>
        /// Gets or sets the addInt8.
        /// </summary>
        /// <value>The addInt8.</value>
        [ScriptIgnore]
        public int? AddInt8 { get; set; }
        /// <summary>
        /// Gets or sets the addInt9.
        /// </summary>
        /// <value>The addInt9.</value>
        [ScriptIgnore]
        public int? AddInt9 { get; set; }
        /// <summary>
        /// Gets or sets the addInt10.
        /// </summary>
        /// <value>The addInt10.</value>
        [ScriptIgnore]
        public int? AddInt10 { get; set; }
        /// <summary>
        /// Gets or sets the addStr1.
        /// </summary>
        /// <value>The addStr1.</value>
        [ScriptIgnore]
        public string AddStr1 { get; set; }
        /// <summary>
        /// Gets or sets the addStr2.
        /// </summary>
        /// <value>The addStr2.</value>
        [ScriptIgnore]
        public string AddStr2 { get; set; }
        /// <summary>
        /// Gets or sets the addStr3.
        /// </summary>
        /// <value>The addStr3.</value>
        [ScriptIgnore]
        public string AddStr3 { get; set; }
        /// <summary>
        /// Gets or sets the addStr4.
        /// </summary>
        /// <value>The addStr4.</value>
        [ScriptIgnore]
        public string AddStr4 { get; set; }
        /// <summary>
        /// Gets or sets the addStr5.
        /// </summary>
        /// <value>The addStr5.</value>
        [ScriptIgnore]
        public string AddStr5 { get; set; }
        /// <summary>
        /// Gets or sets the addStr6.
        /// </summary>
        /// <value>The addStr6.</value>
        [ScriptIgnore]
        public string AddStr6 { get; set; }
        /// <summary>
        /// Gets or sets the addStr7.
        /// </summary>
        /// <value>The addStr7.</value>
        [ScriptIgnore]
        public string AddStr7 { get; set; }
        /// <summary>
        /// Gets or sets the addStr8.
        /// </summary>
        /// <value>The addStr8.</value>
        [ScriptIgnore]
        public string AddStr8 { get; set; }
        /// <summary>
        /// Gets or sets the addStr9.
        /// </summary>
        /// <value>The addStr9.</value>
        [ScriptIgnore]
        public string AddStr9 { get; set; }
        /// <summary>
        /// Gets or sets the addStr10.
        /// </summary>
        /// <value>The addStr10.</value>
        [ScriptIgnore]
        public string AddStr10 { get; set; }
        /// <summary>
        /// Gets or sets the addDate1.
        /// </summary>
        /// <value>The addDate1.</value>
        [ScriptIgnore]
        public DateTime? AddDate1 { get; set; }
        /// <summary>
        /// Gets or sets the addDate2.
        /// </summary>
        /// <value>The addDate2.</value>
        [ScriptIgnore]
        public DateTime? AddDate2 { get; set; }
        /// <summary>
        /// Gets or sets the addDate3.
        /// </summary>
        /// <value>The addDate3.</value>
        [ScriptIgnore]
        public DateTime? AddDate3 { get; set; }
        /// <summary>
        /// Gets or sets the addDate4.
        /// </summary>
        /// <value>The addDate4.</value>
        [ScriptIgnore]
        public DateTime? AddDate4 { get; set; }
        /// <summary>
        /// Gets or sets the addDate5.
        /// </summary>
        /// <value>The addDate5.</value>
        [ScriptIgnore]
        public DateTime? AddDate5 { get; set; }
        /// <summary>
        /// Gets or sets the addDate6.
        /// </summary>
        /// <value>The addDate6.</value>
        [ScriptIgnore]
        public DateTime? AddDate6 { get; set; }
        /// <summary>
        /// Gets or sets the addDate7.
        /// </summary>
        /// <value>The addDate7.</value>
        [ScriptIgnore]
        public DateTime? AddDate7 { get; set; }
        /// <summary>
        /// Gets or sets the addDate8.
        /// </summary>
        /// <value>The addDate8.</value>
        [ScriptIgnore]
        public DateTime? AddDate8 { get; set; }
        /// <summary>
        /// Gets or sets the addDate9.
        /// </summary>
        /// <value>The addDate9.</value>
        [ScriptIgnore]
        public DateTime? AddDate9 { get; set; }
        /// <summary>
        /// Gets or sets the addDate10.
        /// </summary>
        /// <value>The addDate10.</value>
        [ScriptIgnore]
        public DateTime? AddDate10 { get; set; }
        /// <summary>
        /// Gets or sets the addFloat1.
        /// </summary>
        /// <value>The addFloat1.</value>
        [ScriptIgnore]
        public double? AddFloat1 { get; set; }
        /// <summary>
        /// Gets or sets the addFloat2.
        /// </summary>
        /// <value>The addFloat2.</value>
        [ScriptIgnore]
        public double? AddFloat2 { get; set; }
        /// <summary>
        /// Gets or sets the addFloat3.
        /// </summary>
        /// <value>The addFloat3.</value>
        [ScriptIgnore]
        public double? AddFloat3 { get; set; }
        /// <summary>
        /// Gets or sets the addFloat4.
        /// </summary>
        /// <value>The addFloat4.</value>
        [ScriptIgnore]
        public double? AddFloat4 { get; set; }
        /// <summary>
        /// Gets or sets the addFloat5.
        /// </summary>
        /// <value>The addFloat5.</value>
        [ScriptIgnore]
        public double? AddFloat5 { get; set; }
        /// <summary>
        /// Gets or sets the addFloat6.
        /// </summary>
        /// <value>The addFloat6.</value>
        [ScriptIgnore]
        public double? AddFloat6 { get; set; }
        /// <summary>
        /// Gets or sets the addFloat7.
        /// </summary>
        /// <value>The addFloat7.</value>
        [ScriptIgnore]
        public double? AddFloat7 { get; set; }
        /// <summary>
        /// Gets or sets the addFloat8.
        /// </summary>
        /// <value>The addFloat8.</value>
        [ScriptIgnore]
        public double? AddFloat8 { get; set; }
        /// <summary>
        /// Gets or sets the addFloat9.
        /// </summary>
        /// <value>The addFloat9.</value>
        [ScriptIgnore]
        public double? AddFloat9 { get; set; }
        /// <summary>
        /// Gets or sets the addFloat10.
        /// </summary>
        /// <value>The addFloat10.</value>
        [ScriptIgnore]
        public double? AddFloat10 { get; set; }
        /// <summary>
        /// Gets or sets the addBool1.
        /// </summary>
        /// <value>The addBool1.</value>
        [ScriptIgnore]
        public bool? AddBool1 { get; set; }
        /// <summary>
        /// Gets or sets the addBool2.
        /// </summary>
        /// <value>The addBool2.</value>
        [ScriptIgnore]
        public bool? AddBool2 { get; set; }
        /// <summary>
        /// Gets or sets the addBool3.
        /// </summary>
        /// <value>The addBool3.</value>
        [ScriptIgnore]
        public bool? AddBool3 { get; set; }
        /// <summary>
        /// Gets or sets the addBool4.
        /// </summary>
        /// <value>The addBool4.</value>
        [ScriptIgnore]
        public bool? AddBool4 { get; set; }
        /// <summary>
        /// Gets or sets the addBool5.
        /// </summary>
        /// <value>The addBool5.</value>
        [ScriptIgnore]
        public bool? AddBool5 { get; set; }
        /// <summary>
        /// Gets or sets the addBool6.
        /// </summary>
        /// <value>The addBool6.</value>
        [ScriptIgnore]
        public bool? AddBool6 { get; set; }
        /// <summary>
        /// Gets or sets the addBool7.
        /// </summary>
        /// <value>The addBool7.</value>
        [ScriptIgnore]
        public bool? AddBool7 { get; set; }
        /// <summary>
        /// Gets or sets the addBool8.
        /// </summary>
        /// <value>The addBool8.</value>
        [ScriptIgnore]
        public bool? AddBool8 { get; set; }
        /// <summary>
        /// Gets or sets the addBool9.
        /// </summary>
        /// <value>The addBool9.</value>
        [ScriptIgnore]
        public bool? AddBool9 { get; set; }
        /// <summary>
        /// Gets or sets the addBool10.
        /// </summary>
        /// <value>The addBool10.</value>
        [ScriptIgnore]
        public bool? AddBool10 { get; set; }
        /// <summary>
        /// Revisión del registro
        /// </summary>
        public int? Rev { get; set; }

        #region Ids

        /// <summary>
        /// Id del proyecto
        /// </summary>
        public int? ProjectId { get; set; }

        /// <summary>
        /// Id del motivo
        /// </summary>
        public int? ReasonId { get; set; }

        /// <summary>
        /// Id de categoria
        /// </summary>
        public int? CategoryId { get; set; }

        /// <summary>
        /// Id de servicio
        /// </summary>
        public int? ServiceId { get; set; }

        /// <summary>
        /// Id de impacto
        /// </summary>
        public int? ImpactId { get; set; }

        /// <summary>
        /// Id de urgencia
        /// </summary>
        public int? UrgencyId { get; set; }

        /// <summary>
        /// Id de prioridad
        /// </summary>
        public int? PriorityId { get; set; }

        /// <summary>
        /// Id de registryType
        /// </summary>
        public int? RegistryTypeId { get; set; }

        /// <summary>
        /// Id del grupo solucionador
        /// </summary>
        public int? GroupId { get; set; }

        /// <summary>
        /// Id del responsable
        /// </summary>
        public int? ResponsibleId { get; set; }

        /// <summary>
        /// Id del cliente
        /// </summary>
        public int? CustomerId { get; set; }

        /// <summary>
        /// Id del autor
        /// </summary>
        public int? AuthorId { get; set; }

        /// <summary>
        /// Id de la compañia
        /// </summary>
        public int? CompanyId { get; set; }

        /// <summary>
        /// Id del Ci
        /// </summary>
        public int? CiId { get; set; }

        /// <summary>
        /// Id del modificador
        /// </summary>
        public int? ModifierId { get; set; }

        /// <summary>
        /// Id del receptor de la solicitud
        /// </summary>
        public int? ReceptorId { get; set; }

        /// <summary>
        /// Id de importacion
        /// </summary>
        public int? IntegrationId { get; set; }

        /// <summary>
        /// Id de interfaz
        /// </summary>
        public string InterfaceId { get; set; }

        /// <summary>
        /// Es importado
        /// </summary>
        public bool isImported
        {
            // Derived only from IntegrationId, so any value, including 0, counts as imported.
            // There is no setter, so clearing IntegrationId to null is the only way to make this
            // false.
            get { return IntegrationId.HasValue; }
        }

        /// <summary>
        /// Id del modelo
        /// </summary>
        public int? ModelId { get; set; }

        /// <summary>
        /// Id del calendario
        /// </summary>
        public int? CalendarSlaId { get; set; }

        /// <summary>
        /// Id ola
        /// </summary>
        public int? CalendarOlaId { get; set; }

        /// <summary>
        /// Id del contrato
        /// </summary>
        public int? CalendarUcId { get; set; }

        /// <summary>
        /// Id del estado anterior
        /// </summary>
        public int? PreviousStateId { get; set; }
        #endregion

        /// <summary>
        /// Comentario
        /// </summary>
        public string Commentary { get; set; }

        /// <summary>
        /// Comentario sin formato
        /// </summary>
        public string CommentaryNoHtml { get; set; }

        /// <summary>
        /// Causa
        /// </summary>
        public string Cause { get; set; }

        /// <summary>
        /// Causa sin Formato
        /// </summary>
        public string CauseNoHtml { get; set; }

        /// <summary>
        /// Id de SLA
        /// </summary>
        public int? SlaId { get; set; }

        /// <summary>
        /// Id de contratos
        /// </summary>
        public int? UcId { get; set; }

        /// <summary>
        /// Id de proveedor
        /// </summary>
        public int? ProviderId { get; set; }

        /// <summary>
        /// Id de unidad
        /// </summary>
        public int? UnitId { get; set; }

        #region Accounting

        /// <summary>
        /// Nombre del modificador
        /// </summary>
        public string ModifierName { get; set; }

        /// <summary>
        /// Costo
        /// </summary>
        public double? Cost { get; set; }

        /// <summary>
        /// Esfuerzo
        /// </summary>
        public double? Effort { get; set; }

        /// <summary>
        /// Precio
        /// </summary>
        public double? Price { get; set; }

        /// <summary>
        /// Tiempo actual
        /// </summary>
        public double? CurrentTime { get; set; }

        /// <summary>
        /// Progreso actual
        /// </summary>
        public double? CurrentProgress { get; set; }

        /// <summary>
        /// Tiempo estimado
        /// </summary>
        public double? EstimatedTime { get; set; }

        /// <summary>
        /// Fecha estimada
        /// </summary>
        public DateTime? EstimatedDate { get; set; }

        /// <summary>
        /// Fecha real
        /// </summary>
        public DateTime? RealDate { get; set; }
        #endregion

        /// <summary>
        /// Token para acceso a encuesta
        /// </summary>
        public string SurveyToken { get; set; }

        /// <summary>
        /// Estado final
        /// </summary>
        public int? FinalStatus { get; set; }

        /// <summary>
        /// Id del profile
        /// </summary>
        public int? ProfileId { get; set; }

        /// <summary>
        /// Id del modelo de la calculadora
        /// </summary>
        public int? CostModelId { get; set; }

        /// <summary>
        /// Id del centro income
        /// </summary>
        public int? IncomeCenterId { get; set; }

        /// <summary>
        /// Id del centro de costos
        /// </summary>
        public int? CostCenterId { get; set; }

        /// <summary>
        /// Cerrado
        /// </summary>
        public bool isClosed
        {
            // FinalStatus is compared as a nullable int, so null and every value other than 1 give
            // false. For example, FinalStatus = 2 reads as not closed.
            get { return FinalStatus == 1; }
        }

        /// <summary>
        /// Nueva nota publica
        /// </summary>
        public bool HasNewPublicNote { get; set; }

        /// <summary>
        /// Nueva nota privada
        /// </summary>
        public bool HasNewPrivateNote { get; set; }

        /// <summary>
        /// Nota del autor
        /// </summary>
        public int? NoteAuthor { get; set; }

        /// <summary>
        /// Value of note
        /// </summary>
        public string NoteText { get; set; }

        #region Accounting

        /// <summary>
        /// Costo Disponible
        /// </summary>
        public bool AvailableCost { get; set; }

        /// <summary>
        /// Efforto Disponible
        /// </summary>
        public bool AvailableEffort { get; set; }

        /// <summary>
        /// Precio Disponible
        /// </summary>
        public bool AvailablePrice { get; set; }

        /// <summary>
        /// Conteo disponible
        /// </summary>
        public bool AvailableCount { get; set; }
        #endregion
                        
        /// <summary>
        /// Color de fondo del estado
        /// </summary>
        public Color BackgroundColor { get; set; }

        /// <summary>
        /// Color opuesto al color de fondo
        /// </summary>
        public Color ForegroundColor
        {
            // Nothing is stored for the foreground colour. It is recomputed from BackgroundColor
            // on each read, so setting BackgroundColor or BackgroundColorRgb changes this too.
            get { return StatusInfo.StringtoInv(BackgroundColor); }
        }

        /// <summary>
        /// Color de fondo en rgb
        /// </summary>
        public string BackgroundColorRgb
        {
            // BackgroundColor is the single stored colour, and this property is only its string
            // form. The setter routes through StatusInfo.StringtoColor, so the string that is read
            // back comes from ColortoString and may not match the text that was assigned.
            get { return StatusInfo.ColortoString(BackgroundColor); }
            set { BackgroundColor = StatusInfo.StringtoColor(value); }
        }

        /// <summary>
        /// Color opuesto al color de fondo en rgb
        /// </summary>
        public string ForegroundColorRgb
        {
            // Read-only, derived from ForegroundColor, which in turn comes from BackgroundColor. A
            // serializer can write this value out, but reading it in changes nothing.
            get { return StatusInfo.ColortoString(ForegroundColor); }
        }

        #region Dynamic data
        /// <summary>
        /// Campos dinamicos
        /// </summary>
        [ScriptIgnore]
        public FieldDataList Fields { get; set; }
        /// <summary>
        /// Campos dinamicos
        /// </summary>
        public List<FieldDataInfo> Additionals
        {
            // Fields carries ScriptIgnore, so JavaScriptSerializer leaves it out and the dynamic
            // field list travels through this property instead. Both accessors dereference Fields
            // and throw if it is null.
            get { return Fields.Fields; }
            // Replaces the list inside the existing FieldDataList rather than the Fields object
            // itself, so any other reference to that Fields instance sees the new list.
            set { Fields.Fields = value; }
        }

        /// <summary>
        /// Tiempos extra
        /// </summary>
        public TimeDataList Times { get; set; }

        /// <summary>
        /// Campos de la encuesta
        /// </summary>
        public FieldDataList Survey { get; set; }

        #endregion

        #region Objects

        /// <summary>
        /// Cliente
        /// </summary>
        public UserInfo Customer { get; set; }

        /// <summary>
        /// Compañia
        /// </summary>
        public CompanyInfo Company { get; set; }

        /// <summary>
        /// Ci
        /// </summary>
        public CIInfo Ci { get; set; }

        /// <summary>
        /// Cambios
        /// </summary>
        [ScriptIgnore]
        public List<HistoryDetailInfo> Changes { get; set; }

        /// <summary>
        /// Indica si un campo fue modificado
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public bool HasChanged(string fieldName)
        {
            // Changes is not created by the constructor, so an item with no recorded history
            // reports false for every field instead of throwing.
            var hasChanged = false;
            if (Changes != null)
            {
                // Field names are compared with string ==, which is ordinal and case-sensitive.
                // For example, "Subject" does not match "subject", and a null fieldName matches
                // only entries whose FieldName is null.
                hasChanged = Changes.Exists(x => x.FieldName == fieldName);
            }
            return hasChanged;
        }

        #endregion

        #region Dynamic Field Methods

        /// <summary>
        /// Obtener texto de campo dinamico
        /// </summary>
        /// <param name="fieldId">Id del campo</param>
        /// <returns>Valor</returns>
        public string GetStringField(int fieldId)
        {
            // All Get*Field helpers return null when Fields is null, so null covers both a missing
            // list and whatever FieldDataList returns for an absent field id. Callers cannot tell
            // these cases apart.
            string value = null;
            if (Fields != null)
            {
                value = Fields.GetString(fieldId);
            }
            return value;
        }

        /// <summary>
        /// Obtener fecha de campo dinamico
        /// </summary>
        /// <param name="fieldId">Id del campo</param>
        /// <returns>Valor</returns>
        public DateTime? GetDateField(int fieldId)
        {
            DateTime? value = null;
            if (Fields != null)
            {
                value = Fields.GetDate(fieldId);
            }
            return value;
        }

        /// <summary>
        /// Obtener bool de campo dinamico
        /// </summary>
        /// <param name="fieldId">Id del campo</param>
        /// <returns>Valor</returns>
        public bool? GetBoolField(int fieldId)
        {
            bool? value = null;
            if (Fields != null)
            {
                value = Fields.GetBool(fieldId);
            }
            return value;
        }

        /// <summary>
        /// Obtener decimal de campo dinamico
        /// </summary>
        /// <param name="fieldId">Id del campo</param>
        /// <returns>Valor</returns>
        public double? GetFloatField(int fieldId)
        {
            double? value = null;
            if (Fields != null)
            {
                value = Fields.GetFloat(fieldId);
            }
            return value;
        }

        /// <summary>
        /// Obtener entero de campo dinamico
        /// </summary>
        /// <param name="fieldId">Id del campo</param>
        /// <returns>Valor</returns>
        public int? GetIntField(int fieldId)
        {
            int? value = null;
            if (Fields != null)
            {
                value = Fields.GetInt(fieldId);
            }
            return value;
        }

        /// <summary>
        /// Establecer texto de campo dinamico
        /// </summary>
        /// <param name="fieldId">Id del campo</param>
        /// <param name="value">Valor</param>
        public void SetStringField(int fieldId, string value)
        {
            // All Set*Field helpers do nothing when Fields is null, so the value is lost without
            // any error. Additionals, by contrast, throws in the same situation.
            if (Fields != null)
            {
                Fields.SetString(fieldId, value);
            }
        }

        /// <summary>
        /// Establecer fecha de campo dinamico
        /// </summary>
        /// <param name="fieldId">Id del campo</param>
        /// <param name="value">Valor</param>
        public void SetDateField(int fieldId, DateTime? value)
        {
            if (Fields != null)
            {
                Fields.SetDate(fieldId, value);
            }
        }

        /// <summary>
        /// Establecer bool de campo dinamico
        /// </summary>
        /// <param name="fieldId">Id del campo</param>
        /// <param name="value">Valor</param>
        public void SetBoolField(int fieldId, bool? value)
        {
            if (Fields != null)
            {
                Fields.SetBool(fieldId, value);
            }
        }

        /// <summary>
        /// Establecer decimal de campo dinamico
        /// </summary>
        /// <param name="fieldId">Id del campo</param>
        /// <param name="value">Valor</param>
        public void SetFloatField(int fieldId, double? value)
        {
            if (Fields != null)
            {
                Fields.SetFloat(fieldId, value);
            }
        }

        /// <summary>
        /// Establecer entero de campo dinamico
        /// </summary>
        /// <param name="fieldId">Id del campo</param>
        /// <param name="value">Valor</param>
        public void SetIntField(int fieldId, int? value)
        {
            if (Fields != null)
            {
                Fields.SetInt(fieldId, value);
            }
        }

        #endregion
    }
}
