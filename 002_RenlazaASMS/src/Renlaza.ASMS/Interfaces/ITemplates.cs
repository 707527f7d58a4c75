/*
 * Declares the contract for templates filtered by RenlazaType, with content moved through streams.
 */
using Renlaza.ASMS.Entities;
using System.Collections.Generic;
using System.IO;

namespace Renlaza.ASMS.Interfaces
{
    public interface ITemplates
    {
        List<TemplateInfo> List();
        List<TemplateInfo> ListbyType(RenlazaType type);
        void Delete(int id);
        TemplateInfo GetObject(int id);
        void Update(TemplateInfo item);
        void Add(TemplateInfo item);
        /// <summary>
        /// This Add overload takes a name, a type and the content as a Stream, and returns an int.
        /// </summary>
        int Add(string name, RenlazaType type, Stream input);
        /// <summary>
        /// The caller supplies the Stream instead of receiving one.
        /// </summary>
        void Get(int id, Stream output);
    }
}
