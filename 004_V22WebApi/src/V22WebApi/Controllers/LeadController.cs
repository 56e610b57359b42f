/*
 * Serves lead records under V22/Api/lead/ by passing bound values to the lead manager from the
 * inherited business context. It covers grid and customer listings, single and view lookups,
 * creation, notes, owner and stage changes, conversion, and a timeline list. Four actions share
 * the name Get and are told apart by route and parameters. Only the notes listing does work of its
 * own, copying route values into its list helper before the manager call.
 */
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using DAOTier;
using DAOTier.ListEnvelopes;
using DAOTier.ListHelpers;
using EntityModel.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using NodaTime;



namespace V22WebAPi.Controllers
{
    [Route("V22/Api/lead/")]
    [ApiController]
    public class LeadController : RootApiController
    {
        [HttpGet("list")]
        public LeadGridListEnvelope Get([FromQuery] LeadListHelper listHelper)
        {
            var list = _btx.GetLeadManager().GetGridListEnvelope(listHelper);
            return list;
        }

        [HttpGet]
        [Route("GetLeadWithActiviesListByLeadRecNo/{id}/{activitiesRecNo}")]
        public Lead GetLeadWithActiviesListByLeadRecNo(long id, long activitiesRecNo)
        {
            return _btx.GetLeadManager().GetLeadWithActiviesListByLeadRecNo(id, activitiesRecNo);
        }

        /// <summary>
        /// This action has no HTTP attribute or route template, so it is reached at the
        /// controller's route with id taken from the query string.
        /// </summary>
        public Lead Get(long id)
        {
            return _btx.GetLeadManager().GetByRecNo(id);
        }

        [HttpGet]
        [Route("GetView/{id}")]
        public Lead GetView(long id)
        {
            return _btx.GetLeadManager().GetViewByRecNo(id);
        }

        /// <summary>
        /// Returns the same instance it received after Create has run, not a fresh read, so the
        /// response reflects whatever Create set on that object.
        /// </summary>
        [HttpPost("createLead")]
        public Lead CreateLead([FromBody] Lead lead)
        {
            _btx.GetLeadManager().Create(lead);

            return lead;
        }

        [HttpPost]
        [Route("ChangeNotesOrderByDealRecNo/{leadRecNo}/{notesOrderBy}")]
        public void ChangeNotesOrderByDealRecNo(long leadRecNo, string notesOrderBy)
        {
            _btx.GetLeadManager().ChangeNotesOrderByDealRecNo(leadRecNo,notesOrderBy);
        }

        /// <summary>
        /// Route values are written into the helper after query binding, so they replace any query
        /// values for the same fields. orderBy goes into both orderBy and, through a cast to the
        /// base ListHelper type, orderByFlow.
        /// </summary>
        [HttpGet]
        [Route("GetLeadNotesList/{leadRecNo}/{activityRecNo}/{orderBy}")]
        public LeadnoteListEnvelope Get([FromQuery] LeadnoteListHelper listHelper, long leadRecNo, string orderBy)
        {
            listHelper.LeadRecNo = leadRecNo; listHelper.orderBy = orderBy; ((DAOTeir.ListHelpers.ListHelper)listHelper).orderByFlow = orderBy;
            var list = _btx.GetLeadManager().GetLeadNotesListEnvelope(listHelper);
            return list;
        }

        [HttpPost]
        [Route("SaveLeadNotes/")]
        public void SaveLeadNotes([FromBody] Leadnote leadNote)
        {
            _btx.GetLeadManager().SaveLeadNotes(leadNote);
        }

        [HttpPost]
        [Route("onConvertedToProspect/{recNo}")]
        public void onConvertedToProspect(long recNo)
        {
            _btx.GetLeadManager().onConvertedToProspect(recNo);
        }

        [HttpPost]
        [Route("onChangeLeadOwner/{recNo}/{leadOwnerRecNo}")]
        public void onChangeLeadOwner(long recNo, string leadOwnerRecNo)
        {
            _btx.GetLeadManager().onChangeLeadOwner(recNo, leadOwnerRecNo);
        }

        /// <summary>
        /// Only Recno, Leadstage and stageRemarks of the posted lead reach the manager, and Recno
        /// is cast to long for the call.
        /// </summary>
        [HttpPost]
        [Route("onChangeStage/")]
        public void onChangeStage(Lead lead)
        {
           _btx.GetLeadManager().onChangeStage((long)lead.Recno,lead.Leadstage, lead.stageRemarks);
        }

        /// <summary>
        /// The segment is named custCode and passed as a string.
        /// </summary>
        [HttpGet]
        [Route("GetListByCustomerRecNo/{custCode}")]
        public List<Lead> GetListByCustomerRecNo(string custCode)
        {
         return _btx.GetLeadManager().GetListByCustomerRecNo(custCode);
        }

        [HttpPost]
        [Route("DeleteLeadNoteByRecNo/{recNo}")]
        public void DeleteLeadNoteByRecNo(long recNo)
        {
            _btx.GetLeadManager().DeleteLeadNoteByRecNo(recNo);
        }

        /// <summary>
        /// Returns a lead's timeline entries as a grid envelope from GetGridListEnvelope1, with all
        /// filters taken from the query-string helper.
        /// </summary>
        [HttpGet]
        [Route("GetLeadTimeLineByLeadRecNo")]
        public CrmtimelinelogGridListEnvelope Get([FromQuery] CrmtimelinelogListHelper listHelper)
        {
            var list = _btx.GetLeadManager().GetGridListEnvelope1(listHelper);
            return list;
        }
    }
}
