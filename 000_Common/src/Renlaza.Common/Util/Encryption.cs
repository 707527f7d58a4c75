using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;

namespace Renlaza.Common.Util
{
    /// <summary>
    /// Cifrado simetrico (AES) de textos. La clave se deriva de la llave recibida o, si es null, de la llave
    /// de la aplicacion (setting EncryptionKey); el vector de inicializacion se deriva de la misma llave, de modo que un texto
    /// cifrado con la misma llave da siempre el mismo resultado (Base64).
    /// </summary>
    public static class Encryption
    {
        /// <summary>
        /// Llave de la aplicacion (setting EncryptionKey del archivo de configuracion del programa)
        /// </summary>
        private static readonly string ApplicationKey = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["EncryptionKey"]?.Value;

        /// <summary>
        /// Sal fija para derivar clave y vector
        /// </summary>
        private static readonly byte[] Salt = Encoding.UTF8.GetBytes("Renlaza.Salt");

        /// <summary>
        /// Cifra un texto con la llave de la aplicacion.
        /// </summary>
        /// <param name="text">Texto</param>
        /// <returns>Texto cifrado en Base64</returns>
        public static string Encrypt(string text)
        {
            return Encrypt(text, null);
        }

        /// <summary>
        /// Cifra un texto.
        /// </summary>
        /// <param name="text">Texto</param>
        /// <param name="key">Llave (null: la de la aplicacion)</param>
        /// <returns>Texto cifrado en Base64</returns>
        public static string Encrypt(string text, string key)
        {
            if (text == null)
            {
                return null;
            }
            using (Aes aes = CreateAes(key))
            using (ICryptoTransform transform = aes.CreateEncryptor())
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// Descifra un texto cifrado con la llave de la aplicacion.
        /// </summary>
        /// <param name="text">Texto cifrado en Base64</param>
        /// <returns>Texto</returns>
        public static string Decrypt(string text)
        {
            return Decrypt(text, null);
        }

        /// <summary>
        /// Descifra un texto.
        /// </summary>
        /// <param name="text">Texto cifrado en Base64</param>
        /// <param name="key">Llave (null: la de la aplicacion)</param>
        /// <returns>Texto</returns>
        public static string Decrypt(string text, string key)
        {
            if (text == null)
            {
                return null;
            }
            using (Aes aes = CreateAes(key))
            using (ICryptoTransform transform = aes.CreateDecryptor())
            {
                byte[] data = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// Crea el algoritmo con la clave y el vector derivados de la llave.
        /// </summary>
        /// <param name="key">Llave (null: la de la aplicacion)</param>
        /// <returns>Algoritmo AES</returns>
        private static Aes CreateAes(string key)
        {
            using (var derive = new Rfc2898DeriveBytes(key ?? ApplicationKey, Salt, 1000))
            {
                Aes aes = Aes.Create();
                aes.Key = derive.GetBytes(32);
                aes.IV = derive.GetBytes(16);
                return aes;
            }
        }
    }
}
