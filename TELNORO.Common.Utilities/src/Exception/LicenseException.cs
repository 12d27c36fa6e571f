/*
 * License-check failure holding a short message plus a Reason detail. Product-code and site-ID
 * mismatches both give the message "Invalid license"; expiry gives "License expired" with a null
 * Reason.
 */
using System;

namespace TELNORO.Common.Utilities.Exception
{
    public class LicenseException : TELNOROException
    {
        public string Reason { get; }

        public LicenseException( string message, string reason ) : base(message)
        {
            Reason = reason;
        }

        public static LicenseException InvalidProductCode()
        {
            return new LicenseException("Invalid license", "product code does not matched");
        }

        public static LicenseException InvalidSiteID()
        {
            return new LicenseException("Invalid license", "Site ID does not matched");
        }

        public static LicenseException ExpiredLicense()
        {
            return new LicenseException("License expired", null);
        }
    }
}
