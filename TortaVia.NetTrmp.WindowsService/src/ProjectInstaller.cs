/*
 * Installs and removes the Windows service from the running executable, and starts and stops it.
 * The designer setup runs it under LocalService with automatic start. Install checks for an
 * existing service of the same name, uninstalls it if found, installs through AssemblyInstaller on
 * the current executable, then starts it. Every step uses MainServiceInstaller.ServiceName. That
 * is why the constructor's name override must come before any of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;

namespace TortaVia.NetTrmp.WindowsService
{
    /// <summary>
    /// RunInstaller(true) lets the AssemblyInstaller run against this executable to find this class
    /// and apply its child installers.
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : System.Configuration.Install.Installer
    {
        public ProjectInstaller()
        {
            InitializeComponent();

            #region _重设服务名称_
            // This runs after InitializeComponent, so a non-blank setting replaces
            // "TortaVia.NetTrmp.Service" and matches the name MainService uses.
            var serviceName = System.Configuration.ConfigurationManager.AppSettings["ServiceName"];
            if (!string.IsNullOrWhiteSpace(serviceName))
                MainServiceInstaller.ServiceName = serviceName.Trim();
            #endregion
        }


        public void Install()
        {
            if (IsServiceExisted())
                UnInstall();

            InstallService();
            ServiceStart();
        }
        public void UnInstall()
        {
            ServiceStop();
            UninstallService();
        }




        private bool IsServiceExisted()
        {
            var services = ServiceController.GetServices();
            // Every installed service is checked, and names are compared without regard to case,
            // the way Windows treats service names.
            return services.Any(o => o.ServiceName.Equals(MainServiceInstaller.ServiceName, StringComparison.OrdinalIgnoreCase));
        }

        private void InstallService()
        {
            using (AssemblyInstaller inst = new AssemblyInstaller())
            {
                inst.UseNewContext = true; //这行代码不能省略，用于卸载服务
                // This points the installer at the running executable, so the installers it runs
                // are the ones declared in this assembly.
                inst.Path = Process.GetCurrentProcess().MainModule.FileName;
                // The same state dictionary is passed to Install and then to Commit, so Commit
                // sees what Install recorded.
                System.Collections.IDictionary savedState = new Hashtable();

                inst.Install(savedState);
                inst.Commit(savedState);
            }
        }
        private void UninstallService()
        {
            using (AssemblyInstaller inst = new AssemblyInstaller())
            {
                inst.UseNewContext = true; //这行代码不能省略，用于卸载服务
                inst.Path = Process.GetCurrentProcess().MainModule.FileName;

                inst.Uninstall(null);
            }
        }

        private void ServiceStart()
        {
            using (ServiceController control = new ServiceController(MainServiceInstaller.ServiceName))
            {
                // Only a stopped service is started; other states, such as a pending start, are
                // left as they are, and the call does not wait for Running.
                if (control.Status == ServiceControllerStatus.Stopped)
                {
                    control.Start();
                }
            }
        }
        private void ServiceStop()
        {
            // UnInstall expects the service to exist: reading Status for an unknown name throws
            // InvalidOperationException before anything is removed.
            using (ServiceController control = new ServiceController(MainServiceInstaller.ServiceName))
            {
                // Only a running service is stopped, and uninstall goes on once it has reached the
                // stopped state.
                if (control.Status == ServiceControllerStatus.Running)
                {
                    control.Stop();
                    control.WaitForStatus(ServiceControllerStatus.Stopped);
                }
            }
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
            this.MainServiceProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            this.MainServiceInstaller = new System.ServiceProcess.ServiceInstaller();
            // 
            // MainServiceProcessInstaller
            // 
            this.MainServiceProcessInstaller.Account = System.ServiceProcess.ServiceAccount.LocalService;
            this.MainServiceProcessInstaller.Password = null;
            this.MainServiceProcessInstaller.Username = null;
            // 
            // MainServiceInstaller
            // 
            this.MainServiceInstaller.DisplayName = "示例公司NetTrmp服务";
            this.MainServiceInstaller.ServiceName = "TortaVia.NetTrmp.Service";
            this.MainServiceInstaller.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.MainServiceProcessInstaller,
            this.MainServiceInstaller});

        }

        #endregion

        /// <summary>
        /// This sets the account the installed service runs under, here LocalService with no
        /// credentials.
        /// </summary>
        private ServiceProcessInstaller MainServiceProcessInstaller;
        /// <summary>
        /// Its ServiceName is the single name used to check, start, stop and remove the service.
        /// </summary>
        private ServiceInstaller MainServiceInstaller;
        private System.ComponentModel.IContainer components = null;
    }
}
