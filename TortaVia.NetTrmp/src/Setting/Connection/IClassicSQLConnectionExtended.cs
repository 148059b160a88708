/*
 * Turns an IClassicSQLConnection into a SqlClient connection string, decoding the stored user and
 * password first. Inherited lets one connection fall back to another field by field. The wrapper
 * holds both sources and reads them on each property access, so it builds no snapshot.
 */
using System.Data.SqlClient;
using System.Text;

namespace TortaVia.NetTrmp.Setting.Connection
{
    public static class IClassicSQLConnectionExtended
    {
        public static string GetConnectionString(this IClassicSQLConnection connection)
        {
            // UID is stored Base64-encoded as UTF-8. PWD goes through Base64 and then
            // DeEnCode.Decode, so plain values in the files will not decode correctly.
            string uid = TortaVia.Utility.EnDeCryption.Base64.Decode(connection.UID, Encoding.UTF8);
            string pwd = TortaVia.Utility.EnDeCryption.DeEnCode.Decode(TortaVia.Utility.EnDeCryption.Base64.Decode(connection.PWD, Encoding.UTF8));
            // Fixed options: pooling, SQL login rather than integrated security, no encryption, a
            // trusted server certificate and a 60-second connect timeout.
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = connection.DS,
                UserID = uid,
                Password = pwd,
                InitialCatalog = connection.DATABASE,
                Pooling = true,
                IntegratedSecurity = false,
                TrustServerCertificate = true,
                Encrypt = false,
                ConnectTimeout = 60
            };
            return builder.ToString();
        }

        public static IClassicSQLConnection Inherited(this IClassicSQLConnection connection, IClassicSQLConnection inherited)
        {
            return new SConnection(connection, inherited);
        }

        private class SConnection : IClassicSQLConnection
        {
            public SConnection(IClassicSQLConnection connection, IClassicSQLConnection inherited)
            {
                Connection = connection;
                Inherited = inherited;
            }

            /// <summary>
            /// A null Connection or a blank field takes the inherited value, and if both are
            /// missing the result is null. For example, DS "" with an inherited DS "db1" gives
            /// "db1".
            /// </summary>
            public string DS => string.IsNullOrWhiteSpace(Connection?.DS) ? Inherited?.DS : Connection.DS;

            public string UID => string.IsNullOrWhiteSpace(Connection?.UID) ? Inherited?.UID : Connection.UID;

            public string PWD => string.IsNullOrWhiteSpace(Connection?.PWD) ? Inherited?.PWD : Connection.PWD;

            public string DATABASE => string.IsNullOrWhiteSpace(Connection?.DATABASE) ? Inherited?.DATABASE : Connection.DATABASE;

            public IClassicSQLConnection Connection { get; }

            public IClassicSQLConnection Inherited { get; }
        }
    }
}
