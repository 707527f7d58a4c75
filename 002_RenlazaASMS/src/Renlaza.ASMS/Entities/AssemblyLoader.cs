using System;
using System.IO;
using System.Reflection;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Carga los ensamblados de los productos por el nombre de su archivo.
    /// </summary>
    public static class AssemblyLoader
    {
        /// <summary>
        /// Carga el ensamblado con el nombre de archivo indicado desde el directorio de la aplicación.
        /// </summary>
        /// <param name="fileName">Nombre del archivo del ensamblado (por ejemplo Renlaza.QUAMELIO.dll).</param>
        /// <returns>El ensamblado; si el archivo no existe, el ensamblado en el que se compilan todos los productos.</returns>
        public static Assembly Load(string fileName)
        {
            string name = Path.GetFileNameWithoutExtension(fileName);

            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (string.Equals(assembly.GetName().Name, name, StringComparison.OrdinalIgnoreCase))
                    return assembly;
            }

            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            return File.Exists(path) ? Assembly.LoadFrom(path) : typeof(AssemblyLoader).Assembly;
        }
    }
}
