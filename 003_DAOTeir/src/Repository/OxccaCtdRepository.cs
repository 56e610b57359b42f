/*
 * Reads and writes Oxccactd activity rows, which carry a document number, action code, date, time
 * and description, and reads Manifestsummary rows for loading and unloading. Writers either save a
 * row built by the caller or build one from arguments, stamping the date and, on some paths, the
 * time from the local clock. Readers look rows up by id, by document number with an action code or
 * description, or by manifest number with a status, and several fill string copies of date and
 * time fields before returning. All writes save at once through the injected context.
 */
using System.Globalization;
using DAOTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using Microsoft.EntityFrameworkCore;
using NodaTime;
using NodaTime.Text;
using NodaTime.Extensions;

namespace DAOTeir.Repository
{
    public class OxccaCtdRepository
    {
        private localdbContext _ctx;

        public OxccaCtdRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public Oxccactd Get(int Id)
        {
            return _ctx.Oxccactds.Where(x => x.Id == Id).FirstOrDefault();
        }

        /// <summary>
        /// Despite being named Id, the argument is matched against DocNo together with the action
        /// code; returns the first match or null.
        /// </summary>
        public Oxccactd GetUpdateFailActivity(int Id,string code)
        {
            return _ctx.Oxccactds.Where(x => x.DocNo == Id && x.ActionCode==code).FirstOrDefault();
        }

        public List<Oxccactd> GetSentConsignmentList(int docNo)
        {
            // Picks the latest activity for the document whose action code starts with "SENT.",
            // newest by date then time; EF Core turns {0} into a query parameter. With LIMIT 1 the
            // list holds at most one row.
            return _ctx.Oxccactds.FromSqlRaw(@"SELECT * FROM oxccactd WHERE action_code LIKE 'SENT.%'  AND doc_no={0} ORDER BY act_date DESC, act_time DESC LIMIT 1;", docNo).ToList();
        }

        public void Create(Oxccactd oxccactd)
        {
            _ctx.Oxccactds.Add(oxccactd);
            _ctx.SaveChanges();
        }
        /// <summary>
        /// Builds a document activity from arguments: DocType is fixed to "C" and ActDate is
        /// today's local date, while ActTime is left unset.
        /// </summary>
        public void Create(int docno, string actioncode, string userId, string refno, string description, string hideFromCust)
        {
            Oxccactd oxccactd = new Oxccactd();

            oxccactd.DocNo = docno;
            oxccactd.DocType = "C";
            oxccactd.ActionCode = actioncode;
            oxccactd.ActDate = LocalDate.FromDateTime(DateTime.Now);
            oxccactd.UserId = userId;
            oxccactd.RefNo = refno;
            oxccactd.Description = description;
            oxccactd.HideFromCust = hideFromCust;

            _ctx.Oxccactds.Add(oxccactd);
            _ctx.SaveChanges();
        }

        public void Update(Oxccactd oxccactd)
        {
            _ctx.Oxccactds.Update(oxccactd);
            _ctx.SaveChanges();
        }
        /// <summary>
        /// Restamps an existing activity, found by Id and action code, with the current date and
        /// time and stores the reason as its description.
        /// </summary>
        public void UpdateRecordOnceConsignmentCreated(int id,string code,string reason)
        {
            Oxccactd oxccactd = new Oxccactd();
            oxccactd= _ctx.Oxccactds.Where(m => m.Id == id && m.ActionCode==code).FirstOrDefault();
            // The date comes from the system default time zone through NodaTime and the time below
            // from DateTime.Now, so both follow the machine's local clock.
            oxccactd.ActDate =SystemClock.Instance.InTzdbSystemDefaultZone().GetCurrentLocalDateTime().Date;
            // "HH:mm" is 24-hour with no seconds, so 2:05 pm is stored as "14:05".
            oxccactd.ActTime = DateTime.Now.ToString("HH:mm").ToString();
            oxccactd.Description = reason;
            // No Update call is made: the row was loaded by this context, so its changed
            // properties are tracked and written by SaveChanges.
            _ctx.SaveChanges();    
        }

        /// <summary>
        /// Inserts a caller-built activity after setting ActDate and ActTime from the current
        /// clock; if the parse fails, the caller's own date and time are kept.
        /// </summary>
        public void Summary(Oxccactd oxccactd)
        {
            DateTime dateTime = DateTime.Now;

            OffsetDateTime dt = new OffsetDateTime(new LocalDateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute), Offset.Zero);

