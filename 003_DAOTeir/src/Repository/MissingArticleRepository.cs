/*
 * Records articles reported missing or found in the MissingArticles table, keyed by ScanId, and
 * reads them back by depot or scan id. Two insert methods add a new row, and two update methods
 * copy either the missing-side or the found-side fields onto an existing row with the same ScanId,
 * leaving the other side untouched. The time strings on the incoming object act only as switches:
 * when one is non-empty and not the default-DateTime text, the matching stored time is taken from
 * the clock at the moment of the call. Each write that adds or finds a row saves at once through
 * the shared context.
 */
using EntityModel.Models;
using System.Globalization;
using NodaTime.Text;
using NodaTime;

namespace DAOTeir.Repository
{

    public class MissingArticleRepository
    {
        /// <summary>
        /// Context supplied by the caller; the repository keeps it for its whole lifetime and never
        /// disposes it.
        /// </summary>
        private localdbContext _ctx;

        public MissingArticleRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        /// <summary>
        /// Copies the found depot, bay, user and comment onto the stored row with the same ScanId;
        /// if no row matches, nothing is written and no error is raised.
        /// </summary>
        public void updateFoundArticles(MissingArticle missingArticle)
        {
            // FirstOrDefault takes the first match, so if several rows share a ScanId only one of
            // them is updated.
            var articledetails = _ctx.MissingArticles.Where(x => x.ScanId.Equals(missingArticle.ScanId)).FirstOrDefault();
            if (articledetails != null) {

                articledetails.FoundDepot = missingArticle.FoundDepot;
                articledetails.FoundBay = missingArticle.FoundBay;
                articledetails.FoundUser = missingArticle.FoundUser;
                articledetails.FoundComment = missingArticle.FoundComment;
                // "0001-01-01T00:00:00" is how a default DateTime serializes, so it is treated
                // like an empty string and FoundTime keeps its stored value.
                if (!string.IsNullOrEmpty(missingArticle.FoundTimeStr) && !missingArticle.FoundTimeStr.Equals("0001-01-01T00:00:00"))
                {
                    // The stored time comes from the local clock now, not from the text in
                    // FoundTimeStr; the string only decides whether FoundTime is set.
                    DateTime dateTime = DateTime.Now;

                    // Template value for the pattern below: NodaTime fills any field the pattern
                    // text does not supply from it.
                    OffsetDateTime dt = new OffsetDateTime(new LocalDateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute), Offset.Zero);

                    string dateStr = dateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture);

                    OffsetDateTimePattern pattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, dt);

                    ParseResult<OffsetDateTime> results = pattern.Parse(dateStr);

                    // On a failed parse FoundTime keeps its previous value, but the other
                    // found-side fields are still saved.
                    if (results.Success)
                    {
                        articledetails.FoundTime = results.Value.LocalDateTime;
                    }
                }
                if (!string.IsNullOrEmpty(missingArticle.MissingTimeStr) && !missingArticle.MissingTimeStr.Equals("0001-01-01T00:00:00")) {
                    DateTime dateTimes = DateTime.Now;

                    OffsetDateTime odts = new OffsetDateTime(new LocalDateTime(dateTimes.Year, dateTimes.Month, dateTimes.Day, dateTimes.Hour, dateTimes.Minute), Offset.Zero);

                    string dateStr = dateTimes.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture);

