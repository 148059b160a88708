using System;
using System.IO;
using NetTrmp40Api;
using TortaVia.NetTrmp;
using Xunit;

namespace TortaVia.NetTrmp40.Tests
{
    /// <summary>
    /// Starts the platform as an APP server from the service's settings, and the 4.0 API stand-in
    /// at the address NetTrmp40.json names.
    /// </summary>
    public class EnvironmentFixture : IDisposable
    {
        public EnvironmentFixture()
        {
            NetTrmpEnvironment.Start(new PlatformEnvironmentSetting
            {
                PlatformType = PlatformTypeEnum.APPServer,
                ConfigFloder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings")
            });
            Api = new NetTrmp40ApiServer(NetTrmpEnvironment.Setting.Connection.NetTrmp40.ApiUrl.Port);
        }

        public NetTrmp40ApiServer Api { get; }

        public void Dispose() => Api.Dispose();
    }

    [CollectionDefinition("environment")]
    public class EnvironmentCollection : ICollectionFixture<EnvironmentFixture> { }
}
