/*
 * Holds the verified login state for one database (system, user, vessel, license, time zone) and
 * looks up access rights in TELNORO_VUSER_GRANT by element and user. DbConfiguration creates
 * instances, fills these properties and then calls Configure; overloads without a user id use the
 * logged-in user's USERID.
 */
using System;
using System.Linq;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Common.Utilities.Service;
using TELNORO.Mobile.Infrastructure.Models;
using Replicator.Resource.DbClient;

namespace TELNORO.Mobile.Infrastructure.Application
{
	public abstract class BNCredential : IDisposable
	{
	    public const int Read = 10;
	    public const int Edit = 11;
	    public const int Insert = 12;
	    public const int Delete = 13;
	    public const string Granted = "Y";

        protected internal abstract void Configure();

		/// <summary>
		/// Get-only, yet assigned by reflection through its backing field when DbConfiguration
		/// builds the credential, so it stays null on an instance made any other way.
		/// </summary>
		public IDbConfiguration DbConfiguration { get; }
		public ST_SYSTEM System { get; internal set; }
		public TELNORO_SEC_USER User { get; internal set; }
		public TELNORO_VESSEL Vessel { get; internal set; }
		public LICENSE License { get; internal set; }
		public TimeZoneOffset TimeZone { get; internal set; }

		public int? GetUserPrivilege(string element_id, string user_id)
		{
			// MAX returns one row even when nothing matches, with a null value, so the result is
			// null then; otherwise the highest right id is parsed, e.g. rows 10 and 12 give 12.
			var value = (string)this.DbConfiguration.Connection.ExecuteQuery("SELECT MAX(ACCESSRIGHTID) AS ACCESSRIGHTID FROM TELNORO_VUSER_GRANT WHERE ELEMENTID = @P0 AND USERID = @P1", element_id, user_id).FirstOrDefault()?["ACCESSRIGHTID"];
			return value?.IntParse();
		}

		public int? GetUserPrivilege(string element_id)
		{
			return GetUserPrivilege(element_id, this.User.USERID);
		}

		public bool? GetBoolForUserPrivilege(string element_id, string user_id)
		{
			// LIMIT 1 without ORDER BY takes whichever matching row comes first; null means no
			// grant row, and true only for the exact value "Y".
			var value = (string)this.DbConfiguration.Connection.ExecuteQuery("SELECT ACCESSRIGHTID AS ACCESSRIGHTID FROM TELNORO_VUSER_GRANT WHERE ELEMENTID = @P0 AND USERID = @P1 LIMIT 1", element_id, user_id).FirstOrDefault()?["ACCESSRIGHTID"];
			if (value == null)
				return null;
			return value == "Y";
		}

		public bool? GetBoolForUserPrivilege(string element_id)
		{
			return GetBoolForUserPrivilege(element_id, this.User.USERID);
		}

		public string GetStringForUserPrivilege(string element_id, string user_id)
		{
			return (string)this.DbConfiguration.Connection.ExecuteQuery("SELECT ACCESSRIGHTID AS ACCESSRIGHTID FROM TELNORO_VUSER_GRANT WHERE ELEMENTID = @P0 AND USERID = @P1 LIMIT 1", element_id, user_id).FirstOrDefault()?["ACCESSRIGHTID"];
		}

		public string GetStringForUserPrivilege(string element_id)
		{
			return GetStringForUserPrivilege(element_id, this.User.USERID);
		}

		public virtual void Dispose() { }
	}
}
