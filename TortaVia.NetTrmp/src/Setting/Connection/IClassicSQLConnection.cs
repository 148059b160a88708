/*
 * The data source, user, password and database read by GetConnectionString.
 */
namespace TortaVia.NetTrmp.Setting.Connection
{
    public interface IClassicSQLConnection
    {
        string DS { get; }

        string UID { get; }

        string PWD { get; }

        string DATABASE { get; }
    }
}
