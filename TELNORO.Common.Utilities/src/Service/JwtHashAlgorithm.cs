namespace TELNORO.Common.Utilities.Service
{
	/// <summary>
	/// Enumeration of algorithms used for creating and validating JWT
	/// Message Authentication Codes (MAC).
	/// </summary>
	public enum JwtHashAlgorithm
	{
		/// <summary>
		/// HMAC using SHA-256.
		/// </summary>
		HS256,

		/// <summary>
		/// HMAC using SHA-384.
		/// </summary>
		HS384,

		/// <summary>
		/// HMAC using SHA-512.
		/// </summary>
		HS512
    }
}
