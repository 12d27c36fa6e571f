using System.Linq;
using System.Linq.Expressions;

namespace TELNORO.Framework.Entity
{
    /// <summary>
    /// Extension methods for TELNOROEntity class.
    /// </summary>
    public static class TELNOROEntityExtentions
    {
        /// <summary>
        /// Get all active entities.
        /// </summary>
        public static IQueryable<TEntity> GetActiveEntities<TEntity>(this IQueryable<TEntity> entities) where TEntity : TELNOROEntity
        {
            // Only rows whose REC_DELETED equals zero pass; a null REC_DELETED compares unequal in
            // C#, so null-marked rows are treated as inactive too.
            return entities.Where(e => e.REC_DELETED == (decimal)0);
        }

        /// <summary>
        /// Get active entity.
        /// </summary>
        public static TEntity GetActiveEntity<TEntity>(this TEntity entity) where TEntity : TELNOROEntity
        {
            // Returns the entity only when it is non-null with a zero deletion marker; otherwise
            // null, so callers must check the result.
            if (entity != null && entity.REC_DELETED == (decimal)0)
                return entity;
            return default(TEntity);
        }

        /// <summary>
        /// 有効データかどうかをチェックします。
        /// </summary>
        public static bool IsActive<TEntity>(this TEntity entity) where TEntity : TELNOROEntity
        {
            return (entity != null && entity.REC_DELETED == (decimal)0);
        }
    }
}
