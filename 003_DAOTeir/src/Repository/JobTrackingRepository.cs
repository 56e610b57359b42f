/*
 * Reads and writes job-tracking scan records and the tables around them through one Entity
 * Framework Core context. The two manifest views build a LoadingOrUnloadingJob from the manifest's
 * shipments, their consignments and their scans. Each scan is marked done when a matching LOADED
 * or UNLOADED article-tracking row exists. The write methods stamp times from the server clock
 * before saving, and every add, update or delete calls SaveChanges at once. The remaining methods
 * are single-table lookups and deletes by barcode, id or job id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using EntityModel.UiModel;
using EntityModel.Models;
using EntityModel;
using Microsoft.EntityFrameworkCore;
using NodaTime;
using NodaTime.Text;

namespace DAOTeir.Repository
{
    /// <summary>
    /// Each public method works on the one injected context, so all reads and writes share its
    /// change tracker and connection.
    /// </summary>
    public class JobTrackingRepository
    {
        /// <summary>
        /// Supplied once by the constructor and never replaced; the repository does not dispose it.
        /// </summary>
        private localdbContext _ctx;

        public JobTrackingRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }
        /// <summary>
        /// Despite the parameter name, the value is matched against jobid, and only PreScan events
        /// are returned.
        /// </summary>
        public List<Jobtracking> GetByDocNoId(int docno)
        {
            // The {0} placeholder is sent by FromSqlRaw as a database parameter, not spliced into
            // the SQL text.
            List<Jobtracking>? jobtrackings = _ctx.Jobtrackings.FromSqlRaw("SELECT * FROM jobtracking WHERE jobid={0} AND eventtype='PreScan';", docno).ToList();
            return jobtrackings;
        }
        /// <summary>
        /// Builds the loading view of manifest doc_no. It walks each manifest shipment to its
        /// consignment, then to that consignment's PreScan and ScanCode rows, and marks an article
        /// loaded when a LOADED article-tracking row carries the same scan id.
        /// </summary>
        public LoadingOrUnloadingJob GetLoadingArticles(string man_no, int doc_no)
        {
            
            List<Consignment> Consignments =new List<Consignment>();
            // One row per consignment on the manifest; their order sets the order of Consignments
            // in the result.
            List<Oxcmfstd> shipments = _ctx.Oxcmfstds.Where(x=>x.DocNo == doc_no).ToList();
            // Fetches in one query every scan whose jobid is a con note number on this manifest.
            // The loop then splits them per consignment by Jobref.
            List<Jobtracking> jobtrackings=_ctx.Jobtrackings.FromSqlRaw("SELECT * FROM jobtracking WHERE (eventtype = 'PreScan' OR EventType = 'ScanCode') AND jobid IN (SELECT con_note_no FROM oxcmfstd WHERE doc_no={0})", doc_no).ToList();
            // Loaded scans for this manifest are loaded once, so the per-scan match below runs in
            // memory.
            List<ArticleTracking> articleTrackings = _ctx.ArticleTrackings.Where(x => x.ManDocNo!=null && x.ManDocNo.Equals(doc_no) && x.ActivityType.Equals("LOADED")).ToList();
            foreach (var shipment in shipments)
            {
                // A shipment with no matching consignment is skipped; a destination code with no
                // locality row leaves the suburb empty.
                Oxcconne? consignment=_ctx.Oxcconnes.Where(x=>x.RefNo.Equals(shipment.ConRefNo)).FirstOrDefault();
                if (consignment == null) continue;
                Igtllocar? towncode=_ctx.Igtllocars.Where(x=>x.LocCode==consignment.DestinCode).FirstOrDefault();
                Consignment Consignment=new Consignment(consignment.DocNo, consignment.RefNo, consignment.SendName,consignment.RecName, consignment.RAddress1, towncode?.Suburb, consignment.RecState, consignment.RecPostCode);
                Consignments.Add(Consignment);
                // Scans are tied to a consignment by Jobref equal to its RefNo, not by jobid. A
                // consignment with no such scans still appears, with an empty article list.
                List<Jobtracking>? conjobtrackings = jobtrackings.Where(x => x.Jobref == consignment.RefNo).ToList();
                if (conjobtrackings != null && conjobtrackings.Count > 0)
                {
                    foreach (Jobtracking conjobtracking in conjobtrackings)
                    {
                        // The item supplies weight and volume; an item id with no matching line
                        // gives no weight and volume.
                        Oxciteme? itemee = _ctx.Oxcitemes.Where(x => x.LineId == conjobtracking.Itemid).FirstOrDefault();
                        // Matched by ScanId equal to the scan's Content, for example a barcode. If
                        // several rows match, the first returned is used.
                        ArticleTracking? artTrackings = articleTrackings.Where(x => x.ScanId.Equals(conjobtracking.Content) && x.ActivityType.Equals("LOADED")).FirstOrDefault();
                        if (artTrackings == null)
                        {
                            // Not yet loaded: the loaded flag is false, user and the field before
                            // it are null, and no trailer is set.
                            ConsignmentArticle consignmentArticle = new ConsignmentArticle(consignment.DocNo,conjobtracking.Itemid.ToString(),conjobtracking.Content,"",false, null, null, itemee?.ItemWt, itemee?.ItemVol, "", "");
                            Consignment.articles.Add(consignmentArticle);
                        }
                        else
                        {
                            // Loaded: the flag is true, and the loading user and trailer come from
                            // the matching article-tracking row.
                            ConsignmentArticle consignmentArticle = new ConsignmentArticle(consignment.DocNo,conjobtracking.Itemid.ToString(),conjobtracking.Content,"",true, "", artTrackings.UserId, itemee?.ItemWt, itemee?.ItemVol, "", artTrackings.TrailerNo);
                            Consignment.articles.Add(consignmentArticle);
                        }
                    }
                }
            }
            // The job is built with 1 here and with 2 in GetUnLoadingArticles; the rest of the
            // shape is the same.
            LoadingOrUnloadingJob loadingjob = new LoadingOrUnloadingJob(1, doc_no, man_no, Consignments);
            return loadingjob;
        }
        /// <summary>
        /// Builds the unloading view of manifest doc_no. Unlike the loading view, its articles come
        /// from the LOADED article-tracking rows rather than from scans. Each one is marked done
        /// when an UNLOADED row with the same scan id exists.
        /// </summary>
        public LoadingOrUnloadingJob GetUnLoadingArticles(string man_no, int doc_no)
        {
            List<Consignment> Consignments =new List<Consignment>();
            List<Oxcmfstd> shipments = _ctx.Oxcmfstds.Where(x=>x.DocNo == doc_no).ToList();
            List<Jobtracking> jobtrackings=_ctx.Jobtrackings.FromSqlRaw("SELECT * FROM jobtracking WHERE (eventtype = 'PreScan' OR EventType = 'ScanCode') AND jobid IN (SELECT con_note_no FROM oxcmfstd WHERE doc_no={0})", doc_no).ToList();
            List<ArticleTracking> articleTrackings = _ctx.ArticleTrackings.Where(x => x.ManDocNo != null && x.ManDocNo.Equals(doc_no) && x.ActivityType.Equals("LOADED")).ToList();
            List<ArticleTracking> articleUnLoadTrackings = _ctx.ArticleTrackings.Where(x => x.ManDocNo != null && x.ManDocNo.Equals(doc_no)  && x.ActivityType.Equals("UNLOADED")).ToList();
            // This item list is read but not used below; weights and volumes are passed as 0.
            List<Oxciteme> items= _ctx.Oxcitemes.Where(x => x.DocNo == doc_no).ToList();
            foreach (var shipment in shipments)
            {
                Oxcconne? consignment=_ctx.Oxcconnes.Where(x=>x.RefNo.Equals(shipment.ConRefNo)).FirstOrDefault();
                if (consignment == null) continue;
                // Here the raw DestinCode fills the slot that the loading view fills with the
                // locality suburb.
                Consignment Consignment=new Consignment(consignment.DocNo, consignment.RefNo, consignment.SendName,consignment.RecName, consignment.RAddress1, consignment.DestinCode, consignment.RecState, consignment.RecPostCode);
                Consignments.Add(Consignment);
                // Loaded rows are tied to the consignment by their own ConRefNo, so only articles
                // already loaded on this manifest are listed.
                List<ArticleTracking>? conjobtrackings = articleTrackings.Where(x => x.ConRefNo == consignment.RefNo).ToList();
                if (conjobtrackings != null && conjobtrackings.Count > 0)
                {
                    foreach (var conjobtracking in conjobtrackings)
                    {
                        // The unloading user and trailer come from this UNLOADED row, while the
                        // bay code comes from the LOADED row.
                        ArticleTracking? artTrackings = articleUnLoadTrackings.Where(x => x.ScanId.Equals(conjobtracking.ScanId) && x.ActivityType.Equals("UNLOADED")).FirstOrDefault();
                        if (artTrackings == null)
                        {
                            // The article id is the article-tracking row's own Id, not a scan item
                            // id.
                            ConsignmentArticle consignmentArticle = new ConsignmentArticle(consignment.DocNo,conjobtracking.Id.ToString(),conjobtracking.ScanId,"",false, null, null, 0, 0, conjobtracking.BayCode, "");
                            Consignment.articles.Add(consignmentArticle);
                        }
                        else
                        {
                            ConsignmentArticle consignmentArticle = new ConsignmentArticle(consignment.DocNo,conjobtracking.Id.ToString(),conjobtracking.ScanId,"",true, "", artTrackings.UserId, 0, 0, conjobtracking.BayCode, artTrackings.TrailerNo);
                            Consignment.articles.Add(consignmentArticle);
                        }
                    }
                }
            }
            LoadingOrUnloadingJob loadingjob = new LoadingOrUnloadingJob(2, doc_no, man_no, Consignments);
            return loadingjob;
        }
        /// <summary>
        /// Returns null when no bay has this barcode.
        /// </summary>
        public DepotBay CheckBay(string barcode)
        {
            DepotBay? depotBay = _ctx.DepotBays.Where(x => x.Barcode.Equals(barcode)).FirstOrDefault();
             return depotBay;
        }
        /// <summary>
        /// First scan whose Content equals the barcode, or null. With several matches and no
        /// ordering, which row is returned is not fixed.
        /// </summary>
        public Jobtracking GetArticleId(string barcode)
        {
            Jobtracking? article = _ctx.Jobtrackings.Where(x => x.Content.Equals(barcode)).FirstOrDefault();
            return article;
        }
        /// <summary>
        /// Loads the whole equipment table into memory.
        /// </summary>
        public List<Equipment> GetEquipments()
        {
            List<Equipment>? equipments = _ctx.Equipment.ToList();
            return equipments;
        }
        /// <summary>
        /// Loads the whole equipment barcode table into memory.
        /// </summary>
        public List<EquipmentBarcode> GetEquipmentsBarcodesList()
        {
            List<EquipmentBarcode>? equipmentsBarcodes = _ctx.EquipmentBarcodes.ToList();
            return equipmentsBarcodes;
        }
        /// <summary>
        /// Same lookup as GetArticleId: first scan with this Content, or null.
        /// </summary>
        public Jobtracking GetArticlesWithNoManifest(string barcode)
        {
            Jobtracking? LoadedArticle = _ctx.Jobtrackings.Where(x => x.Content == barcode).FirstOrDefault();
            return LoadedArticle;
        }

        /// <summary>
        /// Each of the three string fields is only checked for presence and for the default
        /// DateTime text. The value stored in the matching time field is built from the current
        /// server clock, not from the string. The row is then inserted and saved.
        /// </summary>
        public void AddJobtracking(Jobtracking jobtracking)
        {
            // add event time
            if (!string.IsNullOrEmpty(jobtracking.EventdateStr) && !jobtracking.EventdateStr.Equals("0001-01-01T00:00:00"))
            {
                // get current date
                DateTime dateTime = DateTime.Now;
                
                // Seconds are dropped here. This value is only the pattern's template, which fills
                // fields the text does not supply.
                OffsetDateTime offsetDateTime = new OffsetDateTime(
                    new LocalDateTime(dateTime.Year, 
                    dateTime.Month, 
                    dateTime.Day, 
                    dateTime.Hour, 
                    dateTime.Minute), 
                    Offset.Zero);

                // The clock is formatted and parsed back with the same invariant-culture pattern,
                // so the parse normally succeeds. A failed parse leaves the field unchanged.
                var nodaTimePatternParser = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, offsetDateTime);
                ParseResult<OffsetDateTime> parseResult = nodaTimePatternParser.Parse(dateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture));
                
                if (parseResult.Success)
                {
                    // Only the calendar date is kept for Eventdate; Starttime and Servertime below
                    // keep the local date and time.
                    jobtracking.Eventdate = parseResult.Value.Date;
                }
            }

            // add start time
            if (!string.IsNullOrEmpty(jobtracking.StarttimeStr) && !jobtracking.StarttimeStr.Equals("0001-01-01T00:00:00"))
            {
                // get current date
                DateTime dateTime = DateTime.Now;
                
                OffsetDateTime offsetDateTime = new OffsetDateTime(
                    new LocalDateTime(dateTime.Year, 
                    dateTime.Month, 
                    dateTime.Day, 
                    dateTime.Hour, 
                    dateTime.Minute), 
                    Offset.Zero);

                var nodaTimePatternParser = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, offsetDateTime);
                ParseResult<OffsetDateTime> parseResult = nodaTimePatternParser.Parse(dateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture));
                
                if (parseResult.Success)
                {
                    // Same clock round trip as above, stored as a local date and time without the
                    // offset.
                    jobtracking.Starttime = parseResult.Value.LocalDateTime;
                }
            }

            // parse server time
            if (!string.IsNullOrEmpty(jobtracking.ServertimeStr) && !jobtracking.ServertimeStr.Equals("0001-01-01T00:00:00"))
            {
                // get current date
                DateTime dateTime = DateTime.Now;
                
                OffsetDateTime offsetDateTime = new OffsetDateTime(
                    new LocalDateTime(dateTime.Year, 
                    dateTime.Month, 
                    dateTime.Day, 
                    dateTime.Hour, 
                    dateTime.Minute), 
                    Offset.Zero);

                var nodaTimePatternParser = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, offsetDateTime);
                ParseResult<OffsetDateTime> parseResult = nodaTimePatternParser.Parse(dateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture));

                if (parseResult.Success)
                {
                    // Overwrites any Servertime already set on the incoming entity.
                    jobtracking.Servertime = parseResult.Value.LocalDateTime;
                }
            }
            _ctx.Jobtrackings.Add(jobtracking);
            _ctx.SaveChanges();
        }
        
        
        // add manifest summary
        public void AddManifestSummary(Manifestsummary summary)
        {
            
            // add event time
            if (!string.IsNullOrEmpty(summary.ActivityTimeStr) && !summary.ActivityTimeStr.Equals("0001-01-01T00:00:00"))
            {
                // get current date
                DateTime dateTime = DateTime.Now;
                
                // Same clock-based stamping as AddJobtracking: the ActivityTimeStr text only
                // decides whether ActivityTime is set.
                OffsetDateTime offsetDateTime = new OffsetDateTime(
                    new LocalDateTime(dateTime.Year, 
                    dateTime.Month, 
                    dateTime.Day, 
                    dateTime.Hour, 
                    dateTime.Minute), 
                    Offset.Zero);

                var nodaTimePatternParser = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, offsetDateTime);
                ParseResult<OffsetDateTime> parseResult = nodaTimePatternParser.Parse(dateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture));
                
                if (parseResult.Success)
                {
                    summary.ActivityTime = parseResult.Value.LocalDateTime;
                }
            }
            _ctx.Manifestsummaries.Add(summary);
            _ctx.SaveChanges();
        }

        // This method is used to remove the article that has been loaded
        public void RemoveArticlesLoadedJobTracking(Jobtracking Jobtracking)
        { 

            // Only a row with no Jobref is matched. If none exists, nothing is removed.
            Jobtracking? Jobtr = _ctx.Jobtrackings.Where(x => x.Content.Equals(Jobtracking.Content) && x.Jobref == null).FirstOrDefault();
            // Skipping here avoids calling Remove with null.
            if (Jobtr == null) return;
          
            _ctx.Jobtrackings.Remove(Jobtr);
            _ctx.SaveChanges();
        }
        /// <summary>
        /// This function calls the data in the database table of itgfileattach by its imageid and return the image to its controller.
        /// </summary>
        public byte[] GetImage(int imageId)
        {
            // A missing id returns null rather than throwing; otherwise the stored bytes are
            // returned.
            Itgfileattach file = _ctx.Itgfileattaches.Where(x=>x.Id == imageId).FirstOrDefault();
            if (file == null)
            {
                return null;
            }
          else 
             {
                return file.File;
             }
         
        }
        
        /// <summary>
        /// Inserts the floor scan as given, with no time stamping or checks.
        /// </summary>
        public void StoreFloorScan(Floorscanitem floorscan)
        {

            _ctx.Floorscanitems.Add(floorscan);
            _ctx.SaveChanges();
        }
        
        /// <summary>
        /// Returns null when no row has this Id.
        /// </summary>
        public Jobtracking? Get(int Id)
        {
            Jobtracking? jobtracking = _ctx.Jobtrackings.Where(x=>x.Id == Id).FirstOrDefault();
            return jobtracking;
        }
        public void Create(Jobtracking jobtracking)
        {

            // A caller-supplied Servertime is kept; only a missing one is filled from the server
            // clock.
            jobtracking.Servertime= (!jobtracking.Servertime.HasValue) ? LocalDateTime.FromDateTime(DateTime.Now) : jobtracking.Servertime;
            _ctx.Jobtrackings.Add(jobtracking);
            _ctx.SaveChanges();
        }

        /// <summary>
        /// Unlike AddJobtracking, the event date and time come from deviceTime, while only a
        /// missing Servertime is taken from the server clock. The returned entity is the tracked
        /// one, so any key generated on save is on it.
        /// </summary>
        public Jobtracking CreateJob(Jobtracking jobtracking, String userId, String timezone, DateTime deviceTime, decimal latitude, decimal longitude)
        {
            jobtracking.Servertime = (!jobtracking.Servertime.HasValue) ? LocalDateTime.FromDateTime(DateTime.Now) : jobtracking.Servertime;
            // For example, a device time of 14:35 on the third of a month gives Eventdate as that
            // date and Eventtime "14:35".
            jobtracking.Eventdate = LocalDateTime.FromDateTime(deviceTime).Date;
            jobtracking.Eventtime= deviceTime.ToString("HH:mm");
            jobtracking.User = userId;
            jobtracking.Latitude = latitude;
            jobtracking.Longtitude = longitude;
            jobtracking.Timezone = timezone;
            // Add returns an EntityEntry, and its Entity is the same object that was passed in.
            Jobtracking jt=_ctx.Jobtrackings.Add(jobtracking).Entity;
            _ctx.SaveChanges();
            return jt;
        }
        /// <summary>
        /// Update marks the whole entity as modified, so every column is written, not only the
        /// changed ones.
        /// </summary>
        public void Update(Jobtracking jobtracking)
        {
            _ctx.Jobtrackings.Update(jobtracking);
            _ctx.SaveChanges();
        }
        /// <summary>
        /// The record is tracked by the query, so setting Content is enough for SaveChanges to
        /// write it.
        /// </summary>
        public void UpdateJobtrackingRecord(string content, int jobtrackingid)
        {
            Jobtracking? record = _ctx.Jobtrackings.Where(m => m.Id == jobtrackingid).FirstOrDefault();
            record.Content = content;
            _ctx.SaveChanges();
        }
        /// <summary>
        /// Removes every scan row for this job id, whatever its event type; zero matches saves
        /// nothing.
        /// </summary>
        public void DeleteRecord(int docid)
        {
            List<Jobtracking> record = _ctx.Jobtrackings.Where(s => s.Jobid == docid).ToList();
            _ctx.Jobtrackings.RemoveRange(record);
            _ctx.SaveChanges();
        }
        public void DeleteConsignmentList(int docno)
        {
            // Removes only ScanCode rows, so PreScan rows for the job remain.
            List<Jobtracking> record = _ctx.Jobtrackings.Where(s => s.Jobid == docno && s.Eventtype == "ScanCode").ToList();
            _ctx.Jobtrackings.RemoveRange(record);
            _ctx.SaveChanges();
        }
        public Jobtracking LastInsertData(int? id, int? itemid)
        {
            // Rows are ordered by Id, so "last" is the most recently inserted matching row.
            Jobtracking? record = _ctx.Jobtrackings.Where(a => a.Jobid == id && a.Itemid == itemid).OrderBy(a => a.Id).LastOrDefault();
            return record;
        }
        /// <summary>
        /// This mehtod is used to get jobtracking record based on Jobid
        /// </summary>
        public List<Jobtracking> GetJobs(List<int> doces)
        {
            // Jobid is nullable, so the ids are cast to int? for Contains to match its type; the
            // list becomes an IN query.
            var nullableInts = doces.Cast<int?>().ToArray();
            List<Jobtracking> jobtracking = _ctx.Jobtrackings.Where(s => nullableInts.Contains(s.Jobid)).ToList();
            return jobtracking;
        }
    }
}
