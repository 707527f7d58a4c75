/*
 * Declares the contract for web service entries, listed all at once or filtered by a list of
 * RenlazaType values.
 */
using Renlaza.ASMS.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    public interface IWebService
    {
        /// <summary>
        /// Add and Update take the entry through a parameter named FileServer.
        /// </summary>
        void Add(WebServiceInfo FileServer);
        void Update(WebServiceInfo FileServer);
        List<WebServiceInfo> List();
        List<WebServiceInfo> List(List<RenlazaType> types);
        WebServiceInfo Get(int id);
        /// <summary>
        /// Delete is overloaded to take either the id or the whole item.
        /// </summary>
        void Delete(int id);
        void Delete(WebServiceInfo item);
    }
}
