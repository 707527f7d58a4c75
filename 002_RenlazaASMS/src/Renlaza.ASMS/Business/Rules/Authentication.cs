/*
 * Implements the authentication business rules: password changes and resets, editing a user's
 * profile, and managing LDAP authentication providers with their sync configuration. Each
 * collaborator arrives as a Lazy and is resolved on first use through its private property, while
 * the membership provider is created by the class itself. An LDAP provider is stored in two parts,
 * an auth provider record in moduleProvider and an LDAP configuration in moduleLdap keyed by the
 * provider id, so Add, Update, Get and Delete each touch both. The default provider id is kept in
 * settings and cached in _defaultProviderId. RememberPassword and ChangeResetPassword work as a
 * pair around an encrypted token.
 */
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Entities;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Interfaces;
using Renlaza.Common.Security;
using Renlaza.Common.Util;
using System;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;
using System.Linq;
using System.Web;
using ISetting = Renlaza.Common.Interfaces.ISetting;

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// Clase que permite el manejo de la autenticacion deacceso a la aplicación
    /// </summary>
    public class Authentication : IAuthentication
    {
        /// <summary>
        /// Referencia al modulo de email 
        /// </summary>
        private readonly Lazy<IMail> lazyModuleMail;
        /// <summary>
        /// Referencia al modulo de ldap
        /// </summary>
        private readonly Lazy<ILdapConfiguration> lazyModuleLdap;
        /// <summary>
        /// Referencia al modulo de importar usuario
        /// </summary>
        private readonly Lazy<IUserImporter> lazyModuleUserImporter;
        /// <summary>
        /// Referencia al modulo de proveedor de autenticacion
        /// </summary>
        private readonly Lazy<IAuthProvider> lazyModuleProvider;
        /// <summary>
        /// Referencia al modulo de settings
        /// </summary>
        private readonly Lazy<ISetting> lazyModulSetting;
        /// <summary>
        /// Referencia al modulo de QUAMELIO de usuarios
        /// </summary>
        private readonly Lazy<Renlaza.Common.Interfaces.IUser> lazyModuleUser;
        /// <summary>
        /// Referencia al modulo de usuarios
        /// </summary>
        private readonly Lazy<Renlaza.ASMS.Interfaces.IUser> lazyModuleSMSUser;

        /// <summary>
        /// Referencia al modulo de email 
        /// </summary>
        private IMail moduleMail { get { return lazyModuleMail.Value; } }
        /// <summary>
        /// Referencia al modulo de ldap
        /// </summary>
        private ILdapConfiguration moduleLdap { get { return lazyModuleLdap.Value; } }
        /// <summary>
        /// Referencia al modulo de importar usuario
        /// </summary>
        private IUserImporter moduleUserImporter { get { return lazyModuleUserImporter.Value; } }
        /// <summary>
        /// Referencia al modulo de proveedor de autenticacion
        /// </summary>
        private IAuthProvider moduleProvider { get { return lazyModuleProvider.Value; } }
        /// <summary>
        /// Referencia al modulo de settings
        /// </summary>
        private ISetting moduleSetting { get { return lazyModulSetting.Value; } }
        /// <summary>
        /// Referencia al modulo de usuarios
        /// </summary>
        private Renlaza.Common.Interfaces.IUser moduleUser { get { return lazyModuleUser.Value; } }
        /// <summary>
        /// Referencia al modulo de usuarios
        /// </summary>
        private Renlaza.ASMS.Interfaces.IUser moduleSMSUser { get { return lazyModuleSMSUser.Value; } }
        /// <summary>
        /// Referencia al modulo de membership
        /// </summary>
        private readonly Lazy<RenlazaMembershipProvider> lazyModuleMembership = new Lazy<RenlazaMembershipProvider>(() => new RenlazaMembershipProvider());
        /// <summary>
        /// Referencia al modulo de membership
        /// </summary>
        private RenlazaMembershipProvider moduleMembership { get { return lazyModuleMembership.Value; } }

        /// <summary>
        /// Proveedor de autenticacion por defecto
        /// </summary>
        private int? _defaultProviderId = null;

        /// <summary>
        /// Obtiene or setea el proveedor de autenticacion por defecto
        /// </summary>
        private int DefaultProviderId
        {
            get
            {
                // The setting is read only while the cache is empty.
                if (!_defaultProviderId.HasValue)
                {
                    _defaultProviderId = moduleSetting.GetValue<int?>("DefaultProvider");
                }
                // A missing setting falls back to 0, and because 0 is then cached the setting is
                // not read again for the life of this instance.
                if (!_defaultProviderId.HasValue)
                {
                    _defaultProviderId = 0;
                }

                return _defaultProviderId.Value;
            }
            set
            {
                // The setting is written before the cache, so if SetValue throws the cached value
                // stays unchanged.
                moduleSetting.SetValue<int?>("DefaultProvider", ApplicationCode.ServiceManagement, value);
                _defaultProviderId = value;
            }
        }

        /// <summary>
        /// inicializa la clase authentication
        /// </summary>
        public Authentication(
            Lazy<IMail> _lazyModuleMail,
            Lazy<ILdapConfiguration> _lazyModuleLdap,
            Lazy<IAuthProvider> _lazyModuleProvider,
            Lazy<ISetting> _lazyModulSetting,
            Lazy<Renlaza.Common.Interfaces.IUser> _lazyModuleUser,
            Lazy<Renlaza.ASMS.Interfaces.IUser> _lazyModuleSMSUser,
            Lazy<IUserImporter> _lazyModuleUserImporter)
        {
            // Only the Lazy wrappers are stored here; none of the modules is created until a
            // method first uses it.
            lazyModuleMail = _lazyModuleMail;
            lazyModuleLdap = _lazyModuleLdap;
            lazyModuleProvider = _lazyModuleProvider;
            lazyModulSetting = _lazyModulSetting;
            lazyModuleUser = _lazyModuleUser;
            lazyModuleSMSUser = _lazyModuleSMSUser;
            lazyModuleUserImporter = _lazyModuleUserImporter;
        }

        /// <summary>
        /// Actualiza la password de un usuario  con el proceso de ciframiento 
        /// </summary>
        /// <param name="userId">Id del usuario</param>
        /// <param name="password">Nueva password</param>
        /// <param name="oldPassword">Contraseña antigua</param>
        /// <returns>True si fue actualizado correctamente</returns>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public bool UpdateUserPassword(int userId, string password, string oldPassword)
        {
            bool isReset = false;

            // Looks the user up through the membership provider to get the login name that
            // ChangePassword needs.
            var user = moduleMembership.GetUser(userId);

            if (user != null)
            {
                // The old password is handed to the membership provider along with the new one;
                // the result is whatever ChangePassword reports.
                isReset = moduleMembership.ChangePassword(user.Name, 0, oldPassword, password);
            }

            // False when no user has this id.
            return isReset;
        }

        /// <summary>
        /// Actualiza la password de un usuario  con el proceso de ciframiento 
        /// </summary>
        /// <param name="userId">Id del usuario</param>
        /// <param name="password">Nueva password</param>
        /// <returns>True si fue actualizado correctamente</returns>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public bool UpdateUserPassword(int userId, string password)
        {
            bool isReset = false;

            // Unlike the three-argument overload, this path goes through the common user module
            // and takes no old password.
            var user = moduleUser.Get(userId);
            if (user != null)
            {
                user = moduleUser.Update(user, password);
                // Set to true whenever the user exists; the object returned by Update is not
                // inspected.
                isReset = true;
            }

            return isReset;
        }

        /// <summary>
        /// Actualiza por defecto un usuario del sistema
        /// </summary>
        /// <param name="item">User info</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public void UpdateUser(Renlaza.ASMS.Entities.UserInfo item)
        {
            // The ASMS entity is copied onto the common user record, so only the five fields below
            // change and the rest of the stored record is kept.
            Renlaza.Common.Entities.UserInfo user = moduleUser.Get(item.Id);
            if (user != null)
            {
                user.Name = item.Name;
                user.Mobil = item.Mobil;
                user.Email = item.Email;
                user.Picture = item.Picture;
                user.TimeZone = item.TimeZone;
                // Update returns the saved record, whose Id is then used for the culture call.
                user = moduleUser.Update(user);

                // Culture is stored by its own call after the profile update, so a failure here
                // leaves the profile already saved.
                moduleUser.SetUserCultureName(user.Id, item.CultureName);
            }
        }

        /// <summary>
        /// Lista todos los servidores de configuración
        /// </summary>
        /// <returns>Servidores de configuración</returns>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<LdapInfo> ListServers()
        {
            var list = new List<LdapInfo>();
            // Every provider is listed regardless of authentication type, and DefaultProvider is
            // left unset; List applies the LDAP filter and the default flag.
            foreach (var item in moduleProvider.Get())
            {
                var server = new LdapInfo()
                {
                    Id = item.Id,
                    Name = item.Name,
                    Server = item.Server,
                };

                list.Add(server);
            }

            return list;
        }

        /// <summary>
        /// Metodo que permite el envio de una nueva contraseña temporal y un enlace para que el usuario cambie su contraseña
        /// </summary>
        /// <param name="userName">Login de usuario a resetear la contraseña</param>
        /// <returns>True si el mensaje se envio correctamente</returns>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public bool RememberPassword(string userName)
        {
            bool result = false;

            var user = moduleSMSUser.GetbyUserName(userName);
            // Nothing is reset unless the user exists, is active and has an email address; in
            // every other case the method returns false.
            if (user != null && !string.IsNullOrEmpty(user.Email) && user.IsActive)
            {
                var templates = moduleMail.GetDefaultTemplate(RenlazaType.Specialist);

                var defaultMailAccount = moduleMail.GetDefaultServer(ApplicationCode.SpecialistPortal);

                // Template and account are fetched before the password is reset, so a missing
                // template, account or mail leaves the user's password untouched.
                if (templates != null && defaultMailAccount != null)
                {
                    var mail = moduleMail.GetMail(templates, defaultMailAccount);
                    if (mail != null)
                    {
                        // The password is reset only once a mail object exists to deliver it.
                        var newPassword = moduleMembership.ResetPassword(userName);
                        // The token is the user name and the new password joined by a pipe,
                        // encrypted and then URL-encoded so it can sit in a query string;
                        // ChangeResetPassword decodes it.
                        string urlEncoderString = HttpUtility.UrlEncode(Encryption.Encrypt(userName + "|" + newPassword));
                        var passwordUrl = moduleSetting.GetValue<string>("PasswordUrl", ApplicationCode.SpecialistPortal);

                        mail.Receiver = user.Email.Trim();
                        mail.Subject = Generic.ReplaceText(user, mail.Subject, "User", null, null);
                        mail.Body = Generic.ReplaceText(user, mail.Body, "User", null, null);
                        // Placeholders are filled in the template first, then {{url}} is replaced
                        // with the reset link, PasswordUrl followed by ?token= and the encoded
                        // token.
                        mail.Body = mail.Body.Replace("{{url}}", passwordUrl + "?token=" + urlEncoderString);
                        mail.Category = "PASSWORD";

                        // The result becomes true after SendMail returns; any exception from
                        // sending propagates out of this method.
                        moduleMail.SendMail(mail);

                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Cambia la password del usuario  utilizando un token generado en el constructor de la operacion
        /// </summary>
        /// <param name="accesToken">Password encriptada con la identificacion del usuario adicionada</param>
        /// <param name="newPassword">Nueva contraseña del usuario</param>
        /// <returns>True si el usuario fue actualizado correctamente</returns>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public bool ChangeResetPassword(string accesToken, string newPassword)
        {
            bool isUpdate = false;
            // The token is decrypted directly, without URL decoding.
            string valuesDecrypt = Encryption.Decrypt(accesToken);
            var username = valuesDecrypt.Split('|');
            // A token without a pipe is rejected and the method returns false.
            if (username.Length > 1)
            {
                var newUsername = username[0];
                // Only the first segment is treated as the user name and its prefix is removed
                // from the whole string, so a password containing a pipe survives: ana|x|y yields
                // user ana and password x|y.
                var newOldPassword = valuesDecrypt.Replace(newUsername + "|", "");
                // The decoded temporary password is passed as the old password so the membership
                // provider can verify it before setting the new one.
                isUpdate = moduleMembership.ChangeResetPassword(newUsername, null, newOldPassword, newPassword);
            }

            return isUpdate;
        }

        #region LDAP

        /// <summary>
        /// Metodo que permite obtener los valores de los campos de los LDAP
        /// </summary>
        /// <param name="ldapConfigInfo">Configuracion LDAP</param>
        /// <param name="type">Tipo de campo del LDAP</param>
        /// <returns>Campo del Ldap</returns>
        private string GetFieldMapping(LdapConfigurationInfo ldapConfigInfo, LdapFieldType type)
        {
            // A null configuration, a null field list or no entry of the requested type all lead
            // to an empty string; with duplicate entries the first one wins.
            var field = (ldapConfigInfo != null && ldapConfigInfo.FieldsList != null) ? ldapConfigInfo.FieldsList.FirstOrDefault(f => f.RenlazaFieldName == type) : null;

            if (field == null)
            {
                return "";
            }

            return field.LdapFieldName;
        }

        /// <summary>
        /// Obtiene la lista de campos del ldap
        /// </summary>
        /// <param name="item">Ldapinfo</param>
        /// <returns>la lista de campos</returns>
        private List<LdapFieldInfo> GetFields(LdapInfo item)
        {
            // Builds one mapping per LDAP field type from the flat LdapInfo; Get reverses this
            // with GetFieldMapping, so every new field type must be added in both places.
            List<LdapFieldInfo> list = new List<LdapFieldInfo>()
            {
                new LdapFieldInfo()
                {
                    // The ExternalId type is paired with item.LDAPId, and Get reads LDAPId back
                    // from this entry.
                    RenlazaFieldName = LdapFieldType.ExternalId,
                    LdapFieldName = item.LDAPId
                },
                new LdapFieldInfo()
                {
                    RenlazaFieldName = LdapFieldType.UserName,
                    LdapFieldName = item.UserName
                },
                new LdapFieldInfo()
                {
                    RenlazaFieldName = LdapFieldType.Email,
                    LdapFieldName = item.Email
                },
                new LdapFieldInfo()
                {
                    RenlazaFieldName = LdapFieldType.NameField,
                    LdapFieldName = item.NameField
                },
                new LdapFieldInfo()
                {
                    RenlazaFieldName = LdapFieldType.ImmediateBoss,
                    LdapFieldName = item.ImmediateBoss
                },
                new LdapFieldInfo()
                {
                    RenlazaFieldName = LdapFieldType.Identification,
                    LdapFieldName = item.Identification
                },
                new LdapFieldInfo()
                {
                    RenlazaFieldName = LdapFieldType.Department,
                    LdapFieldName = item.Department
                },
                new LdapFieldInfo()
                {
                    RenlazaFieldName = LdapFieldType.Position,
                    LdapFieldName = item.Position
                },
                new LdapFieldInfo()
                {
                    RenlazaFieldName = LdapFieldType.PhoneNumber,
                    LdapFieldName = item.PhoneNumber
                },
                new LdapFieldInfo()
                {
                    RenlazaFieldName = LdapFieldType.OfficePhoneNumber,
                    LdapFieldName = item.OfficePhoneNumber
                },
                new LdapFieldInfo()
                {
                    RenlazaFieldName = LdapFieldType.OfficePhoneNumber2,
                    LdapFieldName = item.OfficePhoneNumber2
                },
                new LdapFieldInfo()
                {
                    RenlazaFieldName = LdapFieldType.FaxNumber,
                    LdapFieldName = item.FaxNumber
                },
                new LdapFieldInfo()
                {
                    RenlazaFieldName = LdapFieldType.MobileNumber,
                    LdapFieldName = item.MobileNumber
                },
                new LdapFieldInfo()
                {
                    RenlazaFieldName = LdapFieldType.DepartmentNode,
                    LdapFieldName = item.Department
                },
                new LdapFieldInfo()
                {
                    RenlazaFieldName = LdapFieldType.Company,
                    LdapFieldName = item.Company
                },
                new LdapFieldInfo()
                {
                    RenlazaFieldName = LdapFieldType.CountryCode,
                    LdapFieldName = item.CountryCode
                },
                new LdapFieldInfo
                {
                    RenlazaFieldName = LdapFieldType.City,
                    LdapFieldName = item.City
                },
                new LdapFieldInfo()
                {
                    RenlazaFieldName = LdapFieldType.Address,
                    LdapFieldName = item.Address
                },
                new LdapFieldInfo()
                {
                    RenlazaFieldName = LdapFieldType.OfficeLocation,
                    LdapFieldName = item.OfficeLocation
                },
                new LdapFieldInfo()
                {
                    RenlazaFieldName = LdapFieldType.GroupName,
                    LdapFieldName = item.GroupName
                },
            };

            return list;
        }

        /// <summary>
        /// Asigna las opciones del ldap info
        /// </summary>
        /// <param name="item">Informacion del LDAP</param>
        /// <param name="options">configuracion del ldap</param>
        private void SetOptions(LdapInfo item, LdapMappingOptionsInfo options)
        {
            // Filters and bind user are always overwritten from the item, while page size 100 and
            // group hierarchy are fixed values.
            options.LdapFilterUser = item.UserFilter;
            options.LdapFilterGroup = item.GroupFilter;
            options.LdapUser = item.User;
            options.PageSize = 100;
            options.AddGroupHierarchy = true;
            // A blank password leaves any stored bind password in place, so on Update an edit form
            // that leaves the password empty does not erase it.
            if (!string.IsNullOrWhiteSpace(item.Password))
            {
                options.LdapPassword = item.Password;
            }
        }

        /// <summary>
        /// Lista todos los proveedores LDAP del sistema
        /// </summary>
        /// <returns>Lista de proveedores LDAP del sistema </returns>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public List<LdapInfo> List()
        {
            var list = new List<LdapInfo>();
            // Only providers whose type is LDAP are returned.
            foreach (var item in moduleProvider.Get().Where(p => p.AuthType == AuthenticationType.LDAP).ToList())
            {
                var server = new LdapInfo()
                {
                    Id = item.Id,
                    Name = item.Name,
                    Server = item.Server,
                    DefaultProvider = (DefaultProviderId == item.Id) ? true : false,
                };

                list.Add(server);
            }

            return list;
        }

        /// <summary>
        /// Obtiene la informacion de un proveedor LDAP de acuerdo a un id
        /// </summary>
        /// <param name="id">Identificador del proveedor LDAP</param>
        /// <returns>Informacion del proveedor LDAP</returns>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public LdapInfo Get(int id)
        {
            // Returns null when no provider has this id.
            LdapInfo item = null;
            var provider = moduleProvider.Get(id);

            if (provider != null)
            {
                item = new LdapInfo()
                {
                    Id = provider.Id,
                    Name = provider.Name,
                    Server = provider.Server,
                    AuthType = (AuthType?)(provider.Settings == null ? 0 : (int)provider.Settings.AuthType),
                    DefaultProvider = (DefaultProviderId == provider.Id) ? true : false,
                };

                // Only the first configuration for the provider is used; without one, the item
                // carries just the provider fields.
                var config = moduleLdap.GetConfig(provider.Id).FirstOrDefault();
                if (config != null)
                {
                    // The bind password read here is what SetOptions keeps when an update comes
                    // back with a blank password.
                    if (config.Options != null)
                    {
                        item.User = config.Options.LdapUser;
                        item.Password = config.Options.LdapPassword;
                        item.UserFilter = config.Options.LdapFilterUser;
                        item.GroupFilter = config.Options.LdapFilterGroup;
                    }
                    item.Address = GetFieldMapping(config, LdapFieldType.Address);
                    item.City = GetFieldMapping(config, LdapFieldType.City);
                    item.Company = GetFieldMapping(config, LdapFieldType.Company);
                    item.CountryCode = GetFieldMapping(config, LdapFieldType.CountryCode);
                    // Department is read from the DepartmentNode entry, which GetFields fills from
                    // item.Department.
                    item.Department = GetFieldMapping(config, LdapFieldType.DepartmentNode);
                    item.Email = GetFieldMapping(config, LdapFieldType.Email);
                    item.FaxNumber = GetFieldMapping(config, LdapFieldType.FaxNumber);
                    item.Identification = GetFieldMapping(config, LdapFieldType.Identification);
                    item.ImmediateBoss = GetFieldMapping(config, LdapFieldType.ImmediateBoss);
                    item.LDAPId = GetFieldMapping(config, LdapFieldType.ExternalId);
                    item.MobileNumber = GetFieldMapping(config, LdapFieldType.MobileNumber);
                    item.NameField = GetFieldMapping(config, LdapFieldType.NameField);
                    item.OfficeLocation = GetFieldMapping(config, LdapFieldType.OfficeLocation);
                    item.OfficePhoneNumber = GetFieldMapping(config, LdapFieldType.OfficePhoneNumber);
                    item.OfficePhoneNumber2 = GetFieldMapping(config, LdapFieldType.OfficePhoneNumber2);
                    item.PhoneNumber = GetFieldMapping(config, LdapFieldType.PhoneNumber);
                    item.Position = GetFieldMapping(config, LdapFieldType.Position);
                    item.UserName = GetFieldMapping(config, LdapFieldType.UserName);
                    item.GroupName = GetFieldMapping(config, LdapFieldType.GroupName);
                    item.ScheduleId = config.ScheduleId;
                    item.Schedule = config.Schedule;
                }
            }

            return item;
        }

        /// <summary>
        /// Metodo que permite probar una configuracion LDAP
        /// </summary>
        /// <param name="id">ID de la configuracion LDAP</param>
        /// <returns>True si la configuracion es exitosa</returns>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public bool Test(int id)
        {
            // Returns false when the provider or its configuration is missing.
            bool result = false;
            var provider = moduleProvider.Get(id);

            if (provider != null)
            {
                var config = moduleLdap.GetConfig(provider.Id).FirstOrDefault();

                if (config != null)
                {
                    // Any exception from the connection test is swallowed and reported as false,
                    // so the caller cannot tell an error from a failed test.
                    try
                    {
                        result = moduleUserImporter.TestConfig(provider, config);

                    }
                    catch (System.Exception)
                    {
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Adiciona un proveedor LDAP
        /// </summary>
        /// <param name="item">datos correspondientes al proveedor LDAP</param>
        /// <returns>Id del proveedor</returns>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public int Add(LdapInfo item)
        {
            // New LDAP providers always start enabled with three allowed invalid password
            // attempts, and a missing AuthType defaults to Anonymous.
            var provider = new AuthProviderInfo()
            {
                Name = item.Name,
                Server = item.Server,
                AuthType = AuthenticationType.LDAP,
                Settings = new LdapSettingInfo
                {
                    AuthType = item.AuthType ?? AuthType.Anonymous,
                    ServerName = item.Server
                },
                MaxInvalidPasswordAttempt = 3,
                Enabled = true
            };

            // The provider is created first because the configuration needs its generated Id as
            // LdapId.
            provider = moduleProvider.Create(provider);

            // A false flag leaves the stored default unchanged.
            if (item.DefaultProvider)
            {
                DefaultProviderId = provider.Id;
            }

            var config = new LdapConfigurationInfo()
            {
                LdapId = provider.Id,
                IsActive = true,
                FieldsList = GetFields(item),
                NodeList = new List<ImportedGroupInfo>(),
            };

            // When a schedule is given it gets a fixed name, empty description, task id and the
            // Main application code, and its Id is copied to ScheduleId; a null schedule leaves
            // ScheduleId unset.
            if (item.Schedule != null)
            {
                item.Schedule.Name = "LDAP Sync Schedule";
                item.Schedule.Description = "";
                item.Schedule.TaskId = 1;
                item.Schedule.ApplicationId = ApplicationCode.Main;
                config.ScheduleId = item.Schedule.Id;
            }
            config.Schedule = item.Schedule;
          
            // On a new configuration Options is always null, so fresh options are built here.
            var option = config.Options ?? new LdapMappingOptionsInfo();
            SetOptions(item, option);
            config.Options = option;

            config = moduleLdap.Create(config);

            // The result of creating the configuration is not checked; the caller only receives
            // the provider id.
            return provider.Id;
        }

        /// <summary>
        /// Actualiza un proveedor LDAP
        /// </summary>
        /// <param name="item">datos correspondientes al proveedor LDAP</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public void Update(LdapInfo item)
        {
            // The provider record is rebuilt entirely from the item, so type, settings, attempt
            // limit and enabled state are reset to the same values Add uses.
            var provider = new AuthProviderInfo()
            {
                Id = item.Id,
                Name = item.Name,
                Server = item.Server,
                AuthType = AuthenticationType.LDAP,
                Settings = new LdapSettingInfo
                {
                    AuthType = item.AuthType ?? AuthType.Anonymous,
                    ServerName = item.Server
                },
                MaxInvalidPasswordAttempt = 3,
                Enabled = true
            };

            provider = moduleProvider.Update(provider);

            if (item.DefaultProvider)
            {
                DefaultProviderId = provider.Id;
            }

            // An existing configuration is updated in place; if none exists one is created below
            // with this provider id.
            var config = moduleLdap.GetConfig(provider.Id).FirstOrDefault();

            bool update = true;

            if (config == null)
            {
                update = false;
                config = new LdapConfigurationInfo() { LdapId = provider.Id };
            }

            config.IsActive = true;
            config.FieldsList = GetFields(item);
            // Imported group nodes are cleared on every update.
            config.NodeList = new List<ImportedGroupInfo>();

            if (item.Schedule != null)
            {
                item.Schedule.Name = "LDAP Sync Schedule";
                item.Schedule.Description = "";
                item.Schedule.TaskId = 1;
                item.Schedule.ApplicationId = ApplicationCode.Main;
                config.ScheduleId = item.Schedule.Id;
            }
            config.Schedule = item.Schedule;

            // Reusing existing options lets SetOptions keep the stored bind password when the
            // item's password is blank.
            var option = config.Options ?? new LdapMappingOptionsInfo();
            SetOptions(item, option);
            config.Options = option;

            if (update)
            {
                config = moduleLdap.Update(config);
            }
            else
            {
                config = moduleLdap.Create(config);
            }
        }

        /// <summary>
        /// Elimina el LDAP del sistema
        /// </summary>
        /// <param name="id">identificador del proveedor LDAP</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public void Delete(int id)
        {
            // The configuration is removed before the provider; with no configuration only the
            // provider is deleted.
            var config = moduleLdap.GetConfig(id).FirstOrDefault();
            if (config != null)
            {
                moduleLdap.Delete(config.Id);
            }

            moduleProvider.Delete(id);
        }

        #endregion LDAP
    }
}
