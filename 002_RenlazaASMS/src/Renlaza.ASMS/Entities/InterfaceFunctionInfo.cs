using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// defines the <see cref="InterfaceFunctionInfo" /> class.
    /// </summary>
    [Serializable]
    public class InterfaceFunctionInfo
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        public FieldType Type { get; set; }

        /// <summary>
        /// Gets or set the params parsed to string.
        /// </summary>
        public string Params
        {
            get
            {
                // Rebuilt from ParametersList on every read. A null list reads as the text "null",
                // not as a null string.
                return new JavaScriptSerializer().Serialize(this.ParametersList);
            }

            set
            {
                // Assigning null leaves ParametersList as it was.
                if (value != null)
                {
                    // Text that fails to parse is swallowed and also leaves ParametersList
                    // unchanged. The JSON text "null" sets it to null.
                    try
                    {
                        this.ParametersList = new JavaScriptSerializer().Deserialize<List<FieldType>>(value);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the parameters list.
        /// </summary>
        public List<FieldType> ParametersList { get; set; } 
    }
}
