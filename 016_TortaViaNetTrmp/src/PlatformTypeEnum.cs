namespace TortaVia.NetTrmp
{
    /// <summary>
    /// The kind of host process.
    /// </summary>
    public enum PlatformTypeEnum
    {
        Main = 0,
        WindowsService = 1,
    }
}
