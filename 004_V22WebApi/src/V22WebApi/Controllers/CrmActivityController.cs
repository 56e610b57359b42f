/*
 * Serves CRM activity endpoints under V22/Api/CrmActivity/, forwarding each request to the
 * activity manager from the inherited _btx context. The endpoints cover a grid listing, lookups by
 * record number, meeting date, deal, lead or customer, and writes for activities, documents,
 * notes, statuses and timeline logs. Reads return the manager's result directly, and void writes
 * produce an empty 200. CopeTemplate is the one action with a try/catch: it builds a PDF through
 * an invoice service, and if that throws it stores a printing-log entry and returns null instead
 * of bytes.
 */
using NodaTime;
using BusinessTeir.Service;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using Microsoft.AspNetCore.Mvc;
using Serilog.Settings.Configuration;

namespace V22WebAPi.Controllers
{
    [Route("V22/Api/CrmActivity/")]
    [ApiController]
    public class CrmActivityController : RootApiController
    {
        private readonly ILogger<CrmActivityController> _logger;

        public CrmActivityController(ILogger<CrmActivityController> logger)
        {
            _logger = logger;
        }

        [HttpGet("list")]
        public CrmActivityGridListEnvelope Get([FromQuery] CrmActivityListHelper listHelper)
        {
            var result = _btx.GetCrmActivityManager().GetGridListEnvelope(listHelper);
            return result;
        }

        [HttpGet]
        [Route("GetCrmActivityByActivityRecNo/{activityRecNo}")]
        public Crmactivity GetCrmActivityByActivityRecNo(long activityRecNo)
        {
            return _btx.GetCrmActivityManager().GetCrmActivityByActivityRecNo(activityRecNo);
        }

        /// <summary>
        /// All four meeting date and time parts arrive as raw route strings and are passed on
        /// unparsed, so their format is whatever the manager accepts.
        /// </summary>
        [HttpGet]
        [Route("GetCrmActivityByMeetingDate/{meetingFrom}/{meetingFromTime}/{meetingTo}/{meetingToTime}")]
        public Crmactivity GetCrmActivityByMeetingDate(string meetingFrom, string meetingFromTime, string meetingTo, string meetingToTime)
        {
            return _btx.GetCrmActivityManager().GetCrmActivityByMeetingDate(meetingFrom, meetingFromTime, meetingTo, meetingToTime);
        }

        [HttpGet]
        [Route("GetEditCrmActivityByActivityRecNo/{activityRecNo}")]
        public Crmactivity GetEditCrmActivityByActivityRecNo(long activityRecNo)
        {           
            return _btx.GetCrmActivityManager().GetEditCrmActivityByActivityRecNo(activityRecNo);
        }

        [HttpGet]
        [Route("GetDealRecNoForNextActionList/{dealRecNo}")]
        public List<Crmactivity> GetDealRecNoForNextActionList(long dealRecNo)
        {
            return _btx.GetCrmActivityManager().GetDealRecNoForNextActionList(dealRecNo);
        }
        
        [HttpGet]
        [Route("GetListByLeadRecNo/{leadRecNo}")]
        public List<Crmactivity> GetListByLeadRecNo(long leadRecNo)
        {
            return _btx.GetCrmActivityManager().GetListByLeadRecNo(leadRecNo);
        }

        [HttpPost]
        [Route("Create/")]
        public void Create([FromBody] Crmactivity crmActivity)
        {
            _btx.GetCrmActivityManager().Create(crmActivity);
        }
        [HttpPost]
        [Route("SaveDocument/")]
        public void SaveDocument([FromBody] Meetingdocument meetingdocument)
        {
            _btx.GetCrmActivityManager().SaveDocument(meetingdocument);
        }
        [HttpPost]
        [Route("onChangeStatusActivity/{recNo}/{status}")]
        public void onChangeStatusActivity(long recNo,int status)
        {
             _btx.GetCrmActivityManager().onChangeStatusActivity(recNo, status);
        }

        /// <summary>
        /// notesOrderBy is passed through as a raw route string; GetCrmActivityNotesList below
        /// takes its orderBy in the same string form.
        /// </summary>
        [HttpPost]
        [Route("ChangeNotesOrderByByCrmActivityRecNo/{activityRecNo}/{notesOrderBy}")]
        public void ChangeNotesOrderByByCrmActivityRecNo(long activityRecNo, string notesOrderBy)
        {
            _btx.GetCrmActivityManager().ChangeNotesOrderByByCrmActivityRecNo(activityRecNo, notesOrderBy);
        }

