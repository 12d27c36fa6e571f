using System;

using TELNORO.Framework.Entity;

using SQLite;

namespace TELNORO.Mobile.Infrastructure.Models
{
    /// <summary>
    /// SQLite-mapped user account keyed by USERID, holding names, contact numbers, login and logout
    /// timestamps, the password column, rank, site and account flags, plus the nullable REC_ audit
    /// columns shared by the other entities.
    /// </summary>
    public class TELNORO_SEC_USER : IBASSEntity
    {
        [PrimaryKey]
        public string USERID { get; set; }
        public string NAME { get; set; }
        public string PASSWORD { get; set; }
        public DateTime? LOGINTIMESTAMP { get; set; }
        public DateTime? LOGOUTTIMESTAMP { get; set; }
        public string EMAIL { get; set; }
        public string USER_TYPE { get; set; }
        public string SITE { get; set; }
        /// <summary>
        /// Non-nullable decimal, so a newly constructed user starts with 0 here, and the same holds
        /// for DEACTIVATED below, while MASKED_FLAG is nullable and starts as null.
        /// </summary>
        public decimal PROTECTED { get; set; }
        public DateTime? LAST_PWD_CHANGED { get; set; }
        public string HOME_PHONE { get; set; }
        public string BUSINESS_PHONE { get; set; }
        public string HANDPHONE { get; set; }
        public string TELEPHONE { get; set; }
        public string LASTNAME { get; set; }
        public string FIRSTNAME { get; set; }
        public string RANK_CODE { get; set; }
        public string RESET_TAG { get; set; }
        public decimal DEACTIVATED { get; set; }
        public string INITIAL { get; set; }
        public decimal? MASKED_FLAG { get; set; }
        public decimal? REC_DELETED { get; set; }
        public string REC_CREATOR { get; set; }
        public DateTime? REC_CREDATE { get; set; }
        public string REC_REVISOR { get; set; }
        public string REC_REVDBID { get; set; }
        public DateTime? REC_REVDATE { get; set; }
        public DateTime? REC_REPLDATE { get; set; }
    }
}
