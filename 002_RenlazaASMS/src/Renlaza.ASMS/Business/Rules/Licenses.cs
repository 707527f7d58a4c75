using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Entities;
using UserInfo = Renlaza.ASMS.Entities.UserInfo;
using Renlaza.Common.Exceptions;
using SettingInfo = Renlaza.ASMS.Entities.SettingInfo;

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// Licencias del producto: registro de la licencia firmada por el fabricante para esta maquina, su informacion,
    /// los especialistas nombrados en ella y sus sesiones. Cada licencia se verifica (firma, maquina) cada vez que se lee.
    /// Las licencias, sus usuarios y sus sesiones se guardan como configuraciones.
    /// </summary>
    public class Licenses : ILicenses
    {
        #region Miembros

        /// <summary>
        /// Llave de la configuracion que guarda una licencia registrada
        /// </summary>
        private const string LicenseKey = "License";

        /// <summary>
        /// Prefijo de la llave de las configuraciones que nombran a un usuario en una licencia
        /// </summary>
        private const string UserKey = "LicenseUser.";

        /// <summary>
        /// Prefijo de la llave de las configuraciones que guardan una sesion de una licencia
        /// </summary>
        private const string SessionKey = "LicenseSession.";

        /// <summary>
        /// Llave publica RSA (formato XML) con la que el fabricante firma las licencias.
        /// No esta en el repositorio: mientras falte, ninguna licencia se verifica ni se puede registrar.
        /// </summary>
        private static readonly string VendorPublicKey = null;

        /// <summary>
        /// Contexto de datos
        /// </summary>
        private readonly BaseContext context;

        /// <summary>
        /// Modulo de configuraciones
        /// </summary>
        private readonly Lazy<SettingDAO> lazyModuleSetting;

        /// <summary>
        /// Modulo de usuarios
        /// </summary>
        private readonly Lazy<IUser> lazyModuleUser;

        /// <summary>
        /// Modulo de configuraciones
        /// </summary>
        private SettingDAO moduleSetting { get { return this.lazyModuleSetting.Value; } }

        /// <summary>
        /// Modulo de usuarios
        /// </summary>
        private IUser moduleUser { get { return this.lazyModuleUser.Value; } }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_context">Contexto de datos</param>
        /// <param name="_lazyModuleSetting">Modulo de configuraciones</param>
        /// <param name="_lazyModuleUser">Modulo de usuarios</param>
        public Licenses(BaseContext _context, Lazy<SettingDAO> _lazyModuleSetting, Lazy<IUser> _lazyModuleUser)
        {
            this.context = _context;
            this.lazyModuleSetting = _lazyModuleSetting;
            this.lazyModuleUser = _lazyModuleUser;
        }

        #endregion

        #region Licencias

        /// <summary>
        /// Registra una licencia: debe venir firmada por el fabricante, para la llave de esta maquina, sin vencer
        /// </summary>
        /// <param name="license">Archivo de licencia (XML firmado)</param>
        /// <returns>True si la licencia quedo registrada</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public bool Register(Stream license)
        {
            var document = new XmlDocument { PreserveWhitespace = true };
            try
            {
                document.Load(license);
            }
            catch (XmlException)
            {
                return false;
            }

            var description = Describe(document);
            ApplicationCode application;
            if (description == null || description.ExpiryDate < DateTime.Today || !Enum.TryParse(description.Product, out application))
            {
                return false;
            }

            this.moduleSetting.Add(new SettingInfo { AppCode = application, Key = LicenseKey, Description = description.LicenseType, Value = document.OuterXml });
            return true;
        }

        /// <summary>
        /// Escribe la llave de esta maquina, que el fabricante firma en la licencia
        /// </summary>
        /// <param name="output">Destino</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void GetMachineKey(Stream output)
        {
            var key = Encoding.UTF8.GetBytes(MachineKey());
            output.Write(key, 0, key.Length);
            output.Flush();
        }

        /// <summary>
        /// Lista las licencias registradas de una aplicacion que se verifican
        /// </summary>
        /// <param name="applicationId">Aplicacion</param>
        /// <returns>Licencias</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<LicenseDescription> ListInfo(ApplicationCode applicationId)
        {
            return this.moduleSetting.List(x => x.Key == LicenseKey && x.AppCode == applicationId)
                .Select(Describe)
                .Where(x => x != null)
                .ToList();
        }

        /// <summary>
        /// Obtiene una licencia registrada, si se verifica
        /// </summary>
        /// <param name="Id">Identificador de la licencia</param>
        /// <returns>Licencia, o null</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public LicenseDescription GetInfo(int Id)
        {
            var setting = this.moduleSetting.GetObject(Id);
            return setting != null && setting.Key == LicenseKey ? Describe(setting) : null;
        }

        #endregion

        #region Sesiones

        /// <summary>
        /// Lista las sesiones de una licencia
        /// </summary>
        /// <param name="licenseId">Licencia</param>
        /// <returns>Sesiones</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<SessionLicenseInfo> ListSessions(int licenseId)
        {
            var key = SessionKey + licenseId;
            return this.moduleSetting.List(x => x.Key == key)
                .Select(x => new SessionLicenseInfo { Id = x.Id, LicenseId = licenseId, UserId = int.Parse(x.Value) })
                .ToList();
        }

        /// <summary>
        /// Cierra las sesiones de un usuario en todas las licencias
        /// </summary>
        /// <param name="userId">Usuario</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void DeleteSession(int userId)
        {
            var value = userId.ToString();
            foreach (var session in this.moduleSetting.List(x => x.Key.StartsWith(SessionKey) && x.Value == value))
            {
                this.moduleSetting.Delete(session);
            }
        }

        #endregion

        #region Usuarios

        /// <summary>
        /// Nombra un usuario en una licencia vigente, mientras la licencia tenga cupo de usuarios nombrados
        /// </summary>
        /// <param name="licenseId">Licencia</param>
        /// <param name="userId">Usuario</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void AddUser(int licenseId, int userId)
        {
            var license = this.GetInfo(licenseId);
            if (license == null || !license.IsActive)
            {
                throw new InvalidOperationException("The license is not valid.");
            }

            var users = this.ListUserIds(licenseId);
            if (users.Contains(userId))
            {
                return;
            }
            if (users.Count >= license.NamedUsers)
            {
                throw new InvalidOperationException("The license has no named users left.");
            }
            this.moduleSetting.Add(new SettingInfo { AppCode = ApplicationCode.Main, Key = UserKey + licenseId, Value = userId.ToString() });
        }

        /// <summary>
        /// Quita un usuario de una licencia
        /// </summary>
        /// <param name="licenseId">Licencia</param>
        /// <param name="userId">Usuario</param>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public void DeleteUser(int licenseId, int userId)
        {
            var key = UserKey + licenseId;
            var value = userId.ToString();
            foreach (var user in this.moduleSetting.List(x => x.Key == key && x.Value == value))
            {
                this.moduleSetting.Delete(user);
            }
        }

        /// <summary>
        /// Lista los especialistas nombrados en una licencia; con licencia 0, todos los especialistas
        /// </summary>
        /// <param name="licenseId">Licencia, o 0</param>
        /// <returns>Especialistas</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<UserInfo> ListAllSpecialistbyLicense(int licenseId)
        {
            return licenseId > 0
                ? this.moduleUser.ListAllSpecialistbyIds(this.ListUserIds(licenseId).ToArray())
                : this.moduleUser.ListAllSpecialist();
        }

        /// <summary>
        /// Busca los especialistas que no estan nombrados en una licencia
        /// </summary>
        /// <param name="filter">Texto a buscar</param>
        /// <param name="licenseId">Licencia</param>
        /// <returns>Especialistas</returns>
        [ExceptionCallHandler(PolicyType.BusinessComponent)]
        public List<UserInfo> SearchSpecialistnoLicense(string filter, int licenseId)
        {
            return this.moduleUser.SearchAllSpecialistnoIds(filter, this.ListUserIds(licenseId).ToArray());
        }

        #endregion

        #region Funciones auxiliares

        /// <summary>
        /// Usuarios nombrados en una licencia
        /// </summary>
        /// <param name="licenseId">Licencia</param>
        /// <returns>Identificadores de los usuarios</returns>
        private List<int> ListUserIds(int licenseId)
        {
            var key = UserKey + licenseId;
            return this.moduleSetting.List(x => x.Key == key).Select(x => int.Parse(x.Value)).ToList();
        }

        /// <summary>
        /// Lee una licencia registrada, si se verifica
        /// </summary>
        /// <param name="setting">Configuracion que la guarda</param>
        /// <returns>Licencia, o null</returns>
        private static LicenseDescription Describe(SettingInfo setting)
        {
            var document = new XmlDocument { PreserveWhitespace = true };
            document.LoadXml(setting.Value);
            var description = Describe(document);
            if (description != null)
            {
                description.Id = setting.Id;
            }
            return description;
        }

        /// <summary>
        /// Lee una licencia si su firma es la del fabricante y su llave de maquina la de esta maquina
        /// </summary>
        /// <param name="document">Licencia</param>
        /// <returns>Licencia, o null si no se verifica</returns>
        private static LicenseDescription Describe(XmlDocument document)
        {
            var signature = document.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl).OfType<XmlElement>().FirstOrDefault();
            if (VendorPublicKey == null || signature == null || Text(document, "MachineKey") != MachineKey())
            {
                return null;
            }
            using (var key = new RSACryptoServiceProvider())
            {
                key.FromXmlString(VendorPublicKey);
                var signed = new SignedXml(document);
                signed.LoadXml(signature);
                if (!signed.CheckSignature(key))
                {
                    return null;
                }
            }

            var description = new LicenseDescription
            {
                Product = Text(document, "Product"),
                LicenseType = Text(document, "LicenseType"),
                ExpiryDate = DateTime.Parse(Text(document, "ExpiryDate"), CultureInfo.InvariantCulture),
                ConcurrentUsersNumber = int.Parse(Text(document, "ConcurrentUsersNumber") ?? "0"),
                NamedUsers = int.Parse(Text(document, "NamedUsers") ?? "0"),
                DeviceNumber = int.Parse(Text(document, "DeviceNumber") ?? "0"),
                CompanyName = Text(document, "CompanyName"),
                HasIncidents = Text(document, "HasIncidents") == "true",
                HasProblems = Text(document, "HasProblems") == "true",
                HasChanges = Text(document, "HasChanges") == "true",
                HasServiceCalls = Text(document, "HasServiceCalls") == "true",
                HasKnowledge = Text(document, "HasKnowledge") == "true",
                HasAssets = Text(document, "HasAssets") == "true",
                HasServiceLevel = Text(document, "HasServiceLevel") == "true",
                HasServiceCatalog = Text(document, "HasServiceCatalog") == "true",
                HasServicePortfolio = Text(document, "HasServicePortfolio") == "true",
                HasFinancial = Text(document, "HasFinancial") == "true",
                HasRelease = Text(document, "HasRelease") == "true",
                HasEvent = Text(document, "HasEvent") == "true"
            };
            description.IsActive = description.ExpiryDate >= DateTime.Today;
            return description;
        }

        /// <summary>
        /// Texto de un elemento de la licencia
        /// </summary>
        /// <param name="document">Licencia</param>
        /// <param name="name">Nombre del elemento</param>
        /// <returns>Texto, o null si no esta</returns>
        private static string Text(XmlDocument document, string name)
        {
            var element = document.DocumentElement == null ? null : document.DocumentElement[name];
            return element == null ? null : element.InnerText.Trim();
        }

        /// <summary>
        /// Llave de esta maquina: SHA-256 del nombre de la maquina y de las direcciones fisicas de sus interfaces de red
        /// </summary>
        /// <returns>Llave en hexadecimal</returns>
        private static string MachineKey()
        {
            var addresses = NetworkInterface.GetAllNetworkInterfaces()
                .Where(x => x.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(x => x.GetPhysicalAddress().ToString())
                .Where(x => x.Length > 0)
                .OrderBy(x => x, StringComparer.Ordinal);
            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + string.Join("|", addresses)));
                return string.Concat(hash.Select(x => x.ToString("X2")));
            }
        }

        #endregion
    }
}
