/*
 * Plain holder for a license's expiry date, warning period, product code and site, with no
 * database mapping.
 */
using System;

namespace TELNORO.Mobile.Infrastructure.Models
{
    public class LICENSE
    {
        public DateTime EXPIRY_DATE { get; set; }
        public int WARNING_PERIOD { get; set; }
        public string PRODUCT_CODE { get; set; }
        public string SITE { get; set; }
    }
}
