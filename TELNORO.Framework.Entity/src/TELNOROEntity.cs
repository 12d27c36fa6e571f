namespace TELNORO.Framework.Entity
{
    /// <summary>
    /// Base class for all entities.
    /// </summary>
    public abstract class TELNOROEntity: IBASSEntity
    {
        #region IBASSEntity implementation
        /// <summary>
        /// 削除日
        /// </summary>
        public decimal? REC_DELETED { get; set; }

        /// <summary>
        /// データ登録者
        /// </summary>
        public string REC_CREATOR { get; set; }

        /// <summary>
        /// レコード登録日
        /// </summary>
        public System.Nullable<System.DateTime> REC_CREDATE { get; set; }

        /// <summary>
        /// データ更新者
        /// </summary>
        public string REC_REVISOR { get; set; }

        /// <summary>
        /// データ更新DBID
        /// </summary>
        public string REC_REVDBID { get; set; }

        /// <summary>
        /// レコード更新日
        /// </summary>
        public System.Nullable<System.DateTime> REC_REVDATE { get; set; }

        /// <summary>
        /// 反映日
        /// </summary>
        public System.Nullable<System.DateTime> REC_REPLDATE { get; set; }
        #endregion

        /// <summary>
        /// 行バージョン
        /// </summary>
        public byte[] ROWVERSION { get; set; }
    }
}
