namespace IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration.Database
{
    public class ConnectionStringKeyValuePair
    {
        public ConnectionStringKeyValuePair(string key, object value)
        {
            Key = key;
            Value = value;
            IsKeyTypeKnown = ConnectionStringKeyUtils.TryFromString(key, out var keyType);
            KeyType = keyType;
        }

        public string Key { get; }

        public object Value { get; }

        public bool IsKeyTypeKnown { get; }

        /// <summary>
        /// Meaningful only when IsKeyTypeKnown.
        /// </summary>
        public ConnectionStringKeyType KeyType { get; }
    }
}