        [HttpPost]
        [Route("saveActivityStatus/")]
        public void saveActivityStatus([FromBody] Crmtimelinelog crmTimeLineLog)
        {
            _btx.GetCrmActivityManager().SaveCrmActivityStatus(crmTimeLineLog);
        }


        [HttpGet]
        [Route("GetListByCustomerRecNo/{custCode}")]
        public List<Crmactivity> GetListByCustomerRecNo(string custCode)
        {
            return _btx.GetCrmActivityManager().GetListByCustomerRecNo(custCode);
        }

        [HttpGet]
        [Route("GetMeetingUserParticipantList/")]
        public List<Igxxusere> GetMeetingUserParticipantList([FromQuery] IgxxusereListHelper igxxusereListHelper)
        {
            return _btx.GetCrmActivityManager().GetMeetingUserParticipantList(igxxusereListHelper);
        }

        [HttpGet]
        [Route("GetMeetingDocumentList/{activityRecNo}")]
        public List<Meetingdocument> GetMeetingDocumentList(long activityRecNo)
        {
            return _btx.GetCrmActivityManager().GetMeetingDocumentList(activityRecNo);
        }


        [HttpGet]
        [Route("GetCrmActivityNotesList/{orderBy}/{activityRecNo}")]
        public List<CrmActivityNote> GetCrmActivityNotesList(string orderBy, long activityRecNo)
        {
            return _btx.GetCrmActivityManager().GetCrmActivityNotesList(orderBy, activityRecNo);

        }

        [HttpPost]
        [Route("SaveCrmActivityNotes/")]
        public void SaveCrmActivityNotes([FromBody] CrmActivityNote crmactivitynote)
        {
            _btx.GetCrmActivityManager().SaveCrmActivityNotes(crmactivitynote);
        }

        [HttpPost]
        [Route("DeleteCrmActivityNotesByRecNo/{recNo}")]
        public void DeleteCrmActivityNotesByRecNo(long recNo)
        {
            _btx.GetCrmActivityManager().DeleteCrmActivityNotesByRecNo(recNo);
        }


        /// <summary>
        /// masterRecNo and subMasterRecNo must bind as long or the request is rejected with 400;
        /// recordTypeIn is forwarded as an unparsed string.
        /// </summary>
        [HttpGet]
        [Route("GetCrmTimeLineLogList/{masterRecNo}/{subMasterRecNo}/{recordTypeIn}")]
        public List<Crmtimelinelog> GetCrmTimeLineLogList(long masterRecNo, long subMasterRecNo, string recordTypeIn)
        {
            return _btx.GetCrmActivityManager().GetCrmTimeLineLogList(masterRecNo, subMasterRecNo, recordTypeIn);
        }
        /// <summary>
        /// The route name differs from the method name: the action is reached at
        /// CopeTemplate/{recNo}, and recNo binds as int.
        /// </summary>
        [HttpGet]
        [Route("CopeTemplate/{recNo}")]
        public byte[]? onConvertedToProspect(int recNo)
        {
            CrmActivityListHelper listHelper = new CrmActivityListHelper();
            CrmActivityGridListEnvelope result = _btx.GetCrmActivityManager().GetGridListEnvelope(listHelper);

            try {

               
                // The invoice service receives recNo together with the default-constructed
                // listHelper created above.
                var tmpl = new InvoiceService().PrintCopeInvoicePdf(recNo, listHelper);

                return tmpl;
            }
            catch(Exception e)
            {
                // On failure, the exception's message and stack trace and the current local time
                // are saved through the activity manager's printlog, and execution falls through
                // to return null.
                PrintingLog log = new PrintingLog();
                log.Message = e.Message;
                log.StackTrace = e.StackTrace;
                // LocalDateTime.FromDateTime turns the server's local DateTime into a NodaTime
                // value that carries no offset or time zone.
                log.Time = LocalDateTime.FromDateTime(DateTime.Now);
                _btx.GetCrmActivityManager().printlog(log);
            }

            return null;
        }


    }
}
