using System;
using System.Collections.Generic;
using Quadato.Core.DataBase.Mappings;
using Quadato.Core.DataBase.Mappings.Ordering;

namespace Quadato.Core.DataBase
{
    /// <summary>
    /// This class manages the cached 'ArticlePriceProperties'.
    /// To be used in multi threading applications.
    /// </summary>
    public sealed class ArticlePricePropertiesCache : IDisposable
    {
        #region ** members

        /// <summary>
        /// The cached 'ArticlePriceProperty's.
        /// </summary>
        private Dictionary<string, IArticlePriceProperties> _cachedArticleProperties = new Dictionary<string, IArticlePriceProperties>();

        /// <summary>
        /// Lock-object, guarding access to the cache.
        /// </summary>
        private object _articlePropertiesLock = new object();

        #endregion

        #region ** constructor

        /// <summary>
        /// This runs only if Dispose was never called.
        /// </summary>
        ~ArticlePricePropertiesCache()
        {
            this.Dispose(false);
        }

        #endregion

        #region ** methods

        /// <summary>
        /// Finds the specified 'ArticlePrice' and all needed properties from
        /// the cached 'ArticlePropertyCache', if not found the property
        /// will be read from the database, stored to the cache and returned.
        /// In case the 'articleNumber' and 'materialNumber' identifiy 'null', no
        /// cache entry will be created.
        /// </summary>
        /// <param name="articleNumber">The article number to be searched for.</param>
        /// <param name="materialNumber">The material number to be searched for.</param>
        /// <returns>The found 'ArticleProperties'.</returns>
        public IArticlePriceProperties FindArticle(string articleNumber, string materialNumber)
        {
            // Null and empty become "", so both share one key and 'ArticlePrice.Find' never
            // receives null.
            if (string.IsNullOrEmpty(articleNumber)) articleNumber = "";
            if (string.IsNullOrEmpty(materialNumber)) materialNumber = "";

            lock (_articlePropertiesLock)
            {
                // The key joins both numbers with a colon, e.g. "A100" and "M7" give "A100:M7",
                // and "A100" with null gives "A100:".
                string propertyKey = string.Format("{0}:{1}", articleNumber, materialNumber);

                // ContainsKey is used rather than a null check because a stored null marks a
                // lookup that found nothing. That is a hit too, and no query runs for it again.
                if (_cachedArticleProperties.ContainsKey(propertyKey))
                {
                    return _cachedArticleProperties[propertyKey];
                }

                // The database read runs inside the lock. Concurrent misses for one key therefore
                // query only once, but every other lookup waits meanwhile.
                ArticlePrice articlePrice = ArticlePrice.Find(articleNumber, materialNumber);

                if (articlePrice == null)
                {
                    // Lookups that find nothing are cached as null, so a missing price is never
                    // read again for the lifetime of this cache.
                    _cachedArticleProperties[propertyKey] = null;

                    return null;
                }

                // The copy is cached instead of the loaded 'ArticlePrice'. The same instance is
                // handed to every caller, and its setters throw.
                IArticlePriceProperties articleProperties = new ArticlePriceProperties(articlePrice);
                _cachedArticleProperties[propertyKey] = articleProperties;

                return articleProperties;
            }
        }

        #endregion

        #region ** IDisposable

        /// <summary>
        /// Frees all managed and unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // The finalizer is skipped because its work has already been done.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Internal implementation of the 'IDisposable' interface, frees all managed and unmanaged resources.
        /// </summary>
        /// <param name="disposing">If true the object will explicitly be disposed, otherwise only unmanaged resources will
        /// be collected by the garbage collector.</param>
        private void Dispose(bool disposing)
        {
            // The dictionary is locked and cleared only on an explicit Dispose. The finalizer path
            // just drops the references.
            if (disposing)
            {
                lock (_articlePropertiesLock)
                {
                    _cachedArticleProperties.Clear();
                }
            }

            _cachedArticleProperties = null;
            _articlePropertiesLock = null;
        }

        #endregion

        #region ** nested classes

        /// <summary>
        /// This class implements the 'IArticlePriceProperties' interface and allows
        /// a simple copy of 'IArticlePriceProperties' objects.
        /// </summary>
        private class ArticlePriceProperties : IArticlePriceProperties
        {
            #region ** members

            private int _idArticlePrice;
            private string _articleNumber;
            private string _materialNumber;
            private int _unitPrice;
            private string _description1;
            private string _description2;
            private string _articleCode;

            #endregion

            #region ** construction

            /// <summary>
            /// Creates a new copy-object from source.
            /// </summary>
            /// <param name="source">The cache entity to be copied.</param>
            public ArticlePriceProperties(IArticlePriceProperties source)
            {
                // The copy needs a source, so null is rejected before any field is read.
                if (source == null) throw new ArgumentNullException("source");

                _idArticlePrice = source.IdArticlePrice;
                _articleNumber = source.ArticleNumber;
                _materialNumber = source.MaterialNumber;
                _unitPrice = source.UnitPrice;
                _description1 = source.Description1;
                _description2 = source.Description2;
                _articleCode = source.ArticleCode;
            }

            #endregion

            #region ** IArticlePriceProperties

            /// <summary>
            /// Every setter throws, so one shared instance cannot be changed by any caller.
            /// </summary>
            public int IdArticlePrice
            {
                get { return _idArticlePrice; }
                set { throw new NotSupportedException("Cached value cannot be modified."); }
            }

            public string ArticleNumber
            {
                get { return _articleNumber; }
                set { throw new NotSupportedException("Cached value cannot be modified."); }
            }

            public string MaterialNumber
            {
                get { return _materialNumber; }
                set { throw new NotSupportedException("Cached value cannot be modified."); }
            }

            public Manufacturer Manufacturer
            {
                // The manufacturer is not copied, so reading it from a cached entry always throws.
                get { throw new NotSupportedException("If needed the cached 'Manufacturer' must be implemented."); }
                set { throw new NotSupportedException("Cached value cannot be modified."); }
            }

            public int UnitPrice
            {
                get { return _unitPrice; }
                set { throw new NotSupportedException("Cached value cannot be modified."); }
            }

            public string Description1
            {
                get { return _description1; }
                set { throw new NotSupportedException("Cached value cannot be modified."); }
            }

            public string Description2
            {
                get { return _description2; }
                set { throw new NotSupportedException("Cached value cannot be modified."); }
            }

            public string ArticleCode
            {
                get { return _articleCode; }
                set { throw new NotSupportedException("Cached value cannot be modified."); }
            }

            #endregion
        }

        #endregion
    }
}
