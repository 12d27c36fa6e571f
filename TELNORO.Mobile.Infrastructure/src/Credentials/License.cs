/*
 * Loads and checks the license stored in TELNORO_LICENSE for a product and database id, and tells
 * whether an expiry warning is due.
 */
using System;
using System.Linq;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Mobile.Infrastructure;
using TELNORO.Mobile.Infrastructure.Application;
using TELNORO.Mobile.Infrastructure.Models;
using Replicator.Resource.DbClient;

namespace TELNORO.Mobile.Infrastructure.Credentials
{
    public static class License
    {
        public static LICENSE Verify(IDbConnection connection, string product_code, string db_id, DateTime now)
        {
            // Codes are compared upper-cased, and only a non-deleted row is used.
            var telnoro_license = connection.ExecuteQuery<TELNORO_LICENSE>("SELECT * FROM TELNORO_LICENSE WHERE REC_DELETED = 0 AND PRODUCT_CODE = @P0 AND DB_ID = @P1 LIMIT 1", product_code.ToUpper(), db_id.ToUpper()).FirstOrDefault();

            if (telnoro_license == null || telnoro_license.LICENSE_ELEMENT.IsNullOrWhiteSpace())
                throw Common.Utilities.Exception.ConfigurationException.MissingKey("License");

            var doc = new System.Xml.XmlDocument();
            // LICENSE_ELEMENT holds encrypted XML whose FennoRia root carries ExpiryDate
            // (yyyy-MM-dd), WarningPeriod, ProductCode and Site attributes; a missing attribute or
            // bad format makes the parsing calls throw.
            doc.LoadXml(Common.Encryption.EncryptionUtil.decrypt(telnoro_license.LICENSE_ELEMENT));

            var license = new LICENSE();
            license.EXPIRY_DATE = DateTime.ParseExact(doc["FennoRia"].Attributes["ExpiryDate"].Value, "yyyy-MM-dd", null);
            license.WARNING_PERIOD = int.Parse(doc["FennoRia"].Attributes["WarningPeriod"].Value);
            license.PRODUCT_CODE = doc["FennoRia"].Attributes["ProductCode"].Value.ToUpper();
            license.SITE = doc["FennoRia"].Attributes["Site"].Value.ToUpper();


            if (license.PRODUCT_CODE != product_code.ToUpper())
                throw Common.Utilities.Exception.LicenseException.InvalidProductCode();

            // Site must equal the database id, which ties the license to one database.
            if (license.SITE != db_id.ToUpper())
                throw Common.Utilities.Exception.LicenseException.InvalidSiteID();

            // The license stays valid through 23:59:59 of the expiry day and expires only after
            // that.
            if (now > new DateTime(license.EXPIRY_DATE.Year, license.EXPIRY_DATE.Month, license.EXPIRY_DATE.Day, 23, 59, 59))
                throw Common.Utilities.Exception.LicenseException.ExpiredLicense();

            return license;
        }

        public static bool HasWarning(this LICENSE license, DateTime now)
        {
            // Counts days from now to the start of the expiry day; e.g. period 30 with 10.5 days
            // left gives true, and a period of zero or less disables warnings.
            if (license.WARNING_PERIOD > 0)
                return (license.EXPIRY_DATE - now).TotalDays <= license.WARNING_PERIOD;
            else
                return false;
        }
    }
}
