/*
 * Serves CRM dropdown-list endpoints under V22/Api/CrmDropdownList/, each forwarding to the
 * dropdown manager from the inherited _btx context. Five reads fetch values for a fixed entity:
 * lead, deal, task, activity or call. A sixth read takes the entity and the field name from the
 * route. Every read passes isActiveIn through as a string. The writes change one entry's active
 * flag, send a list for sort-order update, or create an entry.
 */
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace V22WebAPi.Controllers
{
    [Route("V22/Api/CrmDropdownList/")]
    [ApiController]
    public class CrmDropdownListController : RootApiController
    {

        [HttpGet]
        [Route("GetDropdownValuesForLeadEntity/{isActiveIn}")]
        public List<Crmdropdownlist> GetDropdownValuesForLeadEntity(string isActiveIn)
        {
            return _btx.GetCrmDropdownListManager().GetDropdownValuesForLeadEntity(isActiveIn);
        }

        [HttpGet]
        [Route("GetDropdownValuesForDealEntity/{isActiveIn}")]
        public List<Crmdropdownlist> GetDropdownValuesForDealEntity(string isActiveIn)
        {
            return _btx.GetCrmDropdownListManager().GetDropdownValuesForDealEntity(isActiveIn);
        }

        [HttpGet]
        [Route("GetDropdownValuesForTaskEntity/{isActiveIn}")]
        public List<Crmdropdownlist> GetDropdownValuesForTaskEntity(string isActiveIn)
        {
            return _btx.GetCrmDropdownListManager().GetDropdownValuesForTaskEntity(isActiveIn);
        }

        [HttpGet]
        [Route("GetDropdownValuesForActivityEntity/{isActiveIn}")]
        public List<Crmdropdownlist> GetDropdownValuesForActivityEntity(string isActiveIn)
        {
            return _btx.GetCrmDropdownListManager().GetDropdownValuesForActivityEntity(isActiveIn);
        }

        [HttpGet]
        [Route("GetDropdownValuesForCallEntity/{isActiveIn}")]
        public List<Crmdropdownlist> GetDropdownValuesForCallEntity(string isActiveIn)
        {
            return _btx.GetCrmDropdownListManager().GetDropdownValuesForCallEntity(isActiveIn);
        }


        [HttpGet]
        [Route("GetDropdownListForEntityFieldName/{isActiveIn}/{entity}/{fieldName}")]
        public List<Crmdropdownlist> GetDropdownListForEntityFieldName(string isActiveIn, string entity, string fieldName)
        {
            return _btx.GetCrmDropdownListManager().GetDropdownListForEntityFieldName(isActiveIn, entity, fieldName);
        }


        /// <summary>
        /// Both segments bind as strings and are converted here rather than by model binding. A
        /// non-numeric value therefore throws FormatException and an out-of-range one
        /// OverflowException instead of producing a 400. For example, "12" and "1" become 12L and
        /// 1.
        /// </summary>
        [HttpPost]
        [Route("ChangeStatus/{recNo}/{isActive}")]
        public void ChangeStatus(string recNo, string isActive)
        {
            _btx.GetCrmDropdownListManager().ChangeStatus(Convert.ToInt64(recNo), Convert.ToInt32(isActive));
        }

        /// <summary>
        /// The whole list arrives in one request body and is handed to the manager in a single
        /// call.
        /// </summary>
        [HttpPost]
        [Route("updateSortOrder/")]
        public void UpdateSortOrder([FromBody] List<Crmdropdownlist> crmDropdownList)
        {
            _btx.GetCrmDropdownListManager().UpdateSortOrder(crmDropdownList);
        }

        [HttpPost]
        [Route("create/")]
        public void create([FromBody] Crmdropdownlist crmDropdownList)
        {
            _btx.GetCrmDropdownListManager().Create(crmDropdownList);
        }
    }
}
