/*
 * Stores depot stock-take headers and their scanned lines through a shared localdbContext, and
 * each write commits at once with SaveChanges. StoreDepotStockTake creates a take and
 * GetDepotStockTake finds the latest one again by depot and user. StoreDepotStockTakeFinish closes
 * a take by stamping an end time and marking it Complete. Lines are keyed by stock-take id plus
 * article id: AlreadyScanned looks one up, StoreDepotStockTakeLine adds one and
 * UpdateDepotStockTakeLine raises its counted quantity. GetStockTake lists a depot's takes still
 * in New status, newest start first.
 */
#nullable disable
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using NodaTime.Text;
using System.Globalization;
using NodaTime;

namespace DAOTeir.Repository
{
    public class DepotStockTakeRepository
    {
        /// <summary>
        /// Supplied by the caller and kept for the repository's lifetime; every method below reads
        /// or saves through this one context.
        /// </summary>
        localdbContext _ctx;

        public DepotStockTakeRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public void StoreDepotStockTake(DepotStockTake depotStockTake)
        {
            // A blank start string, or the text of a default DateTime, skips stamping, so
            // StartTime keeps whatever value the caller set.
            if (!string.IsNullOrEmpty(depotStockTake.StartTimeStr) && !depotStockTake.StartTimeStr.Equals("0001-01-01T00:00:00"))
            {
                var currentDateTime = DateTime.Now;
                var localDateTime = new LocalDateTime(currentDateTime.Year, currentDateTime.Month, currentDateTime.Day, currentDateTime.Hour, currentDateTime.Minute);
                var offsetDateTime = new OffsetDateTime(localDateTime, Offset.Zero);
                var pattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, offsetDateTime);
                // The incoming string is not parsed. The current clock reading is formatted and
                // parsed back through the pattern, with the template value filling any fields the
                // pattern lacks, so the start time reflects when this call runs.
                var startTime = pattern.Parse(currentDateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture));

