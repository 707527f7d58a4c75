using Renlaza.Common;
using Renlaza.Common.Entities;
using Renlaza.Common.Extensions;
using System;
using System.ComponentModel.DataAnnotations;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// defines the <see cref="SettingInfo" /> class.
    /// </summary>
    [Serializable]
    public class SettingInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="SettingInfo"/> class.
        /// </summary>
        public SettingInfo()
        {
        }

        /// <summary>
        /// initialice a new instance of the <see cref="SettingInfo"/> class.
        /// </summary>
        public SettingInfo(Renlaza.Common.Entities.SettingInfo item)
        {
            // The parameter is fully qualified because inside this namespace SettingInfo names
            // this class, not the common type it is filled from.
            item.CopyValues(this);
        }

        /// <summary>
        /// Gets or sets the AppCode
        /// </summary>
        public ApplicationCode AppCode { get; set; }

        /// <summary>
        /// Gets or sets the Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the Key
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the ProjectId
        /// </summary>
        public int? ProjectId { get; set; }

        /// <summary>
        /// Gets or sets the Value
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Get or sets the type
        /// </summary>
        public RenlazaType? Type { get; set; }

        /// <summary>
        /// Gets or sets the fieldType
        /// </summary>
        public FieldType? FieldType { get; set; }

        /// <summary>
        /// Gets converted value.
        /// </summary>
        /// <typeparam name="T">any type to convert</typeparam>
        /// <returns>converted value</returns>
        public T GetValue<T>()
        {
            T res = default(T);

            // A null, empty or whitespace-only Value returns default(T) without parsing, for
            // example 0 for int and null for string.
            if (!string.IsNullOrWhiteSpace(this.Value))
            {
                // default(T) is passed as StringExt.Parse's second argument.
                res = StringExt.Parse(Value, default(T));
            }

            return res;
        }

        /// <summary>
        /// Sets the converted value.
        /// </summary>
        /// <typeparam name="T">any type to set</typeparam>
        /// <param name="value">value</param>
        public void SetValue<T>(T value)
        {
            // Null stores null. Other values go through ToString, which formats numbers and dates
            // in the current culture, so 1.5m may be stored as "1,5".
            this.Value = value == null ? null : value.ToString();
        }
    }
}
