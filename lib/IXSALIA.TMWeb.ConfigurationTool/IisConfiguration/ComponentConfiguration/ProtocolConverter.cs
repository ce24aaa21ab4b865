/*
 * Maps the Protocol enum to the lowercase scheme names used for IIS bindings, the same names
 * IisSite compares against.
 */
using System;
using IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Configuration;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.ComponentConfiguration
{
    public static class ProtocolConverter
    {
        /// <summary>
        /// The protocol as IIS bindings and addresses name it.
        /// </summary>
        public static string ConvertToProtocolString(Protocol protocol)
        {
            switch (protocol)
            {
                case Protocol.Http:
                    return "http";
                case Protocol.Https:
                    return "https";
                default:
                    // A value outside the two members, such as a cast integer, is rejected rather
                    // than turned into a binding with an unknown protocol.
                    throw new ArgumentOutOfRangeException(nameof(protocol), protocol, null);
            }
        }
    }
}
