/*
 * Decides whether a set of connection string key types counts as the default input form or as
 * direct input, and gives the key types each form lets the user edit. InvestigateInputType
 * compares the given keys against the default combinations, and GetAllowedKeyTypesForInputType
 * maps the chosen form back to its editable key list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration.Database;
using ConnectionStringKeyType = IXSALIA.TMWeb.ConfigurationTool.TimeMasterWebConfiguration.Configuration.Database.ConnectionStringKeyType;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.ViewModel.EditConnectionString {
    public static class ConnectionStringKeyTypeUtils {
        private static readonly IEnumerable<ConnectionStringKeyType> allowedKeyTypesForDefaultInputType =
            ConnectionStringConfiguration.RequiredKeys;

        private static readonly IEnumerable<ConnectionStringKeyType> allowedKeyTypesForDirectInputType = ConnectionStringKeyTypeUtilsBase.KeyTypes;

        /// <summary>
        /// Each inner collection is one key combination that makes a connection string count as
        /// Default, so adding another combination here widens what is treated as Default.
        /// </summary>
        private static readonly IEnumerable<IEnumerable<ConnectionStringKeyType>>
            combinationsForDefaultInputType = new[] {ConnectionStringConfiguration.RequiredKeys};

        public static ConnectionStringInputType InvestigateInputType(IEnumerable<ConnectionStringKeyType> connectionStringKeyTypes) {
            CheckUtils.EnsureNotNull(connectionStringKeyTypes);

            // The first combination for which AreContainingSameElements holds returns Default; if
            // none does, the result is Direct.
            foreach (var combination in combinationsForDefaultInputType) {
                if (connectionStringKeyTypes.AreContainingSameElements(combination)) {
                    return ConnectionStringInputType.Default;
                }
            }

            return ConnectionStringInputType.Direct;
        }

        public static IEnumerable<ConnectionStringKeyType> GetAllowedKeyTypesForInputType(
            ConnectionStringInputType inputType) {
            switch (inputType) {
                case ConnectionStringInputType.Default:
                    return allowedKeyTypesForDefaultInputType;
                case ConnectionStringInputType.Direct:
                    return allowedKeyTypesForDirectInputType;
                default:
                    // Only the two declared input types are handled, so any other enum value, such
                    // as one cast from an integer, throws.
                    throw new ArgumentOutOfRangeException(nameof(inputType), inputType, null);
            }
        }
    }
}
