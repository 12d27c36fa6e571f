/*
 * Holds one sqlite-net row keyed by the string REC_ID with many descriptive columns: coded values
 * are nullable decimals, while times, positions and places are text. The class converts nothing,
 * so callers parse strings such as LATITUDE or GMT themselves, and no range is enforced on any
 * decimal.
 */
using System;
using TELNORO.Framework.Entity;
using SQLite;

namespace TELNORO.Mobile.Inspection.Models
{
    public class TELNORO_RPT_EVENTDETAIL : IBASSEntity
    {

         [PrimaryKey]
        public string REC_ID {get;set;}
        public string RPT_REC {get;set;}
        public string DESCRIPTION {get;set;}
        public DateTime? EVENT_DATE {get;set;}
        /// <summary>
        /// LOCAL_TIME and GMT are strings separate from the DateTime? EVENT_DATE, so the three are
        /// never combined or checked against each other here.
        /// </summary>
        public string LOCAL_TIME {get;set;}
        public string GMT {get;set;}
        public decimal? MEDIA_COVERAGE {get;set;}
        public string LOC_GEOGRAPHICAL {get;set;}
        /// <summary>
        /// RISK_PROBABILITY_BAK is a nullable decimal while RISK_PROBABILITY further down is a
        /// string, so the two can't be copied into each other without conversion.
        /// </summary>
        public decimal? RISK_PROBABILITY_BAK {get;set;}
        public decimal? RISK_PERSONNEL {get;set;}
        public decimal? RISK_ENVIRONMENT {get;set;}
        public decimal? RISK_PROPERTY {get;set;}
        public decimal? RISK_SERVICELOSS {get;set;}
        public decimal? LOC_ONBOARD {get;set;}
        public string LOC_COMMENTS {get;set;}
        public decimal? OP_PERSONNEL_ACTIVITY {get;set;}
        public decimal? OP_VESSEL_OPERATION {get;set;}
        public decimal? OP_LOAD_CONDITION {get;set;}
        public string OP_COMMENTS {get;set;}
        public decimal? ENV_WIND_FORCE {get;set;}
        public decimal? ENV_WIND_DIRECTION {get;set;}
        public decimal? ENV_VISIBILITY {get;set;}
        public decimal? ENV_WEATHER {get;set;}
        public decimal? ENV_SEA {get;set;}
        public decimal? ENV_SEA_DIRECTION {get;set;}
        public decimal? ENV_CURRENT {get;set;}
        public decimal? ENV_CURRENT_DIRECTION {get;set;}
        public decimal? ENV_FAIRWAY {get;set;}
        public string ENV_EXT_COMMENTS {get;set;}
        public decimal? ENV_ILLUMINATION {get;set;}
        public decimal? ENV_CLIMATE {get;set;}
        public decimal? ENV_ACOUSTIC {get;set;}
        public decimal? ENV_PHYSICAL {get;set;}
        public string ENV_WORK_COMMENTS {get;set;}
        public string COMMENTS {get;set;}
        public string RISK_PROBABILITY {get;set;}
        public string LOCATION {get;set;}
        public string OCEAN_SEA_AREA {get;set;}
        /// <summary>
        /// Each coordinate and its _DIR column are separate strings, so nothing here joins them
        /// into one signed number or checks either format.
        /// </summary>
        public string LATITUDE {get;set;}
        public string LATITUDE_DIR {get;set;}
        public string LONGITUDE {get;set;}
        public string LONGITUDE_DIR {get;set;}
        public string DEPARTURE_PORT {get;set;}
        public DateTime? DEPARTURE_DATE {get;set;}
        public string DESTINATION_PORT {get;set;}
        public string PORT {get;set;}
        public string COUNTRY {get;set;}
        public string BERTH {get;set;}
        public string PILOTAGE_AREA {get;set;}
        public string ANCHORAGE_AREA {get;set;}
        public string COMMENT_TEMP {get;set;}
        public string DESCRIPTION_TEMP {get;set;}
        public string SEVERITY_CODE {get;set;}
        public string OP_DEPARTMENT {get;set;}
        /// <summary>
        /// FMEA_RATING is a nullable decimal with no range applied, so any value, including a
        /// negative one, can be stored.
        /// </summary>
        public decimal? FMEA_RATING {get;set;}
        public decimal? REC_DELETED {get;set;}
        public string REC_CREATOR {get;set;}
        public DateTime? REC_CREDATE {get;set;}
        public string REC_REVISOR {get;set;}
        public string REC_REVDBID {get;set;}
        public DateTime? REC_REVDATE {get;set;}
        public DateTime? REC_REPLDATE {get;set;}
    }
}
