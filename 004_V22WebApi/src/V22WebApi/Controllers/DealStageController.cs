/*
 * Serves deal stage records under V22/Api/DealStage/, forwarding each call to the deal stage
 * manager from the inherited business context.
 */
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using Microsoft.AspNetCore.Mvc;

namespace V22WebAPi.Controllers
{
    [Route("V22/Api/DealStage/")]
    [ApiController]
    public class DealStageController : RootApiController
    {
        [HttpGet("list")]
        public DealStageGridListEnvelope Get([FromQuery] DealStageListHelper listHelper)
        {
            var list = _btx.GetDealStageManager().GetGridListEnvelope(listHelper);
            return list;
        }

        /// <summary>
        /// This action has no HTTP attribute or route template of its own, so it sits at the
        /// controller's route for any verb, with id read from the query string.
        /// </summary>
        public Dealstage Get(long id)
        {
            return _btx.GetDealStageManager().GetByRecNo(id);
        }

        /// <summary>
        /// The route says Create, but the call is SaveDealStage, with the stage bound from the JSON
        /// body.
        /// </summary>
        [HttpPost]
        [Route("Create/")]
        public void Create([FromBody] Dealstage dealstage)
        {
            _btx.GetDealStageManager().SaveDealStage(dealstage);
        }

        [HttpGet]
        [Route("GetDealStageList/{dealRecNo}")]
        public List<Dealstage> GetDealStageList(long dealRecNo)
        {
            return _btx.GetDealStageManager().GetDealStageList(dealRecNo);
        }

        /// <summary>
        /// Despite the route name, the first value is a stage record number, and it is passed
        /// together with an integer stage type.
        /// </summary>
        [HttpPost]
        [Route("SaveDealStageByDealRecNo/{dealStageRecNo}/{stageType}")]
        public void SaveDealStageByDealRecNo(long dealStageRecNo, int stageType)
        {
            _btx.GetDealStageManager().SaveDealStageByDealRecNo(dealStageRecNo, stageType);
        }

    }
}