                if (startTime.Success)
                {
                    // Applied only on a successful parse; the local date and time are kept and the
                    // zero offset is dropped.
                    depotStockTake.StartTime = startTime.Value.LocalDateTime;
                }
            }
            if (!string.IsNullOrEmpty(depotStockTake.EndTimeStr) && !depotStockTake.EndTimeStr.Equals("0001-01-01T00:00:00"))
            {
                var currentDateTime = DateTime.Now;
                var localDateTime = new LocalDateTime(currentDateTime.Year, currentDateTime.Month, currentDateTime.Day, currentDateTime.Hour, currentDateTime.Minute);
                var offsetDateTime = new OffsetDateTime(localDateTime, Offset.Zero);
                var pattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, offsetDateTime);
                var endTime = pattern.Parse(currentDateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture));
            }

            _ctx.DepotStockTakes.Add(depotStockTake);
            _ctx.SaveChanges();
        }

        public void StoreDepotStockTakeFinish(DepotStockTake depotStockTake)
        {
            // Because Id must match as well as user and depot, at most one row qualifies. The
            // ordering and Take(1) run in memory after ToList. If the user or depot differ from
            // the stored row, nothing is updated.
            DepotStockTake? dbStockTake = _ctx.DepotStockTakes.Where(x => (x.UserId.Equals(depotStockTake.UserId)

                    && x.Id == depotStockTake.Id
                    && x.DepotCode.Equals(depotStockTake.DepotCode))).ToList().OrderByDescending(x => x.Id).Take(1).FirstOrDefault();
            if (dbStockTake != null)
            {

                // Completion depends on EndTimeStr being present and not the default text.
                // Otherwise the record is still saved below, but its status stays as it was.
                if (!string.IsNullOrEmpty(depotStockTake.EndTimeStr) && !depotStockTake.EndTimeStr.Equals("0001-01-01T00:00:00"))
                {
                    var currentDateTime = DateTime.Now;
                    var localDateTime = new LocalDateTime(currentDateTime.Year, currentDateTime.Month, currentDateTime.Day, currentDateTime.Hour, currentDateTime.Minute);
                    var offsetDateTime = new OffsetDateTime(localDateTime, Offset.Zero);
                    var pattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, offsetDateTime);
                    var endTime = pattern.Parse(currentDateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture));

                    if (endTime.Success)
                    {
                        dbStockTake.EndTime = endTime.Value.LocalDateTime;
                        // Once a take is Complete, GetStockTake no longer returns it, because that
                        // method lists only takes in New status.
                        dbStockTake.Status = "Complete";
                    }
                }
                if (!string.IsNullOrEmpty(depotStockTake.StartTimeStr) && !depotStockTake.StartTimeStr.Equals("0001-01-01T00:00:00"))
                {
                    var currentDateTime = DateTime.Now;
                    var localDateTime = new LocalDateTime(currentDateTime.Year, currentDateTime.Month, currentDateTime.Day, currentDateTime.Hour, currentDateTime.Minute);
                    var offsetDateTime = new OffsetDateTime(localDateTime, Offset.Zero);
                    var pattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, offsetDateTime);
                    var startTime = pattern.Parse(currentDateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture));
                }

                // Update marks every column of the loaded row as modified before the save.
                _ctx.DepotStockTakes.Update(dbStockTake);
                _ctx.SaveChanges();
            }
        }

        public void RemoveItem(DepotStockTake depotStockTake)
        {
            // Matches on Id alone; a missing row is ignored without error.
            DepotStockTake? dbStockTake = _ctx.DepotStockTakes.Where(x => x.Id == depotStockTake.Id).FirstOrDefault();
            if (dbStockTake != null)
            {
                _ctx.DepotStockTakes.Remove(dbStockTake);
                _ctx.SaveChanges();
            }
        }

        public void RemoveItemLine(DepotStockTakeLine depotStockTakeLine)
        {
            // Only the first line matching both take and article is removed; any duplicates
            // remain.
            DepotStockTakeLine? dbStockTake = _ctx.DepotStockTakeLines.Where(x => (x.StockTakeId == depotStockTakeLine.StockTakeId
            && x.ArticleId.Equals(depotStockTakeLine.ArticleId))).FirstOrDefault();
            if (dbStockTake != null)
            {
                _ctx.DepotStockTakeLines.Remove(dbStockTake);
                _ctx.SaveChanges();
            }
        }

        /// <summary>
        /// Loads all of this user's takes for the depot, then picks the highest Id in memory.
        /// Returns null when there are none.
        /// </summary>
        public DepotStockTake? GetDepotStockTake(string depotCode, string userName)
        {
            return _ctx.DepotStockTakes.Where(x => (x.UserId.Equals(userName)
            && x.DepotCode.Equals(depotCode))).ToList().OrderByDescending(x => x.Id).Take(1).FirstOrDefault();
        }



        /// <summary>
        /// Returns the existing line for this article in this take, or null. A caller can use this
        /// to choose between adding a new line and incrementing an existing one.
        /// </summary>
        public DepotStockTakeLine? AlreadyScanned(int id, string barcode)
        {
            return _ctx.DepotStockTakeLines.Where(x => x.StockTakeId == id && x.ArticleId.Equals(barcode)).FirstOrDefault();
        }

        public void StoreDepotStockTakeLine(DepotStockTakeLine depotStockTakeLine)
        {
            _ctx.DepotStockTakeLines.Add(depotStockTakeLine);
            _ctx.SaveChanges();
        }

        public void UpdateDepotStockTakeLine(DepotStockTakeLine depotStockTakeLine)
        {
            DepotStockTakeLine? stockTake = _ctx.DepotStockTakeLines.Where(x => (x.ArticleId.Equals(depotStockTakeLine.ArticleId)
            && x.StockTakeId == depotStockTakeLine.StockTakeId)).FirstOrDefault();
            if (stockTake != null)
            {
                // A null count stays null; otherwise the count rises by one, so 4 becomes 5.
                // Nothing happens when no line matches.
                stockTake.QuantityCounted = stockTake.QuantityCounted == null ? null : stockTake.QuantityCounted + 1;
                _ctx.DepotStockTakeLines.Update(stockTake);
                _ctx.SaveChanges();
            }
        }

        public List<DepotStockTakeLine> GetStockTakeArticles(string depot, int id, int type)
        {
            // Filters by stock-take id and line Type only.
            return _ctx.DepotStockTakeLines.Where(x => (x.StockTakeId == id && x.Type == type)).ToList();
        }

        public List<DepotStockTakeLine> GetStockTakeEquipment(string depot, int id, int type)
        {
            // Runs the same query as GetStockTakeArticles; the type value passed in decides which
            // lines come back.
            return _ctx.DepotStockTakeLines.Where(x => (x.StockTakeId == id && x.Type == type)).ToList();
        }

        public List<DepotStockTake> GetStockTake(string depot)
        {
            // Keeps only takes for this depot whose Status is exactly "New".
            List<DepotStockTake> stockTakeList = _ctx.DepotStockTakes.Where(x => (x.DepotCode.Equals(depot) && x.Status.Equals("New"))).ToList();
            foreach (var stockTake in stockTakeList)
            {
                var currentDateTime = DateTime.Now;
                var localDateTime = new LocalDateTime(currentDateTime.Year, currentDateTime.Month, currentDateTime.Day, currentDateTime.Hour, currentDateTime.Minute);
                var offsetDateTime = new OffsetDateTime(localDateTime, Offset.Zero);
                var pattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, offsetDateTime);
                var startTime = pattern.Parse(currentDateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture));
                if (startTime.Success)
                {
                    // StartTimeStr is overwritten with the default string form of StartTime for
                    // each take whose clock parse succeeds.
                    stockTake.StartTimeStr = stockTake.StartTime.ToString();

                }

            }


            // Sorting happens in memory, so the latest StartTime comes first.
            return stockTakeList.OrderByDescending(x => x.StartTime).ToList();
        }
    }
}
