using System;

namespace TELNORO.Framework.Entity
{
    /// <summary>
    /// TELNORO Entityのインターフェース
    /// </summary>
    public interface IBASSEntity
    {
        /// <summary>
        /// 削除日
        /// </summary>
        decimal? REC_DELETED { get; set; }

        /// <summary>
        /// データ登録者
        /// </summary>
        string REC_CREATOR { get; set; }

        /// <summary>
        /// レコード登録日
        /// </summary>
        DateTime? REC_CREDATE { get; set; }

        /// <summary>
        /// データ更新者
        /// </summary>
        string REC_REVISOR { get; set; }

        /// <summary>
        /// データ更新DBID
        /// </summary>
        string REC_REVDBID { get; set; }

        /// <summary>
        /// レコード更新日
        /// </summary>
        DateTime? REC_REVDATE { get; set; }

        /// <summary>
        /// 反映日
        /// </summary>
        DateTime? REC_REPLDATE { get; set; }
    }
}
