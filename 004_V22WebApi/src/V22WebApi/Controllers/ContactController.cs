/*
 * Serves contact endpoints under V22/Api/contact/, each forwarding to the contact manager obtained
 * from the inherited _btx context. Reads return the manager's envelope, entity or list directly
 * for the framework to serialize. Writes return void, so a call that completes yields an empty 200
 * response.
 */
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using Microsoft.AspNetCore.Mvc;

namespace V22WebAPi.Controllers
{
    [Route("V22/Api/contact/")]
    [ApiController]
    public class ContactController : V22WebAPi.Controllers.RootApiController
    {

        [HttpGet("list")]
        public ContactGridListEnvelope CustomerList([FromQuery] ContactListHelper listHelper)
        {
            var result = _btx.GetContactManager().GetGridListEnvelope(listHelper);
            return result;
        }

        [HttpGet]
        [Route("GetCustomerByContantRecNo")]
        public Strcustr GetCustomerByContantRecNo(long contantRecNo)
        {
            // Two-step lookup: the contact found by contantRecNo supplies its CustCode, which keys
            // the customer fetch; if the contact lookup returns null, reading CustCode throws
            // NullReferenceException.
            return _btx.GetStrCustrManager().Get(_btx.GetContactManager().GetByRecNo(contantRecNo).CustCode);
        }

        [HttpPost]
        [Route("Create")]
        public void Create([FromBody] Contact contact)
        {
            _btx.GetContactManager().Create(contact);

        }

        /// <summary>
        /// recNo and status bind from the route; a non-numeric segment fails model binding and
        /// [ApiController] returns 400.
        /// </summary>
        [HttpPost]
        [Route("ChangeStatus/{recNo}/{status}")]
        public void ChangeStatus(long recNo, int status)
        {

            _btx.GetContactManager().ChangeStatus(recNo, status);
        }


        [HttpPost]
        [Route("ChangeMainContact/{recNo}")]
        public void ChangeMainContact(long recNo)
        {
            _btx.GetContactManager().ChangeMainContact(recNo);
        }


        [HttpGet]
        [Route("ContactListByCustomerRecNo/{custCode}")]
        public List<Contact> ContactListByCustomerRecNo(string custCode)
        {
            return _btx.GetContactManager().ContactListByCustomerRecNo(custCode);
        }

    }
}
