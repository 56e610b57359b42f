/*
 * Reads and writes article tracking records through the database context given to the constructor.
 * Records are selected by scan id or by manifest document number, and the activity type is
 * compared against LOADED and UNLOADED. Each add or remove calls SaveChanges at once, so every
 * call is its own unit of work. When a caller supplies a non-default activity time string, the
 * stored activity time comes from the current clock, not from that string.
 */
using EntityModel.Models;
using NodaTime;
using NodaTime.Text;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DAOTeir.Repository
{
    public class ArticleTrackingRepository
    {
        localdbContext _ctx;

        public ArticleTrackingRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        /// <summary>
        /// Deletes the first record whose scan id matches and whose activity type is LOADED. Only
        /// that one row is removed even if several match. With no match it returns without saving.
        /// </summary>
        public void RemoveArticlesLoaded(ArticleTracking articleTracking)
        {
            ArticleTracking getArticle = _ctx.ArticleTrackings.Where(x => x.ScanId.Equals(articleTracking.ScanId) && x.ActivityType.Equals("LOADED")).FirstOrDefault();
            if (getArticle == null)
            {
                return;
            }
            if (!string.IsNullOrEmpty(articleTracking.ActivityTimeStr) && !articleTracking.ActivityTimeStr.Equals("0001-01-01T00:00:00"))
            {
                DateTime dateValue = DateTime.Now;
                var localDtm = new NodaTime.OffsetDateTime(new LocalDateTime(dateValue.Year, dateValue.Month, dateValue.Day, dateValue.Hour, dateValue.Minute), Offset.Zero);
                OffsetDateTimePattern parser = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, localDtm);
                var parseResult = parser.Parse(dateValue.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture));
            }
            _ctx.ArticleTrackings.Remove(getArticle);
            _ctx.SaveChanges();
        }

        /// <summary>
        /// Same as RemoveArticlesLoaded, but it removes the first matching UNLOADED record.
        /// </summary>
        public void RemoveArticlesUnloaded(ArticleTracking articleTracking)
        {
            ArticleTracking getArticle = _ctx.ArticleTrackings.Where(x => x.ScanId.Equals(articleTracking.ScanId) && x.ActivityType.Equals("UNLOADED")).FirstOrDefault();
            if (getArticle == null)
            {
                return;
            }
            if (!string.IsNullOrEmpty(articleTracking.ActivityTimeStr) && !articleTracking.ActivityTimeStr.Equals("0001-01-01T00:00:00"))
            {
                DateTime dateValue = DateTime.Now;
                var localDtm = new NodaTime.OffsetDateTime(new LocalDateTime(dateValue.Year, dateValue.Month, dateValue.Day, dateValue.Hour, dateValue.Minute), Offset.Zero);
                OffsetDateTimePattern parser = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, localDtm);
                var parseResult = parser.Parse(dateValue.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture));
            }
            _ctx.ArticleTrackings.Remove(getArticle);
            _ctx.SaveChanges();
        }

        /// <summary>
        /// Inserts the given record and commits at once.
        /// </summary>
        public void ArticleLoadedOnVehicle(ArticleTracking articleTracking)
        {
            // ActivityTimeStr only decides whether this block runs. An empty string, or the text
            // of DateTime's default value, leaves ActivityTime as the caller set it.
            if (!string.IsNullOrEmpty(articleTracking.ActivityTimeStr) && !articleTracking.ActivityTimeStr.Equals("0001-01-01T00:00:00"))
            {
                // The time is taken from DateTime.Now, formatted as MM/dd/yyyy hh:mm:ss in the
                // invariant culture, and parsed back with a zero offset. The template value
                // supplies the fields the pattern lacks.
                DateTime dateValue = DateTime.Now;
                var localDtm = new NodaTime.OffsetDateTime(new LocalDateTime(dateValue.Year, dateValue.Month, dateValue.Day, dateValue.Hour, dateValue.Minute), Offset.Zero);
                OffsetDateTimePattern parser = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, localDtm);
                var parseResult = parser.Parse(dateValue.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture));
                // If the parse fails, ActivityTime is left unchanged and the insert still goes
                // ahead.
                if (parseResult.Success)
                {
                    articleTracking.ActivityTime = parseResult.Value.LocalDateTime;
                }
            }

            _ctx.ArticleTrackings.Add(articleTracking);
            _ctx.SaveChanges();
        }

        public List<ArticleTracking> GetUnLoadedUsers(int docno)
        {
            // ManDocNo is nullable, so rows without a document number are excluded before the
            // comparison. Returns an empty list when nothing matches.
            return _ctx.ArticleTrackings.Where(x => x.ManDocNo != null && x.ManDocNo.Equals(docno) && x.ActivityType.Equals("UNLOADED")).ToList();
        }

        public List<ArticleTracking> GetLoadedList(int docno)
        {
            return _ctx.ArticleTrackings.Where(x => x.ManDocNo != null && x.ManDocNo.Equals(docno) && x.ActivityType.Equals("LOADED")).ToList();
        }

        /// <summary>
        /// Returns the same rows as GetUnLoadedUsers.
        /// </summary>
        public List<ArticleTracking> GetUnLoadedList(int docno)
        {
            return _ctx.ArticleTrackings.Where(x => x.ManDocNo != null && x.ManDocNo.Equals(docno) && x.ActivityType.Equals("UNLOADED")).ToList();
        }

        /// <summary>
        /// Returns a single record: the newest by ActivityTime among rows with exactly this scan
        /// id, or null when there are none.
        /// </summary>
        public ArticleTracking GetAllArticles(string searchTerm)
        {
            return _ctx.ArticleTrackings
                .Where(x => x.ScanId.Equals(searchTerm))
                .OrderByDescending(x => x.ActivityTime)
                .FirstOrDefault();
        }
    }
}