                    OffsetDateTimePattern pattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, odts);

                    ParseResult<OffsetDateTime> results = pattern.Parse(dateStr);
                }
                // The row was loaded by this context, so Update marks all of its columns modified
                // before SaveChanges writes them.
                _ctx.MissingArticles.Update(articledetails);
                _ctx.SaveChanges();
            }
        }
        /// <summary>
        /// Mirror of updateFoundArticles for the missing side: copies depot, bay, user and comment,
        /// and sets MissingTime from the clock when MissingTimeStr holds a real value.
        /// </summary>
        public void updateMissingArticles( MissingArticle missingArticle )
        {
            var MissingArticledetails = _ctx.MissingArticles.Where(x => x.ScanId.Equals(missingArticle.ScanId)).FirstOrDefault();
            if(MissingArticledetails != null)
            {
                MissingArticledetails.MissingDepot = missingArticle.MissingDepot;
                MissingArticledetails.MissingBay = missingArticle.MissingBay;
                MissingArticledetails.MissingUser = missingArticle.MissingUser;
                MissingArticledetails.MissingComment = missingArticle.MissingComment;
                // Same empty or default-DateTime check as in updateFoundArticles; when it fails,
                // MissingTime keeps its stored value.
                if(!string.IsNullOrEmpty(missingArticle.MissingTimeStr) && !missingArticle.MissingTimeStr.Equals("0001-01-01T00:00:00"))
                {
                    DateTime dateTime = DateTime.Now;

                    OffsetDateTime dt = new OffsetDateTime(new LocalDateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute), Offset.Zero);

                    string dateStr = dateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture);

                    OffsetDateTimePattern pattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, dt);

                    ParseResult<OffsetDateTime> results = pattern.Parse(dateStr);

                    if (results.Success)
                    {
                        MissingArticledetails.MissingTime = results.Value.LocalDateTime;
                    }
                }
                if (!string.IsNullOrEmpty(missingArticle.FoundTimeStr) && !missingArticle.FoundTimeStr.Equals("0001-01-01T00:00:00")) {
                    DateTime dateTimes = DateTime.Now;

                    OffsetDateTime odts = new OffsetDateTime(new LocalDateTime(dateTimes.Year, dateTimes.Month, dateTimes.Day, dateTimes.Hour, dateTimes.Minute), Offset.Zero);

                    String dateStr = dateTimes.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture);

                    OffsetDateTimePattern pattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, odts);

                    ParseResult<OffsetDateTime> results = pattern.Parse(dateStr);
                }
                _ctx.MissingArticles.Update(MissingArticledetails);
                _ctx.SaveChanges();

            }
        }
        /// <summary>
        /// Inserts the incoming object as a new row for an article reported missing; only
        /// MissingTime is overwritten, with the current time, when MissingTimeStr is neither empty
        /// nor the default-DateTime text. No check is made for an existing row with the same
        /// ScanId.
        /// </summary>
        public void MissingArticles(MissingArticle missingArticle)
        {
            if (!string.IsNullOrEmpty(missingArticle.FoundTimeStr) && !missingArticle.FoundTimeStr.Equals("0001-01-01T00:00:00")) {
                DateTime dateTimes = DateTime.Now;

                OffsetDateTime odts = new OffsetDateTime(new LocalDateTime(dateTimes.Year, dateTimes.Month, dateTimes.Day, dateTimes.Hour, dateTimes.Minute), Offset.Zero);
                 
                String dateStr = dateTimes.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture);

                OffsetDateTimePattern pattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, odts);

                ParseResult<OffsetDateTime> results = pattern.Parse(dateStr);
            }
            if (!string.IsNullOrEmpty(missingArticle.MissingTimeStr) && !missingArticle.MissingTimeStr.Equals("0001-01-01T00:00:00")) {
                DateTime dateTim = DateTime.Now;

                OffsetDateTime od = new OffsetDateTime(new LocalDateTime(dateTim.Year, dateTim.Month, dateTim.Day, dateTim.Hour, dateTim.Minute), Offset.Zero);

                String dateStr = dateTim.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture);

                OffsetDateTimePattern pattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, od);

                ParseResult<OffsetDateTime> results = pattern.Parse(dateStr);

                if (results.Success)
                {
                    // Assigned on the incoming object itself, so the caller's instance carries the
                    // new time after the call.
                    missingArticle.MissingTime = results.Value.LocalDateTime;
                }
            }


            // Add starts tracking the caller's object, and after SaveChanges any store-generated
            // key values are set on it.
            _ctx.MissingArticles.Add(missingArticle);
            _ctx.SaveChanges();
        }
        /// <summary>
        /// Counterpart of MissingArticles for a found report: inserts a new row and sets only
        /// FoundTime from the clock when FoundTimeStr holds a real value.
        /// </summary>
        public void FoundArticles(MissingArticle missingArticle)
        {
            if (!string.IsNullOrEmpty(missingArticle.FoundTimeStr) && !missingArticle.FoundTimeStr.Equals("0001-01-01T00:00:00"))
            {
                DateTime dateTim = DateTime.Now;

                OffsetDateTime od = new OffsetDateTime(new LocalDateTime(dateTim.Year, dateTim.Month, dateTim.Day, dateTim.Hour, dateTim.Minute), Offset.Zero);

                String dateStr = dateTim.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture);

                OffsetDateTimePattern pattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, od);

                ParseResult<OffsetDateTime> results = pattern.Parse(dateStr);

                if (results.Success)
                {
                    missingArticle.FoundTime = results.Value.LocalDateTime;
                }
            }

            if (!string.IsNullOrEmpty(missingArticle.MissingTimeStr) && !missingArticle.MissingTimeStr.Equals("0001-01-01T00:00:00"))
            {
                DateTime dateTimes = DateTime.Now;

                OffsetDateTime odts = new OffsetDateTime(new LocalDateTime(dateTimes.Year, dateTimes.Month, dateTimes.Day, dateTimes.Hour, dateTimes.Minute), Offset.Zero);

                String dateStr = dateTimes.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture);

                OffsetDateTimePattern pattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, odts);

                ParseResult<OffsetDateTime> results = pattern.Parse(dateStr);
            }


            _ctx.MissingArticles.Add(missingArticle);
            _ctx.SaveChanges();
        }

        /// <summary>
        /// Open missing reports for a depot: rows whose MissingDepot equals the argument and that
        /// have no FoundDepot yet. Returns an empty list when none match.
        /// </summary>
        public List<MissingArticle> GetMissingItems(string depot)
        {
            return _ctx.MissingArticles.Where(x => x.MissingDepot.Equals(depot) && x.FoundDepot==null).ToList();
        }

        /// <summary>
        /// Returns null when no row has the given ScanId.
        /// </summary>
        public MissingArticle GetArticleInfo(string itemId)
        {
            return _ctx.MissingArticles.Where(x => x.ScanId.Equals(itemId)).FirstOrDefault();
        }

        /// <summary>
        /// Found reports for a depot that were never logged as missing: FoundDepot equals the
        /// argument and MissingDepot is null. A row completed through updateFoundArticles keeps its
        /// MissingDepot and so is not listed here.
        /// </summary>
        public List<MissingArticle> GetFoundItems(string depot)
        {
            return _ctx.MissingArticles.Where(x => x.FoundDepot.Equals(depot) && x.MissingDepot==null).ToList();
        }
    }
}
