using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Id is nullable, but Type is a non-nullable value type, so an unset template carries Type's
    /// default rather than null.
    /// </summary>
    [Serializable]
    public class TemplateInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="TemplateInfo"/> class.
        /// </summary>
        public TemplateInfo()
        {
        }

        /// <summary>
        /// the identifier
        /// </summary> 
        public int? Id { get; set; }

        /// <summary>
        /// the name
        /// </summary> 
        public string Name { get; set; }

        /// <summary>
        /// the type
        /// </summary> 
        public RenlazaType Type { get; set; }

        /// <summary>
        /// the text
        /// </summary> 
        public string Text { get; set; }
    }
}
