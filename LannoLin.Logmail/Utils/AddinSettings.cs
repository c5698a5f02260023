using System.Configuration;

namespace LannoLin.Logmail.Utils
{
    /// <summary>
    /// The add-in's settings, read from its own configuration file (LannoLin.Logmail.dll.config),
    /// since the mail client's configuration does not hold them.
    /// </summary>
    public static class AddinSettings
    {
        private static string serviceAddress;

        /// <summary>
        /// Where the Galbemex Business mail-log service listens.
        /// </summary>
        public static string ServiceAddress
        {
            get { return serviceAddress ?? (serviceAddress = Read("MailLogServiceAddress")); }
            set { serviceAddress = value; }
        }

        private static string Read(string key)
        {
            var configuration = ConfigurationManager.OpenExeConfiguration(typeof(AddinSettings).Assembly.Location);
            var setting = configuration.AppSettings.Settings[key];
            return setting == null ? null : setting.Value;
        }
    }
}
