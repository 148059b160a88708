/*
 * Platform kinds with explicit integer values from 0 to 5.
 */
namespace TortaVia.NetTrmp
{
    public enum PlatformTypeEnum
    {
        Main = 0,
        WindowsService = 1,
        InPlant = 2,
        MiddlePort = 3,
        APPServer = 4,
        DkzyServer = 5,
    }
}
