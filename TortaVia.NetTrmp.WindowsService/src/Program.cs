/*
 * Chooses a mode from the first command-line argument, compared without regard to case. No
 * argument runs the Windows service, and -install or -i and -uninstall or -u drive
 * ProjectInstaller. -test starts MainService in the console. Any other argument falls through and
 * the program exits.
 */
using System;
using System.ServiceProcess;

namespace TortaVia.NetTrmp.WindowsService
{
    static class Program
    {
        static void Main(string[] args)
        {
            if (args == null || args.Length == 0)
            {
                //启动服务
                ServiceBase.Run(new MainService());
            }
            else if (args[0].Equals("-install", StringComparison.OrdinalIgnoreCase)
                || args[0].Equals("-i", StringComparison.OrdinalIgnoreCase))
            {
                // Install removes a service of the same name first, then installs and starts it.
                new ProjectInstaller().Install();
            }
            else if (args[0].Equals("-uninstall", StringComparison.OrdinalIgnoreCase)
                || args[0].Equals("-u", StringComparison.OrdinalIgnoreCase))
            {
                // Uninstall stops the service if it is running, then removes it.
                new ProjectInstaller().UnInstall();
            }
            else if (args[0].Equals("-test", StringComparison.OrdinalIgnoreCase))
            {
                //启动服务，重命名OnStart为Start，用于控制台测试
                new MainService().Start();
                // Keeps the console process alive in test mode, because the platform runs on
                // background threads; end it with Ctrl+C.
                while (true)
                {
                    System.Threading.Thread.Sleep(100000);
                }
            }
        }
    }
}
