/*
 * Worksheet element for a cable marking article that carries the marking text alongside the
 * article data taken from the price table.
 */
using System;
using Quadato.Core.DataBase.Mappings.Ordering;

namespace Quadato.Core.Api.Worksheet
{
    [Serializable]
    public class MarkingElement : Element
    {
        string _markingLine = "";

        public MarkingElement()
        { 

        }
        /// <summary>
        /// Copies the numbers and descriptions from the matching ArticlePrice row if one is found;
        /// the marking text, group code C6 and single quantity are set either way.
        /// </summary>
        public MarkingElement(CableMarkingArticleInfo aArticle)
        {
            ArticlePrice orderArticle = ArticlePrice.Find(aArticle.ArticleNumber, aArticle.MaterialNumber);
            if (orderArticle != null)
            {
                MatNumber = orderArticle.MaterialNumber;
                ArtNumber = orderArticle.ArticleNumber;
                Desc1 = orderArticle.Description1;
                Desc2 = orderArticle.Description2;
            }
            MarkingLine = aArticle.Marking;

            GroupCode = "C6";
            Quantity = QuantityTypes.Single;
        }

        public string MarkingLine
        {
            get { return _markingLine; }
            set { _markingLine = value; }
        }
       
    }
}
