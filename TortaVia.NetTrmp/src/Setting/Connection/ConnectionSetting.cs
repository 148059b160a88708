/*
 * Groups the connection settings found under one base folder. The constructor gives each setting
 * object a fixed file name in that folder, and Database points at a subfolder of per-item database
 * settings. MessageQueue is the exception: it is read from MessageQueue.json on every access
 * instead of being built once.
 */
using TortaVia.MessageQueue.RabbitMessageQueue;
using TortaVia.NetTrmp.Setting.Connection.DataBase;
using System.IO;

namespace TortaVia.NetTrmp.Setting.Connection
{
    public class ConnectionSetting
    {
        public ConnectionSetting(string baseFloder)
        {
            BaseFloder = baseFloder;
            MainDatabase = new MainDatabaseConnection(Path.Combine(BaseFloder, "MainDatabase.json"));
            LogDatabase = new LogDatabaseConnection(Path.Combine(BaseFloder, "LogDatabase.json"));
            Database = new SameSettingDirectory<DataBase.Setting>(Path.Combine(BaseFloder, "Database"));
            Memcached = new MemcachedConnection(Path.Combine(BaseFloder, "Memcached.json"));
            ServiceUrl = new ServiceUrlSetting(Path.Combine(BaseFloder, "ServiceUrl.json"));
            NetTrmp40 = new NetTrmp40Setting(Path.Combine(BaseFloder, "NetTrmp40.json"));
            EmailUrlSetting = new EmailUrlSetting(Path.Combine(BaseFloder, "EmailConfig.json"));
            SmsSetting = new SmsSetting(Path.Combine(BaseFloder, "SmsConfig.json"));
            // The file name here does not follow the property name, so keep the two apart when
            // renaming.
            DRANODEXFinancialSetting = new DRANODEXFinancialSetting(Path.Combine(BaseFloder, "DranodexTraveConfig.json"));
        }

        public NetTrmp40Setting NetTrmp40 { get; }

        public MainDatabaseConnection MainDatabase { get; }

        public LogDatabaseConnection LogDatabase { get; }

        public SameSettingDirectory<DataBase.Setting> Database { get; }

        public MemcachedConnection Memcached { get; }

        public ServiceUrlSetting ServiceUrl { get; }

        public EmailUrlSetting EmailUrlSetting { get; }

        public SmsSetting SmsSetting { get; }

        public DRANODEXFinancialSetting DRANODEXFinancialSetting { get; }

        public RabbitSetting MessageQueue
        {
            get
            {
                // Runs ReadJsonSetting on each get, so repeated reads repeat the file read;
                // callers that need it often should hold the result.
                string settingPath = Path.Combine(BaseFloder, "MessageQueue.json");
                return NetTrmpSetting.ReadJsonSetting<RabbitSetting>(settingPath);
            }
        }

        /// <summary>
        /// Kept only so that MessageQueue can build its path when it is read.
        /// </summary>
        private string BaseFloder { get; }
    }
}
