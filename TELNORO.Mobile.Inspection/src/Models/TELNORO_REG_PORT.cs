/*
 * Maps one row of a SQLite table through sqlite-net, which by default names the table after the
 * class and each column after a public property. Every member is a string or a nullable type, so
 * unset fields are stored as NULL.
 */
using System;
using TELNORO.Framework.Entity;
using SQLite;

namespace TELNORO.Mobile.Inspection.Models
{
    public class TELNORO_REG_PORT : IBASSEntity
    {

         [PrimaryKey]
        public string PORT_CODE {get;set;}
        public string PORT_DESCRIPTION {get;set;}
        public string DESCRIPTION_ABBR {get;set;}
        public string COUNTRY_CODE {get;set;}
        public string AIRPORT_CODE {get;set;}
        public string AGENT_CODE {get;set;}
        public string CITY_CODE {get;set;}
        /// <summary>
        /// Coordinates are text, not numbers, so SQLite compares them as strings: "10" sorts before
        /// "9".
        /// </summary>
        public string LATITUDE {get;set;}
        public string LONGITUDE {get;set;}
        public string ZONE_LOC {get;set;}
        public string AGENT_ADDRESS_ID {get;set;}
        public decimal? REC_DELETED {get;set;}
        public string REC_CREATOR {get;set;}
        public DateTime? REC_CREDATE {get;set;}
        public string REC_REVISOR {get;set;}
        public string REC_REVDBID {get;set;}
        public DateTime? REC_REVDATE {get;set;}
        public DateTime? REC_REPLDATE {get;set;}
    }
}
