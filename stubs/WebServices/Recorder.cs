// Part of the stand-in for the external web services (see Program.cs): keeps each received record as a file.
using System;
using System.IO;
using System.Runtime.Serialization;

namespace Renlaza.WebServices
{
    /// <summary>
    /// Guarda cada registro recibido como XML (DataContractSerializer, como lo envió el cliente) en {carpeta}/{servicio}/.
    /// </summary>
    public static class Recorder
    {
        /// <summary>
        /// Carpeta de lo recibido.
        /// </summary>
        public static string Directory { get; set; }

        /// <summary>
        /// Guarda un registro recibido por un servicio.
        /// </summary>
        /// <param name="service">Servicio</param>
        /// <param name="item">Registro recibido</param>
        public static void Record(string service, object item)
        {
            var folder = System.IO.Directory.CreateDirectory(Path.Combine(Directory, service)).FullName;
            var name = DateTime.UtcNow.ToString("yyyyMMddHHmmssfffffff") + "-" + Guid.NewGuid().ToString("N") + ".xml";
            using (var stream = File.Create(Path.Combine(folder, name)))
            {
                new DataContractSerializer(item.GetType()).WriteObject(stream, item);
            }
        }
    }
}
