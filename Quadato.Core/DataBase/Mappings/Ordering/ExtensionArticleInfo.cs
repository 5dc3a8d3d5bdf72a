/*
 * Maps an extension article row as an ActiveRecord subclass of PlugArticleInfo. The row is joined
 * to its base row through its own key column and adds a many-to-one link to a PlugEnding. Because
 * the mapping is lazy, its members are virtual, as NHibernate proxies require.
 */
using System;
using Castle.ActiveRecord;

namespace Quadato.Core.DataBase.Mappings.Ordering
{
    [Serializable]
    [ActiveRecord("[ordering.ud_extension_article_info]", Lazy = true)]
    public class ExtensionArticleInfo : PlugArticleInfo
    {
        private int _idExtensionArticleInfo;
        private PlugEnding _plugEnding;

        #region constructors

        public ExtensionArticleInfo()
        {
        }

        /// <summary>
        /// Passes the id to the base constructor, which sets the PlugArticleInfo key.
        /// </summary>
        public ExtensionArticleInfo(int id) :base(id)
        {
        }

        public ExtensionArticleInfo(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
  
        #region properties

        [JoinedKey("id_extension_article_info")]
        public virtual int IdExtensionArticleInfo
        {
            get { return _idExtensionArticleInfo; }
            set { _idExtensionArticleInfo = value; }
        }

        /// <summary>
        /// Resolved through the id_plug_ending column into a PlugEnding entity rather than exposed
        /// as a raw id.
        /// </summary>
        [BelongsTo("id_plug_ending")]
        public virtual PlugEnding PlugEnding
        {
            get { return _plugEnding; }
            set { _plugEnding = value; }
        }

        #endregion
    }
}
