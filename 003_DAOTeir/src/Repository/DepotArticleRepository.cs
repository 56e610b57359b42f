/*
 * Reads and writes DepotArticle rows, looking them up by depot code, article id and ConRefNo.
 * Articles with a null ConRefNo are returned as unregistered, and those with a value as the
 * depot's articles. Adds and removes save at once.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using NodaTime;
using NodaTime.Text;
using EntityModel.Models;

namespace DAOTeir.Repository
{
    public class DepotArticleRepository
    {
        private localdbContext _ctx;

        public DepotArticleRepository(localdbContext ctx)
        {
            this._ctx = ctx;
        }

        public List<DepotArticle> GetUnregisteredArticles(String depot)
        {
            return _ctx.DepotArticles.Where(x => x.DepotCode.Equals(depot) && x.ConRefNo == null).ToList();
        }

        public DepotArticle GetArticleDetails(String barcode)
        {
            // Searches across all depots and returns the first row with this article id, or null.
            return _ctx.DepotArticles.FirstOrDefault(x => x.ArticleId.Equals(barcode));
        }
        
        public DepotArticle GetArticleDetails(String barcode, String depot)
        {
            return _ctx.DepotArticles.FirstOrDefault(x => x.DepotCode.Equals(depot) && x.ArticleId.Equals(barcode));
        }

        public DepotArticle GetStockTakeArticle(String articleId, String depot)
        {
            return _ctx.DepotArticles.FirstOrDefault(x => x.ArticleId.Equals(articleId) && x.DepotCode.Equals(depot));
        }

        public void AddDepotArticlesLoaded(DepotArticle depotArticle)
        {
            // The default DateTime text is treated like an empty value. The string itself is not
            // parsed: the current local time is formatted with the pattern and parsed back, and
            // RecievedTime is set only when that succeeds; otherwise the caller's value stays.
            if (!string.IsNullOrEmpty(depotArticle.RecievedTimeStr) && !depotArticle.RecievedTimeStr.Equals("0001-01-01T00:00:00"))
            {
                DateTime recTime = DateTime.Now;
                var template = new OffsetDateTime(new LocalDateTime(recTime.Year, recTime.Month, recTime.Day, recTime.Hour, recTime.Minute), Offset.Zero);
                var pattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", System.Globalization.CultureInfo.InvariantCulture, template);
                var result = pattern.Parse(recTime.ToString("MM/dd/yyyy hh:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
                if (result.Success)
                    depotArticle.RecievedTime = result.Value.LocalDateTime;
            }
            _ctx.DepotArticles.Add(depotArticle);
            _ctx.SaveChanges();
        }

        public void RemoveDepotArticlesLoaded(DepotArticle depotArticle)
        {
            // Matches on article id and depot code. Only the first match is removed, and nothing
            // happens when there is none.
            var depot = _ctx.DepotArticles.Where(x => x.ArticleId == depotArticle.ArticleId 
                                                 && x.DepotCode == depotArticle.DepotCode)
                .FirstOrDefault();
            if (depot != null)
            {
                _ctx.DepotArticles.Remove(depot);
                _ctx.SaveChanges();
            }
        }

        public List<DepotArticle> GetDepotConArticles(String barcode, String depot)
        {
            // The barcode is compared with ConRefNo, not ArticleId, so this lists every article in
            // the depot under that reference.
            return _ctx.DepotArticles.Where(x => x.DepotCode.Equals(depot) && x.ConRefNo.Equals(barcode)).ToList();
        }

        public List<DepotArticle> GetDepotArticles(String depot)
        {
            return _ctx.DepotArticles.Where(x => x.DepotCode.Equals(depot) && x.ConRefNo != null).ToList();
        }
    }
}
