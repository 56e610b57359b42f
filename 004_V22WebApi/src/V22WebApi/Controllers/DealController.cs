/*
 * Exposes deal records over HTTP under V22/Api/Deal/. Each action hands its route, query or body
 * values straight to the deal manager taken from the inherited _btx business context, and returns
 * whatever that manager returns without checks of its own. Besides the deal itself, it covers
 * owner changes, bulk delete and bulk update, notes, attachments and timeline entries.
 * GetTransport instead calls the separate Oxclocar manager. Because the base class swaps _btx for
 * the per-request context before each action, calls here use that context whenever one has been
 * stored.
 */
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using Microsoft.AspNetCore.Mvc;

namespace V22WebAPi.Controllers
{
    [Route("V22/Api/Deal/")]
    [ApiController]
    public class DealController : RootApiController
    {
        /// <summary>
        /// The helper's properties are filled from matching query-string keys, and the helper is
        /// passed on whole.
        /// </summary>
        [HttpGet("list")]
        public DealGridListEnvelope Get([FromQuery] DealListHelper listHelper)
        {
            var list = _btx.GetDealManager().GetGridListEnvelope(listHelper);
            return list;
        }

        /// <summary>
        /// Matches V22/Api/Deal/{id}. Literal routes such as list win over this template because
        /// literal segments outrank parameters. A non-numeric id fails binding, and [ApiController]
        /// then answers 400 on its own.
        /// </summary>
        [HttpGet("{id}")]
        public Deal Get(long id)
        {
            return _btx.GetDealManager().GetByRecNo(id);
        }


        /// <summary>
        /// GetView uses the manager's separate view lookup rather than GetByRecNo.
        /// </summary>
        [HttpGet]
        [Route ("GetView/{id}")]
        public Deal GetView(long id)
        {
            return _btx.GetDealManager().GetViewByRecNo(id);
        }

        [HttpGet]
        
        [Route("GetListbyLeadRecNo")]
        public List<Deal> GetListbyLeadRecNo([FromQuery] DealListHelper listHelper)
        {
            return _btx.GetDealManager().GetListByLeadRecNo(listHelper);
        }

        /// <summary>
        /// The method name speaks of leads, but the route and the manager call are the deal ones,
        /// and clients address it by the route.
        /// </summary>
        [HttpGet]
        [Route("GetDealWithActiviesListByDealRecNo/{id}")]
        public Deal GetLeadWithActiviesListByLeadRecNo(long id)
        {
            return _btx.GetDealManager().GetDealWithActiviesListByDealRecNo(id);
        }

        [HttpPost]
        [Route("Create")]
        public void Create([FromBody] Deal deal)
        {
            _btx.GetDealManager().Create(deal);
        }

        /// <summary>
        /// selectedRecNos arrives as one path segment and is passed on unparsed, so the manager
        /// decides how several numbers are separated inside it.
        /// </summary>
        [HttpPost]
        [Route("DealDeleteByDealRecNos/{selectedRecNos}")]
        public void DealDeleteByDealRecNos(string selectedRecNos)
        {
            _btx.GetDealManager().DealDeleteByDealRecNos(selectedRecNos);
        }

        /// <summary>
        /// All three values travel in the path, so a value containing an unencoded slash splits
        /// into extra segments and misses this route.
        /// </summary>
        [HttpPost]
        [Route("DealMassUpdateByDealRecNos/{dealSelectedRecNos}/{selectedFieldName}/{selectedFieldValue}")]
        public void DealMassUpdateByDealRecNos(string dealSelectedRecNos, string selectedFieldName,string selectedFieldValue)
        {
            _btx.GetDealManager().DealMassUpdateByDealRecNos(dealSelectedRecNos,selectedFieldName,selectedFieldValue);
        }

        /// <summary>
        /// This GET request performs the owner change. dealOwnerRecNo is taken as a string and
        /// passed through as is.
        /// </summary>
        [HttpGet]
        [Route("onChangeDealOwner/{recNo}/{dealOwnerRecNo}")]
        public void onChangeDealOwner(long recNo, string dealOwnerRecNo)
        {
             _btx.GetDealManager().onChangeDealOwner(recNo,dealOwnerRecNo);
        }


        /// <summary>
        /// The URL order is dealRecNo, orderBy, activityRecNo, while the parameters list
        /// activityRecNo second. Binding goes by name, so .../GetDealNotesList/7/x/3 gives
        /// dealRecNo 7, orderBy "x" and activityRecNo 3.
        /// </summary>
        [HttpGet]
        [Route("GetDealNotesList/{dealRecNo}/{orderBy}/{activityRecNo}/")]
        public List<Dealnote> GetDealNotesList(long dealRecNo, long activityRecNo, string orderBy)
        {
            return _btx.GetDealManager().GetDealNotesList(dealRecNo, activityRecNo, orderBy);
        }

        /// <summary>
        /// Forwards the deal number and the order text. The notes listing above still takes its own
        /// orderBy on each call.
        /// </summary>
        [HttpPost]
        [Route("ChangeNotesOrderByByDealRecNo/{dealRecNo}/{notesOrderBy}")]
        public void ChangeNotesOrderByByDealRecNo(long dealRecNo, string notesOrderBy)
        {
             _btx.GetDealManager().ChangeNotesOrderByByDealRecNo(dealRecNo, notesOrderBy);
        }

        [HttpPost]
        [Route("SaveDealNotes/")]
        public void SaveDealNotes([FromBody] Dealnote dealnote)
        {
            _btx.GetDealManager().SaveDealNotes(dealnote);
        }

        [HttpPost]
        [Route("DeleteDealNoteByNoteRecNo/{noteRecNo}")]
        public void DeleteDealNoteByNoteRecNo(long noteRecNo)
        {
            _btx.GetDealManager().DeleteDealNoteByNoteRecNo(noteRecNo);
        }
        /// <summary>
        /// Both numbers are required segments, and there is no form of this route without
        /// activityRecNo.
        /// </summary>
        [HttpGet]
        [Route("GetDealAttachmentList/{dealRecNo}/{activityRecNo}")]
        public List<Dealattachment> GetDealAttachmentList(long dealRecNo, long activityRecNo)
        {
            return _btx.GetDealManager().GetDealAttachmentList(dealRecNo, activityRecNo);
        }

        /// <summary>
        /// Timeline entries are fetched through the deal manager, with a master/sub-master number
        /// pair and a record-type string passed unchanged.
        /// </summary>
        [HttpGet]
        [Route("GetCrmTimeLineLogList/{masterRecNo}/{subMasterRecNo}/{recordTypeIn}")]
        public List<Crmtimelinelog> GetCrmTimeLineLogList(long masterRecNo, long subMasterRecNo, string recordTypeIn)
        {
            return _btx.GetDealManager().GetCrmTimeLineLogList(masterRecNo, subMasterRecNo, recordTypeIn);
        }

        [HttpPost]
        [Route("SaveDealAttachment/")]
        public void SaveDealAttachment([FromBody] Dealattachment dealAttachment)
        {
            _btx.GetDealManager().SaveDealAttachment(dealAttachment);
        }

        /// <summary>
        /// Code has no source attribute. As a simple type on an [ApiController] action with no
        /// matching route segment, it binds from the query string, e.g. GetTransport?Code=X.
        /// </summary>
        [HttpGet]
        [Route("GetTransport")]
        public List<Oxclocar> GetTransport(string Code)
        {
            return _btx.GetOxclocarManager().GetOxclocarList(Code);

        }
    }
}
