/*
 * Turns the JSON object of the service's info reply into a ServiceInfo. Create reads each property
 * by name, ignoring case, and the setters are private, so Create is the only way the properties
 * get values. A missing text property gives null. UTC is read without a null check, so a reply
 * lacking it throws instead of defaulting.
 */
using Newtonsoft.Json.Linq;
using System;

namespace TELNORO.Mobile.Infrastructure.Synchronization
{
    /// <summary>
    /// What the service reports at api/system/info. UTC is the service's offset from UTC in
    /// minutes, the unit of TELNORO_DBS_DATABASEINFO.SERVER_TIMEZONE.
    /// </summary>
    public class ServiceInfo
    {
        public string ProductServiceName { get; private set; }
        public string ProductName { get; private set; }
        public string ProductCode { get; private set; }
        public string BNVersion { get; private set; }
        public string ProductVersion { get; private set; }
        public string MinimumProductVersion { get; private set; }
        public string BuildVersion { get; private set; }
        public string DbId { get; private set; }
        /// <summary>
        /// MobileDistributor subtracts the database's offset from this one, e.g. a service at 480
        /// and a database at 420 give a shift of 60 minutes.
        /// </summary>
        public int UTC { get; private set; }

        /// <summary>
        /// Names match in any case, as Utilities checks them before calling this.
        /// </summary>
        public static ServiceInfo Create(JObject result)
        {
            // A UTC value that cannot convert to int, such as null JSON or non-numeric text, makes
            // the cast throw.
            return new ServiceInfo
            {
                ProductServiceName = (string)result.Property("ProductServiceName", StringComparison.OrdinalIgnoreCase)?.Value,
                ProductName = (string)result.Property("ProductName", StringComparison.OrdinalIgnoreCase)?.Value,
                ProductCode = (string)result.Property("ProductCode", StringComparison.OrdinalIgnoreCase)?.Value,
                BNVersion = (string)result.Property("BNVersion", StringComparison.OrdinalIgnoreCase)?.Value,
                ProductVersion = (string)result.Property("ProductVersion", StringComparison.OrdinalIgnoreCase)?.Value,
                MinimumProductVersion = (string)result.Property("MinimumProductVersion", StringComparison.OrdinalIgnoreCase)?.Value,
                BuildVersion = (string)result.Property("BuildVersion", StringComparison.OrdinalIgnoreCase)?.Value,
                DbId = (string)result.Property("DbId", StringComparison.OrdinalIgnoreCase)?.Value,
                UTC = (int)result.Property("UTC", StringComparison.OrdinalIgnoreCase).Value
            };
        }
    }
}
