namespace TELNORO.Common.Encryption.V2
{
    /// <summary>
    /// Encryption algorithm version
    /// </summary>
    public enum Algorithm
    {
        /// <summary>
        /// Numbering starts at 1, so default(Algorithm), which is 0, matches no named member.
        /// </summary>
        Rijndael = 1
    }

    /// <summary>
    /// Metadata type
    /// </summary>
    public enum MetadataType
    {
        /// <summary>
        /// None is 0, so it is the default value.
        /// </summary>
        None,
        Json,
        Xml
    }
}
