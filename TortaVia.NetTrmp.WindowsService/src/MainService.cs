/*
 * Runs as a Windows service that starts the NetTrmp platform environment and then checks the
 * out-of-process cache with a write and a read-back. On start it resolves the configured settings
 * folder against the executable's folder. It passes the NetTrmp libraries found beside the
 * executable as module names. Stop ends the environment. A ServiceName app setting overrides the
 * designer default, and Start lets a console run the same startup path.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using TortaVia.Cache;
using TortaVia.Logger;

namespace TortaVia.NetTrmp.WindowsService
{
    public class MainService : ServiceBase
    {
        private System.ComponentModel.IContainer components = null;

        public MainService()
        {
            InitializeComponent();

            #region _重设服务名称_
            // This runs after InitializeComponent, so a non-blank ServiceName setting replaces
            // "MainService", trimmed; a missing or blank setting keeps the default.
            var serviceName = System.Configuration.ConfigurationManager.AppSettings["ServiceName"];
            if (!string.IsNullOrWhiteSpace(serviceName))
                this.ServiceName = serviceName.Trim();
            #endregion
        }

        protected override void OnStart(string[] args)
        {
            #region //启动平台环境
            // This is the folder holding the executing assembly, with no trailing separator, so it
            // is used both as a base for relative paths and as the folder searched for libraries.
            var exceFloder = Util.GetExceFloder();

            var platformSettingFloder = System.Configuration.ConfigurationManager.AppSettings["PlatformSettingFloder"];
            if (string.IsNullOrWhiteSpace(platformSettingFloder))
                throw new ConfigurationErrorsException("未读取到有效的平台设定位置【PlatformSettingFloder】");

            // A relative setting is taken from the executable's folder and normalised; for
            // example, a folder of C:\svc with a setting of ..\cfg becomes C:\svc\..\cfg and then
            // C:\cfg.
            if (!Path.IsPathRooted(platformSettingFloder))
            {
                platformSettingFloder = Path.Combine(exceFloder, platformSettingFloder);
                platformSettingFloder = Path.GetFullPath(platformSettingFloder);
            }
            // A missing folder aborts startup with an exception, so OnStart fails instead of
            // starting the platform without settings.
            if (!Directory.Exists(platformSettingFloder))
                throw new DirectoryNotFoundException($"路径【{platformSettingFloder}】未找到！");

            // The libraries named TortaVia.NetTrmp.*.dll next to the executable are passed to the
            // platform as module names, without extension, and TortaVia.NetTrmp for its log cleaner.
            var files = Directory.GetFiles(exceFloder, "TortaVia.NetTrmp.*.dll");

            var setting = new PlatformEnvironmentSetting()
            {
                PlatformType = PlatformTypeEnum.DkzyServer,
                ConfigFloder = platformSettingFloder,
                AssemblyNameArray = files.Select(p => Path.GetFileNameWithoutExtension(p)).Concat(new[] { "TortaVia.NetTrmp" }).ToArray()
            };
            // The cache check below reads NetTrmpEnvironment.OutProcessCache and Logger, so it
            // must stay after this call.
            NetTrmpEnvironment.Start(setting);
            #endregion

            #region //memcached检测
            // When no out-of-process cache is present (null), the check is skipped.
            if (NetTrmpEnvironment.OutProcessCache != null)
            {
                //如果能正常存取Session，则证明memcached可以正常运转
                var key = "TortaVia.NetTrmp.WindowsService.TestKey";
                NetTrmpEnvironment.OutProcessCache.Insert(key, key);
                // The value is read back as a string; a null or different value only logs an
                // error, and startup still completes without throwing.
                if (key != NetTrmpEnvironment.OutProcessCache.Get(key) as string)
                {
                    NetTrmpEnvironment.Logger.Error("########### memcached 检查异常，请确认是否正常运行！！！ ###########");
                }
            }
            #endregion
        }

        //将启动过程剥离出来的方法，这样就可以控制台点击运行了，当然平常是这样的。
        public void Start()
        {
            // OnStart never reads args, so passing null is harmless.
            OnStart(null);
        }

        protected override void OnStop()
        {
            // This releases what NetTrmpEnvironment.Start set up; a restarted service goes through
            // OnStart again.
            NetTrmpEnvironment.End();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.ServiceName = "MainService";
        }

        #endregion
    }
}
