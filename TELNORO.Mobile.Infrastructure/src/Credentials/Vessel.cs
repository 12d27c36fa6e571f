/*
 * Looks up vessel records and checks that a user may use a given vessel under product code BN.
 */
using System;
using System.Linq;
using TELNORO.Common.Utilities;
using TELNORO.Mobile.Infrastructure.Models;
using Replicator.Resource.DbClient;

namespace TELNORO.Mobile.Infrastructure.Credentials
{
    public static class Vessel
    {
            public static TELNORO_VESSEL GetVessel(IDbConnection connection, string vessel_id)
        {
            // Returns null when no non-deleted vessel has that id.
            return connection.ExecuteQuery<TELNORO_VESSEL>("SELECT * FROM TELNORO_VESSEL WHERE REC_DELETED = 0 AND VESSEL_ID = @P0", vessel_id.ToUpper()).FirstOrDefault();
        }

        public static TELNORO_VESSEL Verify(IDbConnection connection, string vessel_id, string user_id)
        {
            // A vessel passes only if it is not deleted and TELNORO_VUSER_VESSELLIST links it to
            // the user for product BN; otherwise access-denied is thrown with the upper-cased
            // vessel id.
            var vessel = connection.ExecuteQuery<TELNORO_VESSEL>(
                @"SELECT A.* FROM TELNORO_VESSEL A
                INNER JOIN TELNORO_VUSER_VESSELLIST B ON A.VESSEL_ID = B.VESSEL_ID
                WHERE A.REC_DELETED = 0 AND B.PRODUCT_CODE = @P0 AND A.VESSEL_ID = @P1 AND B.USERID = @P2",
                "BN", vessel_id.ToUpper(), user_id.ToUpper()).FirstOrDefault();

            if (vessel == null)
                throw TELNORO.Common.Utilities.Exception.CredentialException.UserVesselAccessDenied(vessel_id.ToUpper());

            return vessel;
        }
    }
}
