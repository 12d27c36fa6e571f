/*
 * Supplies the inherited mobile distributor with product identity values, mostly taken from
 * AppSetting constants, and the version to register.
 */
using Replicator.Distributor;
using System;
using R = Replicator;

namespace TELNORO.Mobile.Inspection.Synchronization
{
    public class Distributor : TELNORO.Mobile.Infrastructure.Synchronization.MobileDistributor
    {
        public override String ProductCode { get { return AppSetting.PRODUCT_CODE; } }

        public override String ProductName { get { return AppSetting.PRODUCT_NAME; } }

        /// <summary>
        /// This name is a fixed literal rather than an AppSetting value, so changing it means
        /// editing this line.
        /// </summary>
        public override String ProductServiceName { get { return "BASSnet Safety & Quality Service 2.11"; } }

        public override String BNVersion { get { return AppSetting.BN_VERSION; } }

        public override String ProductServiceUriKeyId => AppSetting.APPURIKEY_ID;

        public override void OnVersionCreating(Builder builder)
        {
            // Version.V2_0 is the only version this override adds to the builder.
            builder.Add<Version.V2_0>();
        }

        public Distributor()
        {

        }
    }
}
