using System;
using System.Security.Cryptography;
using System.Text;

namespace Vista.SystemManager
{
    /// <summary>
    /// The frame password. It is kept with the frame's other settings in the system config file,
    /// as a salted hash, never as the password itself.
    /// </summary>
    public partial class SystemMgr
    {
        /// <summary>Whether the frame password has been set up, and whether clients must give it.</summary>
        public virtual (bool isConfigured, bool isEnabled) GetSecuritySettings()
        {
            var config = ConfigFile;
            if (config == null)
                return (false, false);
            return (config.IsSecurityConfigured, config.IsAuthenticationEnabled);
        }

        /// <summary>True when the password matches the stored one, or when no password is required.</summary>
        public virtual bool Authenticate(string password)
        {
            var config = ConfigFile;
            if (config == null || !config.IsSecurityConfigured || !config.IsAuthenticationEnabled)
                return true;
            return passwordMatches(config.PasswordHash, password);
        }

        /// <summary>
        /// Stores whether a password is required and, when newPassword is given, the new password.
        /// Once security is configured, currentPassword must match the stored one; otherwise nothing
        /// changes and false is returned.
        /// </summary>
        public virtual bool SetSecuritySettings(string currentPassword, bool isAuthenticationEnabled, string newPassword)
        {
            var config = ConfigFile;
            if (config == null)
                return false;

            if (config.IsSecurityConfigured && !string.IsNullOrEmpty(config.PasswordHash)
                && !passwordMatches(config.PasswordHash, currentPassword))
                return false;

            if (!string.IsNullOrEmpty(newPassword))
                config.PasswordHash = hashPassword(newPassword);

            // A password cannot be required before one has been stored.
            config.IsAuthenticationEnabled = isAuthenticationEnabled && !string.IsNullOrEmpty(config.PasswordHash);
            config.IsSecurityConfigured = true;
            SaveConfigFile();
            return true;
        }

        /// <summary>Forgets the password and the security choice, so they are set up anew.</summary>
        public virtual void ResetSecuritySettings()
        {
            var config = ConfigFile;
            if (config == null)
                return;
            config.PasswordHash = string.Empty;
            config.IsAuthenticationEnabled = false;
            config.IsSecurityConfigured = false;
            SaveConfigFile();
        }

        private static string hashPassword(string password)
        {
            byte[] salt = new byte[16];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(salt);
            return Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(hash(salt, password));
        }

        private static bool passwordMatches(string stored, string password)
        {
            if (string.IsNullOrEmpty(stored) || password == null)
                return false;
            string[] parts = stored.Split(':');
            if (parts.Length != 2)
                return false;
            byte[] expected = Convert.FromBase64String(parts[1]);
            byte[] actual = hash(Convert.FromBase64String(parts[0]), password);
            if (expected.Length != actual.Length)
                return false;
            int diff = 0;
            for (int i = 0; i < expected.Length; i++)
                diff |= expected[i] ^ actual[i];
            return diff == 0;
        }

        private static byte[] hash(byte[] salt, string password)
        {
            byte[] text = Encoding.UTF8.GetBytes(password);
            byte[] data = new byte[salt.Length + text.Length];
            Buffer.BlockCopy(salt, 0, data, 0, salt.Length);
            Buffer.BlockCopy(text, 0, data, salt.Length, text.Length);
            using (var sha = SHA256.Create())
                return sha.ComputeHash(data);
        }
    }
}