            string dateStr = dateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture);

            OffsetDateTimePattern pattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, dt);

            ParseResult<OffsetDateTime> results = pattern.Parse(dateStr);

            if (results.Success)
            {
                oxccactd.ActDate = results.Value.Date;
                // ActTime holds text; here it is the NodaTime time-of-day string.
                oxccactd.ActTime = results.Value.TimeOfDay.ToString();
                }
            _ctx.Oxccactds.Add(oxccactd);
            _ctx.SaveChanges();


        }
        
       /// <summary>
       /// Returns the first manifest summary with the given number and status "Loaded", after
       /// copying its ActivityTime into ActivityTimeStr.
       /// </summary>
       public Manifestsummary GetLoadingDetails(string manNo)
        {  Manifestsummary manifestsummary;         
            manifestsummary = _ctx.Manifestsummaries.Where(x => x.ManNo.Equals(manNo)&&x.Status.Equals("Loaded")).FirstOrDefault();

            DateTime dateTime = DateTime.Now;

            OffsetDateTime dt = new OffsetDateTime(new LocalDateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute), Offset.Zero);

            string dateStr = dateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture);

            OffsetDateTimePattern pattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, dt);

            ParseResult<OffsetDateTime> results = pattern.Parse(dateStr);

            if (results.Success)
            {
                manifestsummary.ActivityTimeStr = manifestsummary.ActivityTime.ToString();
            }

            return manifestsummary;
        }

        /// <summary>
        /// Same as GetLoadingDetails, but for the status "Unloaded".
        /// </summary>
        public Manifestsummary GetUnloadingDetails(string manNo)
        {
            Manifestsummary manifestsummary;
            manifestsummary = _ctx.Manifestsummaries.Where(x => x.ManNo.Equals(manNo) && x.Status.Equals("Unloaded")).FirstOrDefault();

            DateTime dateTime = DateTime.Now;

            OffsetDateTime dt = new OffsetDateTime(new LocalDateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute), Offset.Zero);

            string dateStr = dateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture);

            OffsetDateTimePattern pattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, dt);

            ParseResult<OffsetDateTime> results = pattern.Parse(dateStr);

            if (results.Success)
            {
                manifestsummary.ActivityTimeStr = manifestsummary.ActivityTime.ToString();
            }

            return manifestsummary;
        }

        /// <summary>
        /// Finds a document's loading-start activity by its description text "Loading Started", not
        /// by action code, and copies ActDate and ActTime into their string fields.
        /// </summary>
        public Oxccactd GetLoadingStart(int doc_no)
        {
            Oxccactd oxccactd;
            oxccactd =_ctx.Oxccactds.Where(x => x.DocNo == doc_no && x.Description.Equals("Loading Started")).FirstOrDefault();

            DateTime dateTime = DateTime.Now;
          
            OffsetDateTime dt = new OffsetDateTime(new LocalDateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute), Offset.Zero);

            string dateStr = dateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture);

            OffsetDateTimePattern pattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, dt);

            ParseResult<OffsetDateTime> results = pattern.Parse(dateStr);

            if (results.Success)
            {
                oxccactd.ActDateStr = oxccactd.ActDate.ToString();
                oxccactd.ActTimeStr=oxccactd.ActTime.ToString();
            }

            return oxccactd;
        }
        /// <summary>
        /// Same as GetLoadingStart, but for the description "Unloading Started".
        /// </summary>
        public Oxccactd GetUnloadingStart(int doc_no)
        {
            Oxccactd oxccactd;
            oxccactd = _ctx.Oxccactds.Where(x => x.DocNo == doc_no && x.Description.Equals("Unloading Started")).FirstOrDefault();

            DateTime dateTime = DateTime.Now;

            OffsetDateTime dt = new OffsetDateTime(new LocalDateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute), Offset.Zero);

            string dateStr = dateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture);

            OffsetDateTimePattern pattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, dt);

            ParseResult<OffsetDateTime> results = pattern.Parse(dateStr);

            if (results.Success)
            {
                oxccactd.ActDateStr = oxccactd.ActDate.ToString();
                oxccactd.ActTimeStr = oxccactd.ActTime.ToString();
            }

            return oxccactd;
        }

        
    }
}
