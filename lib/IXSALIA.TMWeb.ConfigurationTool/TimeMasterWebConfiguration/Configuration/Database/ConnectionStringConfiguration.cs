using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration.Database
{
    /// <summary>
    /// The backend's SQL Server connection string; it enumerates its entries under SqlClient's
    /// canonical key names.
    /// </summary>
    public class ConnectionStringConfiguration : IEnumerable<ConnectionStringKeyValuePair>
    {
        private SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();

        /// <summary>
        /// The keys a connection string edited field by field holds.
        /// </summary>
        public static IEnumerable<ConnectionStringKeyType> RequiredKeys { get; } = new[]
        {
            ConnectionStringKeyType.DataSource,
            ConnectionStringKeyType.InitialCatalog,
            ConnectionStringKeyType.IntegratedSecurity,
            ConnectionStringKeyType.UserId,
            ConnectionStringKeyType.Password,
        };

        /// <summary>
        /// The setter throws on text that does not parse and then keeps the old value.
        /// </summary>
        public string ConnectionString
        {
            get => builder.ConnectionString;
            set => builder = new SqlConnectionStringBuilder(value);
        }

        public string DataSource => GetString(ConnectionStringKeyType.DataSource);

        public string InitialCatalog => GetString(ConnectionStringKeyType.InitialCatalog);

        public string UserId => GetString(ConnectionStringKeyType.UserId);

        public string Password => GetString(ConnectionStringKeyType.Password);

        public bool IntegratedSecurity => builder.IntegratedSecurity;

        private string GetString(ConnectionStringKeyType key)
        {
            string name = ConnectionStringKeyUtils.ToString(key);
            return builder.ShouldSerialize(name) ? builder[name] as string : null;
        }

        public IEnumerator<ConnectionStringKeyValuePair> GetEnumerator()
        {
            return builder.Keys.Cast<string>()
                .Where(builder.ShouldSerialize)
                .Select(key => new ConnectionStringKeyValuePair(key, builder[key]))
                .ToList()
                .GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
