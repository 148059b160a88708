/*
 * Database settings in three levels. Setting reads DS, UID, PWD, DATABASE and a token from its
 * JSON file, along with a MoudleConnection dictionary of per-module overrides, and each module can
 * hold per-period overrides. A lookup goes Setting, then module, then period. At each level, blank
 * fields are filled from the level above, and a missing module or period falls back to the level
 * above.
 */
using Microsoft.Extensions.Configuration;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.Setting.Connection.DataBase
{
    public class MoudleSetting : IClassicSQLConnection
    {
        public string DS { set; get; }

        public string UID { set; get; }

        public string PWD { set; get; }

        public string DATABASE { set; get; }

        public List<PeriodSetting> PeriodDB { set; get; }

        public IClassicSQLConnection GetByPeriod(int value)
        {
            // With no period list, the module's own values are used.
            if (PeriodDB == null) return this;
            // Find returns the first match, so if ids repeat, the first entry wins.
            var period = PeriodDB.Find(a => a.Id == value);
            if (period == null) return this;

            period.DS = string.IsNullOrWhiteSpace(period.DS) ? DS : period.DS;
            period.UID = string.IsNullOrWhiteSpace(period.UID) ? UID : period.UID;
            period.PWD = string.IsNullOrWhiteSpace(period.PWD) ? PWD : period.PWD;
            period.DATABASE = string.IsNullOrWhiteSpace(period.DATABASE) ? DATABASE : period.DATABASE;
            return period;
        }
    }

    public class PeriodSetting : IClassicSQLConnection
    {
        public int Id { set; get; }

        public string DS { set; get; }

        public string UID { set; get; }

        public string PWD { set; get; }

        public string DATABASE { set; get; }
    }

    public class Setting : SameSettingItem, IClassicSQLConnection
    {
        public string CustomerToken => Configuration.GetValue<string>("CustomerToken");

        public string DS => Configuration.GetValue<string>("DS");

        public string UID => Configuration.GetValue<string>("UID");

        public string PWD => Configuration.GetValue<string>("PWD");

        public string DATABASE => Configuration.GetValue<string>("DATABASE");

        /// <summary>
        /// Binds a new dictionary from configuration on every access, so filling fields in place
        /// below changes only the objects of that one call and never later lookups.
        /// </summary>
        private Dictionary<string, MoudleSetting> MoudleConnection => Configuration.GetSection("MoudleConnection").Get<Dictionary<string, MoudleSetting>>();

        protected override void BindingConfig(IConfigurationBuilder builder, string path, bool optional)
        {
            // reloadOnChange is true, and the properties read Configuration each time, so a
            // reloaded file shows on the next read.
            builder.AddJsonFile(path, optional, true);
        }

        public IClassicSQLConnection GetSettingByMoudle(string moudle)
        {
            var moudleSetting = FindMoudle(moudle);
            // An unknown or null module returns this Setting, so the caller always gets a
            // connection.
            if (moudleSetting == null) return this;
            moudleSetting.DS = string.IsNullOrWhiteSpace(moudleSetting.DS) ? DS : moudleSetting.DS;
            moudleSetting.UID = string.IsNullOrWhiteSpace(moudleSetting.UID) ? UID : moudleSetting.UID;
            moudleSetting.PWD = string.IsNullOrWhiteSpace(moudleSetting.PWD) ? PWD : moudleSetting.PWD;
            moudleSetting.DATABASE = string.IsNullOrWhiteSpace(moudleSetting.DATABASE) ? DATABASE : moudleSetting.DATABASE;
            return moudleSetting;
        }

        public IClassicSQLConnection GetSettingByMoudleAndPeriod(string moudle, int? period)
        {
            if (!period.HasValue) return GetSettingByMoudle(moudle);
            var moudleSetting = FindMoudle(moudle);
            // An unknown module returns this Setting and ignores the period.
            if (moudleSetting == null) return this;
            moudleSetting.DS = string.IsNullOrWhiteSpace(moudleSetting.DS) ? DS : moudleSetting.DS;
            moudleSetting.UID = string.IsNullOrWhiteSpace(moudleSetting.UID) ? UID : moudleSetting.UID;
            moudleSetting.PWD = string.IsNullOrWhiteSpace(moudleSetting.PWD) ? PWD : moudleSetting.PWD;
            moudleSetting.DATABASE = string.IsNullOrWhiteSpace(moudleSetting.DATABASE) ? DATABASE : moudleSetting.DATABASE;
            // The module is filled first, so a period inherits through it. For example, with
            // Setting DS "s1", module DS blank and period DS blank, the period gets "s1".
            return moudleSetting.GetByPeriod(period.Value);
        }

        private MoudleSetting FindMoudle(string moudle)
        {
            var connections = MoudleConnection;
            // Returning early avoids TryGetValue with a null key, which throws
            // ArgumentNullException.
            if (connections == null || moudle == null) return null;
            // Module names are looked up with the dictionary's default comparer. A key that is not
            // found leaves moudleSetting null.
            connections.TryGetValue(moudle, out MoudleSetting moudleSetting);
            return moudleSetting;
        }
    }
}
