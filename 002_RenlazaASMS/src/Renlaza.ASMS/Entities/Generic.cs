/*
 * Static helpers: session values cached under keys scoped by tenant, application and current user;
 * QR codes as PNG bytes; weekday-and-time values moved between the current week and a reference
 * week in 1900; worksheet import and export by reflection, both driven by one column list with
 * headers in row 0; staged HTML shrinking below 30000 characters; and rule text preparation, where
 * ParseDatetime turns DateTime expressions into @n parameters appended to a caller's list and
 * ReplaceText fills {{...}} placeholders from properties. The rest reads the current principal,
 * computes net present value and internal rate of return, copies same-named properties and
 * classifies RenlazaType values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using ZXing;
using ZXing.Common;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Renlaza.Common.Data.Access;
using Renlaza.Common.Infraestructure;
using Renlaza.Common.Security;
using Renlaza.Common.Util;

/// <summary>
/// Genericos
/// </summary>
namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Extended class Generic
    /// </summary>
    public class Generic
    {
        public const string Issuer = "asms.example";

        public const string IssuerKey = "ASMS";

        public const string Header = "X-Authorization";

        /// <summary>
        /// Metodo que obtiene la sesion desde el cache
        /// </summary>
        /// <param name="name">nombre a buscar en el cache</param>
        /// <returns></returns>
        public static object GetSessionCache(string name)
        {
            // Builds the same tenant-application-user scoped key that SetSessionCache used, so a
            // value is only found again by the same user in the same tenant and application; the
            // result is whatever the cache provider holds for that key.
            string key = SessionKey(name);
            return CacheFactory.Provider[key];
        }

        /// <summary>
        /// Metodo que elimina la sesion del cache
        /// </summary>
        /// <param name="name">nombre a remover</param>
        public static void RemoveSessionCache(string name)
        {
            // Removal uses the scoped key too, so it only affects the current user's entry with
            // this name, not same-named entries of other users or tenants.
            string key = SessionKey(name);
            CacheFactory.Provider.Remove(key);
        }

        /// <summary>
        /// Metodo que guarda la sesion en el cache
        /// </summary>
        /// <param name="value">valor a guardar</param>
        /// <param name="name">nombre a guardar</param>
        public static void SetSessionCache(object value, string name)
        {
            // A null value is ignored rather than stored, so passing null leaves any earlier entry
            // in place; RemoveSessionCache is the way to clear one.
            if (value != null)
            {
                string key = SessionKey(name);
                // Sliding expiration restarts the timeout on each access, so with SessionTimeOut
                // set to 20 the entry is dropped only after 20 minutes without being read or
                // written; Set replaces any existing entry under the same key.
                CacheFactory.Provider.Set(key, value, new System.Runtime.Caching.CacheItemPolicy() { SlidingExpiration = TimeSpan.FromMinutes(ApplicationContext.Instance.SessionTimeOut) });
            }
        }

        /// <summary>
        /// Metodo que obtiene la clave de la sesion guardada en el cache
        /// </summary>
        /// <param name="name">nombre a obtener</param>
        /// <returns>clave que identifica el usuario, teanat, aplicacion</returns>
        private static string SessionKey(string name)
        {
            // Example: tenant 3, application code AB, user 15 and name Filters give
            // "3-AB-15.Filters". With no current identity the id part is 0, so every caller
            // without an identity in the same tenant and application shares one entry per name.
            return string.Format("{0}-{1}-{2}.{3}", ApplicationContext.Instance.TenantId, 
                ApplicationContext.Instance.AppCode, RenlazaIdentity.Current != null ? RenlazaIdentity.Current.Id : 0, name);
        }

        /// <summary>
        /// Metodo que permite crear el codigo QR
        /// </summary>
        /// <param name="text">texto a ingresar en el codigo QR</param>
        /// <param name="height">altura en pixeles</param>
        /// <param name="width">ancho en pixeles</param>
        /// <param name="margin">margen del codigo QR</param>
        /// <returns>QR</returns>
        public static Byte[] QRCode(string text, int height, int width, int margin)
        {
            Byte[] bitmapArray = null;

            // ZXing renders the text as a QR symbol sized to the requested pixel height and width,
            // with the given margin around it.
            var qrCodeWriter = new BarcodeWriter();
            qrCodeWriter.Format = BarcodeFormat.QR_CODE;
            qrCodeWriter.Options = new EncodingOptions
            {
                Height = height,
                Width = width,
                Margin = margin
            };

            // The bitmap and the stream are disposed by the nested using blocks; ToArray copies
            // the encoded PNG bytes out first, so the returned array stays valid after both are
            // released.
            using (Bitmap map = qrCodeWriter.Write(text))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    map.Save(ms, ImageFormat.Png);
                    bitmapArray = ms.ToArray();
                }
            }

            return bitmapArray;
        }

        /// <summary>
        /// Metodo que obtiene el datetime de la semana
        /// </summary>
        /// <param name="date">fecha a calcular la semana</param>
        /// <returns>fecha calculada de la semana</returns>
        public static DateTime DatetoPresentWeek(DateTime date)
        {
            // Keeps only the weekday and time of day of date and places them in the current week,
            // which starts on Sunday because DayOfWeek numbers Sunday as 0. Example: today is a
            // Wednesday (3) and date is any Friday (5) at 14:30, so the offset is 5 - 3 = 2 days
            // and the result is two days after today at 14:30; a Sunday input on a Saturday gives
            // 0 - 6 = -6 days. The Kind of the input is kept.
            return DateTime.SpecifyKind(DateTime.Now.Date + date.TimeOfDay + new TimeSpan((int)date.DayOfWeek - (int)DateTime.Now.DayOfWeek, 0, 0, 0), date.Kind);
        }

        /// <summary>
        /// Metodo que obtiene la fecha de la semana presente
        /// </summary>
        /// <param name="date">fecha a calcular de la semana presente</param>
        /// <returns>fecha calculada de la semana presente</returns>
        public static DateTime DatefromPresentWeek(DateTime date)
        {
            DateTime minDate = new DateTime(1900, 1, 1);
            // Maps a weekday and time of day into the week around 1 January 1900, a Monday
            // (DayOfWeek 1), so the value can be stored as a fixed date independent of the real
            // week. Example: a Friday at 14:30 gives 5 - 1 = 4 days later, 5 January 1900 at
            // 14:30, and a Sunday gives -1 day, 31 December 1899; DatetoPresentWeek turns such a
            // value back into the current week.
            return DateTime.SpecifyKind(minDate.Date + date.TimeOfDay + new TimeSpan((int)date.DayOfWeek - (int)minDate.DayOfWeek, 0, 0, 0), date.Kind);
        }

        /// <summary>
        /// Metodo que permite convertir un Worksheet a un tipo de lista
        /// </summary>
        /// <typeparam name="TType">tipo de la lista a convertir</typeparam>
        /// <param name="worksheet">objeto worksheet a convertir</param>
        /// <param name="columns">columnas a convertir</param>
        /// <returns>lista convertida</returns>
        public static List<TType> WorkSheettoList<TType>(Worksheet worksheet, List<string> columns)
        {
            // Read side of FillWorksheet: entry i of columns is read from cell column i of each
            // row, so the list must be in the same order as when the sheet was written.
            List<TType> result = new List<TType>();
            int columnIndex = 0;
            bool proceed = true;
            bool hasRecord = false;
            bool isFieldValue = false;

            // Starts at row 1 because row 0 holds the headers. Reading ends at Rows.Count or when
            // proceed is cleared after the first row whose listed cells are all empty; rows below
            // that blank row are not read.
            for (int i = 1; i < worksheet.Rows.Count && proceed; i++)
            {
                hasRecord = false;
                // TType needs a public parameterless constructor or Activator.CreateInstance
                // throws; nested objects reached through dotted column names must already be
                // created by that constructor, since they are read from the new row and not
                // created here.
                TType row = (TType)Activator.CreateInstance(typeof(TType));
                object fieldRenlazaInfo = null;

                columnIndex = 0;
                foreach (string properties in columns)
                {
                    CellSelection c = worksheet.Cells[i, columnIndex];
                    // The column index advances before any property lookup, so entries matching no
                    // property, and cells skipped by continue below, still keep later columns
                    // aligned.
                    columnIndex++;
                    // Any non-empty cell, even in a column whose name matches no property, marks
                    // the row as a record.
                    hasRecord |= !string.IsNullOrEmpty(c.GetValue().Value.RawValue);

                    PropertyInfo propInfo = null;

                    // A dot after the first character splits the entry into an outer property and
                    // a member, as in "Fields.Code"; only the first two sections are used.
                    if (properties.IndexOf(".") > 0)
                    {
                        isFieldValue = true;
                        string[] propsections = properties.Split('.');
                        PropertyInfo propfound = typeof(TType).GetProperty(propsections[0]);

                        if (propfound != null)
                        {
                            fieldRenlazaInfo = propfound.GetValue(row, null);

                            Type propType = propfound.PropertyType;
                            // For a FieldDataList each such column appends a new FieldDataInfo
                            // whose Identifier is the text after the dot, and the cell text goes
                            // into its StringValue. Example: column "Fields.Code" with cell "X1"
                            // adds a field with Identifier Code and StringValue X1; the field is
                            // added even when the cell is empty.
                            if (propType == typeof(FieldDataList))
                            {
                                FieldDataList fileRenlazaList = (FieldDataList)fieldRenlazaInfo;
                                FieldDataInfo fieldInfo = new FieldDataInfo();
                                fieldInfo.Identifier = propsections[1];
                                fileRenlazaList.Fields.Add(fieldInfo);

                                propInfo = typeof(FieldDataInfo).GetProperty("StringValue");
                                fieldRenlazaInfo = fieldInfo;
                            }
                            else
                            {
                                // For any other outer type the second section names a property of
                                // that type, and the value is set on the nested instance read
                                // above.
                                propInfo = propType.GetProperty(propsections[1]);
                            }
                        }
                    }
                    else
                    {
                        isFieldValue = false;
                        propInfo = typeof(TType).GetProperty(properties);
                    }

                    // Names that resolve to no property are skipped without error.
                    if (propInfo != null)
                    {
                        // The switch works on the full type name, where nullable types appear as
                        // "System.Nullable`1[...]", which is why each case lists both spellings.
                        string type = propInfo.PropertyType.ToString();

                        switch (type)
                        {
                            case "System.String":
                                // The nested object or FieldDataInfo is the target when a dotted
                                // path resolved to a non-null instance; otherwise the value goes
                                // on the row itself.
                                if (isFieldValue && fieldRenlazaInfo != null)
                                {
                                    propInfo.SetValue(fieldRenlazaInfo, c.GetValue().Value.RawValue);
                                }
                                else
                                {
                                    propInfo.SetValue(row, c.GetValue().Value.RawValue);
                                }
                                break;
                            case "System.Boolean":
                            case "System.Nullable`1[System.Boolean]":
                                bool boolVal = false;
                                // A value that does not parse makes continue move on to the next
                                // column, leaving the property at its default; the numeric and
                                // date cases below work the same way.
                                if (!bool.TryParse(c.GetValue().Value.RawValue, out boolVal))
                                    continue;

                                if (isFieldValue && fieldRenlazaInfo != null)
                                {
                                    propInfo.SetValue(fieldRenlazaInfo, boolVal);
                                }
                                else
                                {
                                    propInfo.SetValue(row, boolVal);
                                }
                                break;
                            case "System.DateTime":
                            case "System.Nullable`1[System.DateTime]":
                                DateTime dateVal = DateTime.MinValue;
                                double dateNumVal = 0.0;

                                // Dates are expected as OLE Automation serial numbers, the form
                                // spreadsheets store dates in; 2.25, for instance, is two days and
                                // six hours after the OLE Automation base date. Formatted date
                                // text fails double.TryParse and is skipped; parsing uses the
                                // current culture's separators.
                                if (!double.TryParse(c.GetValue().Value.RawValue, out dateNumVal)) continue;

                                dateVal = DateTime.FromOADate(dateNumVal);

                                if (isFieldValue && fieldRenlazaInfo != null)
                                {
                                    propInfo.SetValue(fieldRenlazaInfo, dateVal);
                                }
                                else
                                {
                                    propInfo.SetValue(row, dateVal);
                                }
                                break;
                            case "System.Double":
                            case "System.Nullable`1[System.Double]":
                                double doubleVal = 0.0;
                                if (!double.TryParse(c.GetValue().Value.RawValue, out doubleVal)) continue;

                                if (isFieldValue && fieldRenlazaInfo != null)
                                {
                                    propInfo.SetValue(fieldRenlazaInfo, doubleVal);
                                }
                                else
                                {
                                    propInfo.SetValue(row, doubleVal);
                                }
                                break;
                            case "System.Decimal":
                            case "System.Nullable`1[System.Decimal]":
                                decimal deciVal = 0;
                                if (!decimal.TryParse(c.GetValue().Value.RawValue, out deciVal)) continue;

                                if (isFieldValue && fieldRenlazaInfo != null)
                                {
                                    propInfo.SetValue(fieldRenlazaInfo, deciVal);
                                }
                                else
                                {
                                    propInfo.SetValue(row, deciVal);
                                }
                                break;
                            case "System.Int32":
                            case "System.Nullable`1[System.Int32]":
                                int intVal = 0;
                                // Only whole numbers parse here; a cell such as "3.0" is skipped.
                                if (!int.TryParse(c.GetValue().Value.RawValue, out intVal)) continue;

                                if (isFieldValue && fieldRenlazaInfo != null)
                                {
                                    propInfo.SetValue(fieldRenlazaInfo, intVal);
                                }
                                else
                                {
                                    propInfo.SetValue(row, intVal);
                                }
                                break;

                            default:
                                // Enum and nullable enum properties take an integer cell that must
                                // equal a defined member value; member names written in the cell,
                                // and property types not listed above, leave the property unset.
                                Type type2 = propInfo.PropertyType;

                                if (type2.IsGenericType && type2.GetGenericTypeDefinition() == typeof(Nullable<>))
                                {
                                    type2 = Nullable.GetUnderlyingType(type2);
                                }

                                if (type2.IsEnum)
                                {
                                    int enumVal = 0;

                                    if (int.TryParse(c.GetValue().Value.RawValue, out enumVal))
                                    {
                                        var enumFound = Enum.IsDefined(type2, enumVal);

                                        // Enum.ToObject boxes the integer as the enum type, so
                                        // SetValue accepts it for both the enum and its nullable
                                        // form.
                                        if (enumFound)
                                            propInfo.SetValue(isFieldValue && fieldRenlazaInfo != null ? fieldRenlazaInfo : (object)row, Enum.ToObject(type2, enumVal));
                                    }
                                }
                                break;
                        }
                    }
                }

                // The all-blank row ends the import and is not added to the result.
                if (hasRecord)
                    result.Add(row);
                else
                    proceed = false;
            }

            return result;
        }

        /// <summary>
        /// Metodo que permite llenar un worksheet
        /// </summary>
        /// <typeparam name="TType">tipo de entidad del worksheet</typeparam>
        /// <param name="worksheet">objeto a llenar</param>
        /// <param name="list">lista de informacion</param>
        /// <param name="columns">columnas a llenar en el worksheet</param>
        public static void FillWorksheet<TType>(Worksheet worksheet, List<TType> list, List<string> columns)
        {
            // Public properties of the compile-time TType; properties found only on a derived
            // runtime type of the items cannot be named in columns.
            PropertyInfo[] properties = typeof(TType).GetProperties();

            int row = 0;
            int cell = 0;
            //Para llenar encabezados
            foreach (string column in columns)
            {
                // Row 0 receives each column string verbatim, bold and centred; WorkSheettoList
                // skips that row when reading back.
                CellSelection headers = worksheet.Cells[row, cell];
                headers.SetValue(column);
                headers.SetIsBold(true);
                headers.SetHorizontalAlignment(Telerik.Windows.Documents.Spreadsheet.Model.RadHorizontalAlignment.Center);

                cell++;
            }
            //fin Para llenar encabezados
            row++;

            foreach (TType item in list)
            {
                cell = 0;

                foreach (string column in columns)
                {
                    PropertyInfo property = null;
                    object fieldValue = null;

                    if (column.IndexOf(".") > 0)
                    {
                        string[] propsections = column.Split('.');
                        string propName = propsections[0];
                        string propValue = propsections[1];

                        // First throws InvalidOperationException when no public property has the
                        // outer name; plain names in the else branch behave the same.
                        property = properties.First(x => x.Name == propName);

                        // Only a FieldDataList outer property is looked into; for other outer
                        // types fieldValue stays null and the cell gets the outer property's own
                        // value through the fallback below. When GetValue finds no field, the
                        // FieldDataList itself reaches the type switch, falls to default and the
                        // cell stays blank.
                        if (property.PropertyType == typeof(FieldDataList))
                        {
                            object fieldDataListVal = property.GetValue(item, null);

                            if (fieldDataListVal != null)
                            {
                                fieldValue = ((FieldDataList)fieldDataListVal).GetValue(propValue);
                            }
                        }

                    }
                    else
                        property = properties.First(x => x.Name == column);

                    if (property != null)
                    {
                        CellSelection c = worksheet.Cells[row, cell];
                        object value = null;

                        if (fieldValue != null)
                        {
                            value = fieldValue;
                        }
                        else
                        {
                            value = property.GetValue(item, null);
                        }

                        if (value != null)
                        {
                            // The switch uses the runtime type of the boxed value; boxing a
                            // Nullable yields its underlying type or null, so only the plain type
                            // names match and null values leave the cell blank.
                            switch (value.GetType().ToString())
                            {
                                case "System.String":
                                    // The "@" text format keeps strings such as codes with leading
                                    // zeros from being turned into numbers by the spreadsheet.
                                    c.SetFormat(new CellValueFormat("@"));
                                    c.SetValue((string)value);
                                    break;
                                case "System.Boolean":
                                case "System.Nullable`1[System.Boolean]":
                                    c.SetValue((bool)value);
                                    break;
                                case "System.DateTime":
                                case "System.Nullable`1[System.DateTime]":
                                    c.SetValue((DateTime)value);
                                    // Dates get a long weekday, day, month and year display format
                                    // carrying a locale tag.
                                    c.SetFormat(new CellValueFormat("[$-240A]dddd, d mmmm yyyy"));
                                    break;
                                case "System.Double":
                                case "System.Nullable`1[System.Double]":
                                    c.SetValue((double)value);
                                    c.SetFormat(new CellValueFormat("#.##0"));
                                    break;
                                case "System.Decimal":
                                case "System.Nullable`1[System.Decimal]":
                                    // The cell takes a double, so the decimal is converted and
                                    // digits beyond double precision are lost.
                                    c.SetValue((double)(decimal)value);
                                    c.SetFormat(new CellValueFormat("$#.##0,00"));
                                    break;
                                case "System.Int32":
                                case "System.Nullable`1[System.Int32]":
                                    c.SetValue((int)value);
                                    break;
                                // Enums, long values, nested objects and other types leave the
                                // cell empty.
                                default:
                                    break;
                            }
                        }
                    }

                    // The cell position advances whether or not a value was written, so each value
                    // stays under its header.
                    cell++;
                }

                row++;
            }

            cell = 0;
            // Widths are fitted after all rows are written, so they account for the data as well
            // as the headers.
            for (; cell < columns.Count; cell++)
            {
                worksheet.Columns[cell].AutoFitWidth();
            }
        }

        /// <summary>
        /// Metodo que permite limpiar el html de tag indeseables
        /// </summary>
        /// <param name="txt">texto a limpiar</param>
        /// <returns>texto limpio</returns>
        public static string CleanHtml(string txt)
        {
            //Clean Tab,Newline,CR
            txt = Regex.Replace(txt, @"\t|\n|\r", "");

            // Tabs and line breaks are always stripped; after that each stage checks the length
            // and returns as soon as the text is under 30000 characters, so later stages only run
            // on longer input. Example: a 25000-character page keeps its scripts and comments and
            // only loses tabs and line breaks. A null txt makes Regex.Replace throw
            // ArgumentNullException.
            if (txt.Length < 30000)
            {
                return txt;
            }

            //Remove Script
            Regex regex = new Regex(@"<script[^>]*>[\s\S]*?</script>");
            // Script blocks are removed with their content; the lazy [\s\S]*? ends each match at
            // the nearest closing tag, so text between two scripts is kept.
            txt = regex.Replace(txt, "");

            if (txt.Length < 30000)
            {
                return txt;
            }

            //Remove noscript
            regex = new Regex(@"<noscript[^>]*>[\s\S]*?</noscript>");
            // Same lazy pattern as for scripts, applied to noscript blocks.
            txt = regex.Replace(txt, "");

            if (txt.Length < 30000)
            {
                return txt;
            }

            //Remove comments
            txt = Regex.Replace(txt, @"<!--(.|\s)*?-->", string.Empty);

            if (txt.Length < 30000)
            {
                return txt;
            }

            //Remove Meta
            regex = new Regex(@"<meta[^>]*>[\s\S]*?/>");
            // Removes from each meta tag up to the next "/>" that follows it.
            txt = regex.Replace(txt, "");

            if (txt.Length < 30000)
            {
                return txt;
            }

            //Remove Double Space
            regex = new Regex(@"[ ]{2,}");
            // Runs of two or more spaces become one; tabs and line breaks were already removed.
            txt = regex.Replace(txt, " ");

            if (txt.Length < 30000)
            {
                return txt;
            }

            //remove space between html tag
            regex = new Regex(@"> <");
            // After the previous step at most one space can separate two tags, so "> <" covers the
            // remaining gap between them.
            txt = regex.Replace(txt, ">"+"<");

            if (txt.Length < 30000)
            {
                return txt;
            }

            //trim space in tag in the end
            regex = new Regex(@" >");
            txt = regex.Replace(txt, ">");

            if (txt.Length < 30000)
            {
                return txt;
            }

            //trim space in tag in the start
            regex = new Regex(@"< ");
            txt = regex.Replace(txt, "<");

            if (txt.Length < 30000)
            {
                return txt;
            }

            regex = new Regex("lang=\"[^\"]*\"");
            // Removes double-quoted lang attributes with their value, leaving the space that
            // preceded them.
            txt = regex.Replace(txt, "");

            if (txt.Length < 30000)
            {
                return txt;
            }

            // Remove outbounding tags
            txt = Regex.Replace(txt, @"<[/]?(span|xml|del|ins|[ovwxp]:\w+)[^>]*?>", "", RegexOptions.IgnoreCase);
            // The first pattern drops opening and closing span, xml, del and ins tags and tags
            // with an o, v, w, x or p prefix, keeping their inner text, so <span
            // class="a">x</span> becomes x. Each match of the second spans a whole tag and removes
            // the last class, lang, size, face or prefixed attribute in it, keeping the rest of
            // the tag.
            txt = Regex.Replace(txt, @"<([^>]*)(?:class|lang|size|face|[ovwxp]:\w+)=(?:'[^']*'|""[^""]*""|[^\s>]+)([^>]*)>", @"<$1$2>", RegexOptions.IgnoreCase);

            if (txt.Length < 30000)
            {
                return txt;
            }

            regex = new Regex("style=\"[^\"]*\"");
            txt = regex.Replace(txt, "");

            // Style attributes are the last stage; anything still longer than 30000 characters is
            // cut to its first 30000, and text of exactly 30000 is returned whole.
            if (txt.Length > 30000)
            {
                txt = txt.Remove(30000);
            }

            return txt;
        }

        /// <summary>
        /// Metodo que convierte une cadena a SecureString 
        /// </summary>
        /// <param name="password">password a convertir</param>
        /// <returns>cadena securizada</returns>
        public static SecureString ConvertToSecureString(string password)
        {
            // Null throws ArgumentNullException; an empty string gives an empty read-only
            // SecureString.
            if (password == null)
            {
                throw new ArgumentNullException("password");
            }

            var securePassword = new SecureString();

            foreach (char c in password)
            {
                securePassword.AppendChar(c);
            }

            // MakeReadOnly stops any later AppendChar or other change; the caller owns the
            // returned instance and its disposal.
            securePassword.MakeReadOnly();
            return securePassword;
        }

        /// <summary>
        /// Metodo que obtiene el nivel de acceso del usuario logueado
        /// </summary>
        /// <param name="type">tipo a consultar</param>
        /// <returns>nivel de acesso del usuario</returns>
        public static AccessLevel GetAccessLevel(RenlazaType? type)
        {
            // User is the result when there is no current principal, the type is null, or none of
            // the three permissions is held.
            AccessLevel access = AccessLevel.User;

            if (RenlazaPrincipal.Current != null && type.HasValue)
            {
                // Permission names are the enum member name plus a suffix: RenlazaType.Incidents
                // checks "Incidents_All", then "Incidents_Project", then "Incidents_Group". The
                // first one held decides, so a user with both _All and _Group gets All.
                if (RenlazaPrincipal.Current.HasPermission(type.Value.ToString() + "_All"))
                {
                    access = AccessLevel.All;
                }
                else if (RenlazaPrincipal.Current.HasPermission(type.Value.ToString() + "_Project"))
                {
                    access = AccessLevel.Project;
                }
                else if (RenlazaPrincipal.Current.HasPermission(type.Value.ToString() + "_Group"))
                {
                    access = AccessLevel.Group;
                }
            }

            return access;
        }

        /// <summary>
        /// Metodo que obtiene el usuario actual logueado
        /// </summary>
        /// <returns>usuario logueado</returns>
        public static int? GetCurrentUser()
        {
            int? currentUser = null;

            // Reads Thread.CurrentPrincipal directly; the is check also rejects null, so the
            // result is null for any other principal type or for a principal without a
            // RenlazaIdentity.
            if (Thread.CurrentPrincipal != null && Thread.CurrentPrincipal is RenlazaPrincipal)
            {
                RenlazaPrincipal renlazaPrincpal = (RenlazaPrincipal)Thread.CurrentPrincipal;

                if (renlazaPrincpal.RenlazaIdentity != null)
                {
                    currentUser = renlazaPrincpal.RenlazaIdentity.Id;
                }
            }

            return currentUser;
        }

        /// <summary>
        /// Metodo que obtiene el valor actual neto de un proyecto
        /// </summary>
        /// <param name="investment">inversion</param>
        /// <param name="marketRate">tasa de rentabilidad esperada</param>
        /// <param name="cashFlow">flujos de caja</param>
        /// <returns>valor actual neto</returns>
        public static double GetVAN(double investment, double marketRate, double[] cashFlow)
        {
            double result = 0d;

            // Period i (1-based) is discounted by (1 + marketRate/100)^i, with marketRate in
            // percent. Example: investment 100, rate 10 and flows [55, 60.5] give 55/1.1 = 50 plus
            // 60.5/1.21 = 50, and 100 - 100 = 0. An empty array returns -investment.
            for (int i = 1; i <= cashFlow.Length; i++)
            {
                result = result + (cashFlow[i - 1] / Math.Pow((100 + marketRate) / 100, i));
            }

            result = result - investment;

            // Rounded to two decimals.
            return Math.Round(result, 2);
        }

        /// <summary>
        /// Metodo que obtiene la tasa interna de retorno de un proyecto
        /// </summary>
        /// <param name="investment">inversion</param>
        /// <param name="cashFlow">flujos de caja</param>
        /// <returns>tasa calcuada de retorno</returns>
        public static double? GetTIR(double investment, double[] cashFlow)
        {
            // The rate is found by scanning whole percent rates downward from 2000 and
            // interpolating linearly between the last rate with a negative net value and the next
            // one with a positive value.
            double result = 0;
            double sum = 0;
            double valBase = 2000;
            double valBaseAnt = 0;
            double valR;
            bool cont = false;

            // As result only ever holds negative sums, the loop keeps stepping down one point
            // while the net value is zero or negative and the rate is not below zero; it stops at
            // the first rate with a positive net value or after trying -1.
            while (!cont)
            {
                sum = 0;

                for (int i = 1; i <= cashFlow.Length; i++)
                {
                    sum = sum + (cashFlow[i - 1] / Math.Pow((1 + (valBase / 100)), i));
                }
                sum = sum - investment;

                // Stores the most recent negative net value and its rate as the upper end of the
                // bracket.
                if (sum < 0)
                {
                    result = sum;
                    valBaseAnt = valBase;
                }

                if ((sum <= 0 || result > 0) && valBase >= 0)
                    valBase = valBase - 1;
                else
                    cont = true;
            }

            // A negative rate here means no positive net value was found from 2000 down to 0, and
            // null is returned.
            if (valBase >= 0)
            {
                // valR is the slope of net value per unit rate between the two bracket rates, and
                // the return is the rate where that line crosses zero, in percent. Example:
                // investment 100 and flows [115.5] give -0.43103 at 16% and 0.43478 at 15%, so
                // valR = -0.86581 / 0.01 = -86.581 and the result is (0.16 - 0.004978) × 100 =
                // 15.50.
                valR = (result - sum) / ((valBaseAnt / 100) - (valBase / 100));
                return Math.Round((result - (valR * (valBaseAnt / 100))) / valR * -100, 2);
            }
            else
                return null;
        }

        /// <summary>
        /// Metodo que permite parsear datetime en el lenguaje de propiedades
        /// </summary>
        /// <param name="text">el texto del lenguaje de propiedades</param>
        /// <param name="values">valores a ingresar en el parseo</param>
        /// <returns>texto parseado</returns>
        public static string ParseDatetime(string text, List<Object> values)
        {
            // Null, empty or whitespace text is returned as is, and values is left untouched.
            if (!string.IsNullOrWhiteSpace(text))
            {
                // Placeholders are numbered from the current length of values, so @n names
                // position n in the list even when it already holds parameters. Example: with two
                // values present, "Created > DateTime.Now.AddDays(-7)" becomes "Created > @2" and
                // the list gains the moment seven days ago.
                int index = values.Count;

                // Each MatchCollection scans the string as it was when Matches was called, so
                // reassigning text inside the loop does not disturb enumeration; Replace changes
                // every occurrence of the matched text, so identical expressions share one
                // placeholder. Text inside DateTime.Parse is parsed with the current culture, and
                // text that does not parse is left unchanged.
                foreach (Match match in Regex.Matches(text, @"DateTime\.Parse\(""(?<value>.*?)""\)"))
                {
                    DateTime dt;
                    if (DateTime.TryParse(match.Groups["value"].Value, out dt))
                    {
                        values.Add(dt);

                        text = text.Replace(match.Value, "@" + index);
                        index++;
                    }
                }

                // The AddDays, AddHours and AddMinutes forms are handled before the bare
                // DateTime.Now pass; in the other order "DateTime.Now" inside them would be
                // replaced first, leaving text such as "@2.AddDays(-7)". The lazy digits still
                // take the whole number because the closing parenthesis must follow.
                foreach (Match match in Regex.Matches(text, @"DateTime\.Now\.AddDays\((?<value>-?\d+?)\)"))
                {
                    int i;
                    if (int.TryParse(match.Groups["value"].Value, out i))
                    {
                        // DateTime.Now is read at each match, so values added in one call can
                        // differ by the time elapsed between matches.
                        values.Add(DateTime.Now.AddDays(i));

                        text = text.Replace(match.Value, "@" + index);
                        index++;
                    }
                }

                foreach (Match match in Regex.Matches(text, @"DateTime\.Now\.AddHours\((?<value>-?\d+?)\)"))
                {
                    int i;
                    if (int.TryParse(match.Groups["value"].Value, out i))
                    {
                        values.Add(DateTime.Now.AddHours(i));

                        text = text.Replace(match.Value, "@" + index);
                        index++;
                    }
                }

                foreach (Match match in Regex.Matches(text, @"DateTime\.Now\.AddMinutes\((?<value>-?\d+?)\)"))
                {
                    int i;
                    if (int.TryParse(match.Groups["value"].Value, out i))
                    {
                        values.Add(DateTime.Now.AddMinutes(i));

                        text = text.Replace(match.Value, "@" + index);
                        index++;
                    }
                }

                foreach (Match match in Regex.Matches(text, @"DateTime\.Now"))
                {
                    values.Add(DateTime.Now);

                    text = text.Replace(match.Value, "@" + index);
                    index++;
                }

                foreach (Match match in Regex.Matches(text, @"DateTime\.Today"))
                {
                    // DateTime.Today is midnight of the current local date, unlike DateTime.Now,
                    // which keeps the time of day.
                    values.Add(DateTime.Today);

                    text = text.Replace(match.Value, "@" + index);
                    index++;
                }
            }

            return text;
        }

        /// <summary>
        /// Metodo que parsear la informacion adicional para ingresar en el lenguaje de propiedades
        /// </summary>
        /// <param name="text">texto a parsear</param>
        /// <param name="values">valores a ingresar en el parseo</param>
        /// <returns>texto calculado</returns>
        public static string ParseAditional(string text, List<Object> values)
        {
            text = text.Replace("Fields.GetString(", "Fields.AdditionalString.Remove(");
            text = text.Replace("Fields.GetDate(", "Fields.AdditionalDate.AddYears(");
            text = text.Replace("Fields.GetInt(", "Fields.AdditionalInt.CompareTo(");
            text = text.Replace("Fields.GetFloat(", "Convert.ToDouble(");
            text = text.Replace("Fields.GetBool(", "Fields.AdditionalBool.Equals(");

            return text;
        }

        /// <summary>
        /// Metodo que permite remplazar texto dinamicamente en reglas
        /// </summary>
        /// <param name="item">campo del objecto a evaluar</param>
        /// <param name="text">texto a reemplazar</param>
        /// <param name="prefix">prefijo del objeto</param>
        /// <param name="timeZoneInfo">informacion del timezone</param>
        /// <param name="cultureInfo">informacion de la cultura</param>
        /// <returns>texto parseado</returns>
        public static string ReplaceText(object item, string text, string prefix = null, TimeZoneInfo timeZoneInfo = null, CultureInfo cultureInfo = null)
        {
            // With a null item or text, text is returned unchanged.
            string result = text;

            if (item != null && text != null)
            {
                string templatePart = "";
                string templateEncrypted = "";
                string itemAsString = "";
                string encryptedVal = "";

                object obj = null;
                DateTime dateTimeOjb;
                double doubleVal;
                int intVal;

                // Each public property handles three placeholders: {{Name}}; its upper-case form,
                // filled with the upper-cased value; and {{Encrypt(Name)}}, filled with
                // Encryption.Encrypt of the value. With a prefix they read {{prefix.Name}}.
                // Example: prefix Ticket and Title "Ok" turn "{{Ticket.Title}}" into "Ok" and
                // "{{TICKET.TITLE}}" into "OK".
                foreach (PropertyInfo propItem in item.GetType().GetProperties())
                {
                    if (prefix != null)
                    {
                        templatePart = "{{" + prefix + "." + propItem.Name + "}}";
                        templateEncrypted = "{{Encrypt(" + prefix + "." + propItem.Name + ")}}";
                    }
                    else
                    {
                        templatePart = "{{" + propItem.Name + "}}";
                        templateEncrypted = "{{Encrypt(" + propItem.Name + ")}}";
                    }

                    // An exception for one property is swallowed, leaving that property's
                    // placeholders as they are and moving on to the next property.
                    try
                    {
                        obj = propItem.GetValue(item, null);

                        if (obj != null)
                        {
                            // Boxed values never carry a Nullable wrapper, so each "is T?" test
                            // matches the same values as "is T".
                            if (obj is DateTime || obj is DateTime?)
                            {
                                dateTimeOjb = (DateTime)obj;
                                if (timeZoneInfo != null)
                                {
                                    // The stored value is treated as local time and converted into
                                    // the requested zone before formatting.
                                    dateTimeOjb = TimeZoneInfo.ConvertTime(dateTimeOjb, TimeZoneInfo.Local, timeZoneInfo);
                                }

                                if (cultureInfo != null)
                                {
                                    itemAsString = dateTimeOjb.ToString(cultureInfo.DateTimeFormat);
                                }
                                else
                                {
                                    itemAsString = dateTimeOjb.ToString();   
                                }

                                // Encrypt receives the same culture-formatted text that fills the
                                // plain placeholder.
                                if (result.Contains(templateEncrypted))
                                {
                                    encryptedVal = Encryption.Encrypt(itemAsString, null);
                                    result = result.Replace(templateEncrypted, encryptedVal);
                                }

                                result = result.Replace(templatePart, itemAsString);
                                result = result.Replace(templatePart.ToUpper(), itemAsString.ToUpper());

                            }
                            else if (obj is int || obj is int?)
                            {
                                intVal = (int)obj;

                                if (cultureInfo != null)
                                {
                                    itemAsString = intVal.ToString(cultureInfo.NumberFormat);
                                }
                                else
                                {
                                    itemAsString = intVal.ToString();
                                }

                                if (result.Contains(templateEncrypted))
                                {
                                    encryptedVal = Encryption.Encrypt(itemAsString, null);
                                    result = result.Replace(templateEncrypted, encryptedVal);
                                }

                                result = result.Replace(templatePart, itemAsString);
                                result = result.Replace(templatePart.ToUpper(), itemAsString.ToUpper());
                            }
                            else if (obj is double || obj is double?)
                            {
                                doubleVal = (double)obj;

                                if (cultureInfo != null)
                                {
                                    itemAsString = doubleVal.ToString(cultureInfo.NumberFormat);
                                }
                                else
                                {
                                    itemAsString = doubleVal.ToString();
                                }

                                if (result.Contains(templateEncrypted))
                                {
                                    encryptedVal = Encryption.Encrypt(itemAsString, null);
                                    result = result.Replace(templateEncrypted, encryptedVal);
                                }

                                result = result.Replace(templatePart, itemAsString);
                                result = result.Replace(templatePart.ToUpper(), itemAsString.ToUpper());
                            }
                            else
                            {
                                // Custom fields use placeholders keyed by FieldId rather than by
                                // property name, such as {{Fields.GetString(7)}}, and the prefix
                                // does not apply to them.
                                if (obj is FieldDataList)
                                {
                                    FieldDataList fileList = (FieldDataList)obj;

                                    if (fileList.Fields != null)
                                    {
                                        foreach (FieldDataInfo file in fileList.Fields)
                                        {
                                            string floatVal = "";
                                            if (file.FloatValue != null)
                                            {
                                                if (cultureInfo != null)
                                                {
                                                    if (file.FieldType == FieldType.Currency)
                                                    {
                                                        // Currency fields use the "C" format, so the symbol
                                                        // and decimals come from the given culture's
                                                        // NumberFormat, or from the current culture when
                                                        // none is given.
                                                        floatVal = file.FloatValue.Value.ToString("C", cultureInfo.NumberFormat);
                                                    }
                                                    else
                                                    {
                                                        floatVal = file.FloatValue.Value.ToString(cultureInfo.NumberFormat);
                                                    }
                                                }
                                                else
                                                {
                                                    if (file.FieldType == FieldType.Currency)
                                                    {
                                                        floatVal = file.FloatValue.Value.ToString("C");
                                                    }
                                                    else
                                                    {
                                                        floatVal = file.FloatValue.Value.ToString();
                                                    }
                                                }
                                            }

                                            string dateValTime = "";
                                            if (file.DateValue != null)
                                            {
                                                DateTime date = (DateTime)file.DateValue;

                                                if (timeZoneInfo != null)
                                                {
                                                    date = TimeZoneInfo.ConvertTime(((DateTime)file.DateValue), TimeZoneInfo.Local, timeZoneInfo);
                                                }

                                                // Date fields use the short date pattern "d"; Time
                                                // fields use a 12-hour clock with designator, so
                                                // 14:05 prints as "02:05 PM" in an English culture;
                                                // other fields use the full default format.
                                                if (file.FieldType == FieldType.Date)
                                                {
                                                    if (cultureInfo != null)
                                                    {
                                                        dateValTime = date.ToString("d", cultureInfo.DateTimeFormat);
                                                    }
                                                    else
                                                    {
                                                        dateValTime = date.ToString("d");
                                                    }
                                                }
                                                else if (file.FieldType == FieldType.Time)
                                                {
                                                    if (cultureInfo != null)
                                                    {
                                                        dateValTime = date.ToString("hh:mm tt", cultureInfo.DateTimeFormat);
                                                    }
                                                    else
                                                    {
                                                        dateValTime = date.ToString("hh:mm tt");
                                                    }
                                                }
                                                else
                                                {
                                                    if (cultureInfo != null)
                                                    {
                                                        dateValTime = date.ToString(cultureInfo.DateTimeFormat);
                                                    }
                                                    else
                                                    {
                                                        dateValTime = date.ToString();
                                                    }
                                                }
                                            }


                                            // All five placeholder forms are replaced for every
                                            // field whatever its FieldType, with an empty string
                                            // where that value is null, so {{Fields.GetInt(7)}}
                                            // for a field holding only text becomes empty.
                                            result = result.Replace("{{Fields.GetBool(" + file.FieldId.ToString() + ")}}", file.BoolValue != null ? file.BoolValue.ToString() : "");
                                            result = result.Replace("{{Fields.GetDate(" + file.FieldId.ToString() + ")}}", dateValTime);
                                            result = result.Replace("{{Fields.GetFloat(" + file.FieldId.ToString() + ")}}", floatVal);
                                            result = result.Replace("{{Fields.GetInt(" + file.FieldId.ToString() + ")}}", file.IntValue != null ? file.IntValue.ToString() : "");
                                            result = result.Replace("{{Fields.GetString(" + file.FieldId.ToString() + ")}}", file.StringValue != null ? file.StringValue.ToString() : "");
                                        }
                                    }
                                }
                                else
                                {
                                    // Other types use their ToString output, with no culture or
                                    // time zone handling.
                                    itemAsString = obj.ToString();

                                    if (result.Contains(templateEncrypted))
                                    {
                                        encryptedVal = Encryption.Encrypt(itemAsString, null);
                                        result = result.Replace(templateEncrypted, encryptedVal);
                                    }

                                    result = result.Replace(templatePart, itemAsString);
                                    result = result.Replace(templatePart.ToUpper(), itemAsString.ToUpper());
                                }
                            }

                        }
                        else
                        {
                            // A null property only clears the plain placeholder; its upper-case
                            // and Encrypt forms stay in the text.
                            result = result.Replace(templatePart, "");
                        }

                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Metodo que copia los valores en campos con los mismos nombres como propiedades
        /// </summary>
        /// <typeparam name="T">tipo a copiar</typeparam> 
        /// <typeparam name="T2">tipo a copiar</typeparam> 
        /// <param name="item2">objeto donde obtenemos los valores</param> 
        /// <param name="item">objeto donde insertamos los valores</param> 
        /// <param name="columns">columnas a copiar</param> 
        public static void CopyValues<T, T2>(T2 item2, T item, List<string> columns = null)
        {
            // Copies into item every writable property of T that has a readable property of the
            // same name on T2, as declared by the compile-time types rather than the runtime ones.
            Type typeDes = typeof(T);
            Type typeSrc = typeof(T2);

            foreach (PropertyInfo propertyInfo in typeDes.GetProperties())
            {
                PropertyInfo propertyInfo2 = typeSrc.GetProperty(propertyInfo.Name);

                if (propertyInfo2 != null && propertyInfo2.CanRead)
                {
                    object value = propertyInfo2.GetValue(item2, null);

                    // Null source values are skipped so they do not overwrite the destination,
                    // unless the name is listed in columns, which lets chosen properties be
                    // cleared. Example: with columns ["Notes"], a null Notes is copied but a null
                    // Title leaves the destination's Title as it was. A value not assignable to
                    // the destination type makes SetValue throw ArgumentException.
                    if ((value != null)
                        || (columns != null && columns.Exists(x => x == propertyInfo.Name)))
                    {
                        if (propertyInfo.CanWrite)
                        {
                            propertyInfo.SetValue(item, value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Metodo que obtiene las propiedades de un tipo
        /// </summary>
        /// <param name="type">tipo a consultar</param>
        /// <returns>propiedades del tipo</returns>
        public static List<string> GetProperties(Type type)
        {
            // Type.GetProperties returns public instance and static properties, and their names
            // come back in the order reflection reports them.
            return new List<PropertyInfo>(type.GetProperties()).Select(x => x.Name).ToList();
        }

        /// <summary>
        /// Metodo que obtiene el tipo de la propiedad
        /// </summary>
        /// <param name="type">tipo a consultar</param>
        /// <param name="fieldName">nombre de la propiedad</param>
        /// <returns>tipo de la propiedad</returns>
        public static Type GetType(Type type, string fieldName)
        {
            List<PropertyInfo> properties = new List<PropertyInfo>(type.GetProperties());
            // The name match is case-sensitive, and null is returned when the type has no public
            // property of that name. Being static with two parameters, this method does not
            // replace object.GetType.
            PropertyInfo result = properties.Find(x => x.Name == fieldName);

            if (result != null)
                return result.PropertyType;

            return null;
        }

        /// <summary>
        /// Metodo que valida si el type es de proyecto
        /// </summary>
        /// <param name="type">tipo a consultar</param>
        /// <returns>falso o verdadero</returns>
        public static bool TypebyProject(RenlazaType? type)
        {
            // A null type compares unequal to every member, so null returns false. The ten members
            // here and the eleven in TypebyModel do not overlap, and a type in neither list is
            // false for both.
            if ((type == RenlazaType.Service ||
                type == RenlazaType.SLA ||
                type == RenlazaType.UC ||
                type == RenlazaType.OLA ||
                type == RenlazaType.Client ||
                type == RenlazaType.Specialist ||
                type == RenlazaType.Company ||
                type == RenlazaType.Provider ||
                type == RenlazaType.Events ||
                type == RenlazaType.Audit))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Metodo que valida si el type es de modelo
        /// </summary>
        /// <param name="type">tipo a consultar</param>
        /// <returns>falso o verdadero</returns>
        public static bool TypebyModel(RenlazaType? type)
        {
            // Null and unlisted types return false, as in TypebyProject.
            if (type == RenlazaType.Article ||
                type == RenlazaType.Ci ||
                type == RenlazaType.Packages ||
                type == RenlazaType.Maintenance ||
                type == RenlazaType.Contract ||
                type == RenlazaType.Incidents ||
                type == RenlazaType.Problem ||
                type == RenlazaType.Change ||
                type == RenlazaType.ServiceCall ||
                type == RenlazaType.Task ||
                type == RenlazaType.Release)
            {
                return true;
            }

            return false;
        }
    }
}
