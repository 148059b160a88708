/*
 * Reads the NetTrmp40 JSON file: ApiUrl is converted to a Uri, and the MessageQueue section is
 * assembled into a RabbitSetting.
 */
using TortaVia.MessageQueue.RabbitMessageQueue;
using Microsoft.Extensions.Configuration;
using System;

namespace TortaVia.NetTrmp.Setting.Connection
{
    public class NetTrmp40Setting : JsonSettingBase
    {
        public NetTrmp40Setting(string path) : base(path)
        {
        }

        //菜单导航地址
        public Uri ApiUrl => Configuration.GetValue<Uri>("ApiUrl");

        public RabbitSetting MessageQueue
        {
            get
            {
                var section = Configuration.GetSection("MessageQueue");
                // A new RabbitSetting is built on every read. A missing Port gives 0, because
                // GetValue<int> returns the default, and missing strings give null.
                return new RabbitSetting(
                    section.GetValue<string>("HostName"),
                    section.GetValue<int>("Port"),
                    section.GetValue<string>("UserName"),
                    section.GetValue<string>("Password"),
                    section.GetValue<string>("VirtualHost")
                    );
            }
        }
    }
}
