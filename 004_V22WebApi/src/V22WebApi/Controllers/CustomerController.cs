/*
 * Exposes customer records and their related data (addresses, contacts, invoices, issues,
 * shipments, budgets, notes, reports and dropdown lookups) as HTTP endpoints under the
 * V22/Api/customer/ prefix. Each action does little itself: it binds route, query or body values
 * and passes them to a manager obtained from _btx, then returns that manager's result or nothing.
 * The actions share no state of their own. The only ordering rule is in the relationship report,
 * where the generate endpoint must write a file before the export endpoint for the same year and
 * month can read it.
 */
using BusinessTeir.BusinessObjects;
using EntityModel.Models;
using Microsoft.AspNetCore.Mvc;

namespace V22WebAPi.Controllers
{
    [Route("V22/Api/customer/")]
    [ApiController]
    public class CustomerController : RootApiController
    {
        /// <summary>
        /// These four properties are expression-bodied, so each access calls the _btx getter again
        /// rather than holding a stored manager; other actions call the same getters directly.
        /// </summary>
        public StrCustrManager _customer => _btx.GetStrCustrManager();
        public StrInvceManager _customerInvoice => _btx.GetStrInvceManager();
        public ItgcustisuManager _customerIssue => _btx.GetItgcustisuManager();
        public OxcconneManager _consignmet => _btx.GetOxcconneManager();

        /// <summary>
        /// List of Customer
        /// </summary>
        /// <param name="listHelper"></param>
        [HttpGet("list")]
        public DAOTeir.ListEnvelopes.StrcustrListEnvelope CustomerList([FromQuery] DAOTeir.ListHelpers.StrCustrListHelper listHelper)
        {
            // Paging and filter values come from the query string bound into listHelper and are
            // passed on unchanged.
            var listEnvelope = _btx.GetStrCustrManager().GetListEnvelope(listHelper);
            return listEnvelope;
        }

        [HttpGet("{id}")]
        public Strcustr GetCustomer(string id)
        {
            // A null or empty id returns a new, unpopulated Strcustr without calling the manager;
            // any other id is trimmed first, so " C1 " is looked up as "C1".
            if (string.IsNullOrEmpty(id))
                return new Strcustr();
            return _btx.GetStrCustrManager().Get(id.Trim());
        }

        [HttpGet("lead/{id}")]
        public Strcustr GetCustomerByLeadRecNo(long id)
        {
            // The route segment binds to a long, so this looks up the customer linked to a lead
            // record number rather than by customer code.
            return _btx.GetStrCustrManager().GetCustomerByLeadRecNo(id);
        }

        [HttpPost("CreateCustomer")]
        public void CreateCustomer([FromBody] Strcustr customer)
        {
            _btx.GetStrCustrManager().Create(customer);
        }

        [HttpPost("UpdateCustomer")]
        public void CreateOrUpdateCustomer([FromBody] Strcustr customer)
        {
            // Despite the action name, this calls only Update on the manager; creation goes
            // through the CreateCustomer endpoint.
            _btx.GetStrCustrManager().Update(customer);
        }

        [HttpPut("customer/markinactive")]
        public IActionResult UpdateCustomer(DateTime inactiveDate, string custcode)
        {
            _customer.UpdateCustomerInactiveDate(inactiveDate, custcode);
            // EmptyResult produces a success response with no body.
            return new EmptyResult();
        }


        [HttpGet("customer/address")]
        public IActionResult GetCustomerAddresses(string custcode)
        {
            return Ok(_customer.GetCustomerAddressList(custcode));
        }

        [HttpGet("customer/contact")]
        public IActionResult GetCustomerContacts(string custcode)
        {
            // The customer code string is passed as-is to a method named for a record number.
            return Ok(_btx.GetContactManager().ContactListByCustomerRecNo(custcode));
        }

        [HttpGet("customer/dashboard")]
        public IActionResult GetCustomerDashboard(string custcode)
        {
            return Ok(_btx.GetDashboardManager().GetCustomerDashboardData(custcode));
        }


        [HttpGet("customer/issue")]
        public DAOTeir.ListEnvelopes.ItgCustIsuListEnvelope GetCustomerIssues(string custcode)
        {
            // A new default helper is used, so this endpoint takes no paging or filter values from
            // the request; compare GetIssuesList, which binds the helper from the query.
            var listHelper = new DAOTeir.ListHelpers.ItgCustIsuListHelper();
            var listEnvelope = _customerIssue.GetListEnvelope(listHelper, custcode);
            return listEnvelope;
        }

        [HttpGet("customer/invoice")]
        public DAOTeir.ListEnvelopes.StrinvceListEnvelope GetCustomerInvoices(string custcode)
        {
            // Only custCode is set on the helper, so the invoice list is filtered by customer with
            // the helper's default paging; GetInvoiceList instead binds the whole helper from the
            // query.
            var listHelper = new DAOTeir.ListHelpers.StrInvceListHelper { custCode = custcode };
            var listEnvelope = _customerInvoice.GetListEnvelope(listHelper);
            return listEnvelope;
        }

        [HttpGet("customer/shipment")]
        public IActionResult GetCustomerShipments(string custcode)
        {
            return Ok(_consignmet.GetListByCustomer(custcode));
        }

        /// <summary>
        /// List of RiskLevies
        /// </summary>
        /// <param name="listHelper"></param>
        [HttpGet("risklevy/list")]
        public DAOTeir.ListEnvelopes.OxcrleveListEnvelope RiskLevyList([FromQuery] DAOTeir.ListHelpers.OxcRleveListHelper listHelper)
        {
            var listEnvelope = _btx.GetOxcRleveManager().GetListEnvelope(listHelper);
            return listEnvelope;
        }

        /// <summary>
        /// Customer class list
        /// </summary>
        [HttpGet("class/list")]
        public DAOTeir.ListEnvelopes.ItgCustClassListEnvelope ClassList()
        {
            // The lookup endpoints from here to GLDepartmentList take no input and return each
            // manager's dropdown list as-is.
            var listEnvelope = _btx.GetItgcustclassManager().GetDropdownList();
            return listEnvelope;
        }

        /// <summary>
        /// Category list
        /// </summary>
        [HttpGet("category/list")]
        public DAOTeir.ListEnvelopes.ItgcustCategoryListEnvelope CategoryList()
        {
            var listEnvelope = _btx.GetItgcustCategoryManager().GetDropdownList();
            return listEnvelope;
        }


        [HttpGet("business/list")]
        public DAOTeir.ListEnvelopes.ItgbusinesstypeListEnvelope BusinessList()
        {
            var listEnvelope = _btx.GetItgbusinesstypeManager().GetDropdownList();
            return listEnvelope;
        }


        [HttpGet("terms/list")]
        public DAOTeir.ListEnvelopes.StrtermrListEnvelope TermsList()
        {
            var listEnvelope = _btx.GetStrTermrManager().GetDropdownList();
            return listEnvelope;
        }

        [HttpGet("accountManager/list")]
        public DAOTeir.ListEnvelopes.ItgslSprListEnvelope AccountManagerList()
        {
            var listEnvelope = _btx.GetItgslSprManager().GetDropdownList();
            return listEnvelope;
        }

        [HttpGet("glAccount/list")]
        public DAOTeir.ListEnvelopes.StxchrtrListEnvelope GLAccountList()
        {
            // This uses a GL-account-specific dropdown method rather than the plain
            // GetDropdownList.
            var listEnvelope = _btx.GetStxChrtrManager().GetglAccountDropdownList();
            return listEnvelope;
        }

        [HttpGet("depot/list")]
        public DAOTeir.ListEnvelopes.OxvdeporeListEnvelope DepotList()
        {
            var listEnvelope = _btx.GetOxvdeporManager().GetDropdownList();
            return listEnvelope;
        }

        [HttpGet("State/list")]
        public DAOTeir.ListEnvelopes.IgtllocarListEnvelope StatetList()
        {
            var listEnvelope = _btx.GetIgtllocarManager().GetDropdownList();
            return listEnvelope;
        }

        [HttpGet("Admin/list")]
        public DAOTeir.ListEnvelopes.OxcadmfeeListEnvelope AdminList()
        {
            var listEnvelope = _btx.GetOxcadmfeeManager().GetDropdownList();
            return listEnvelope;
        }
        [HttpGet("glDepartment/list")]
        public DAOTeir.ListEnvelopes.StxInforListEnvelope GLDepartmentList()
        {
            var listEnvelope = _btx.GetStxInforManager().GetglDepartmentDropdownList();
            return listEnvelope;
        }

        [HttpPost]
        [Route("SaveCustomerAddressBook/")]
        public void SaveCustomerAddressBook([FromBody] Address address)
        {
            // Two address-book pairs exist: this one works with Address, while the "1" variants
            // below work with Oxcsendr; each save has a matching list endpoint.
            _btx.GetStrCustrManager().SaveCustomerAddressBook(address);
        }

        [HttpGet]
        [Route("GetCustomerAddressList/{custCode}")]
        public List<Address> GetCustomerAddressList(string custCode)
        {
            // This returns the same manager call as GetCustomerAddresses, but takes the code from
            // the route and returns the list directly instead of wrapping it in Ok.
            return _btx.GetStrCustrManager().GetCustomerAddressList(custCode);
        }

        [HttpPost]
        [Route("SaveCustomerAddressBook1/")]
        public void SaveCustomerAddressBook1([FromBody] Oxcsendr address)
        {
            _btx.GetStrCustrManager().SaveCustomerAddressBook1(address);
        }

        [HttpGet]
        [Route("GetCustomerAddressList1/{custCode}")]
        public List<Oxcsendr> GetCustomerAddressList1(string custCode)
        {
            return _btx.GetStrCustrManager().GetCustomerAddressList1(custCode);
        }

        [HttpGet("getConsignmentList")]
        public DAOTeir.ListEnvelopes.OxcconneListEnvelope GetConsignmentList([FromQuery] DAOTeir.ListHelpers.OxcconneListHelper listHelper)
        {
            var listEnvelope = _btx.GetOxcconneManager().GetListEnvelope(listHelper);
            return listEnvelope;
        }

        [HttpGet("getLeadList")]
        public DAOTeir.ListEnvelopes.LeadGridListEnvelope GetLeadList([FromQuery] DAOTeir.ListHelpers.LeadListHelper listHelper)
        {
            var listEnvelope = _btx.GetLeadManager().GetGridListEnvelope(listHelper);
            return listEnvelope;
        }

        [HttpGet("getDealList")]
        public DAOTeir.ListEnvelopes.DealGridListEnvelope GetDealList([FromQuery] DAOTeir.ListHelpers.DealListHelper listHelper)
        {
            var listEnvelope = _btx.GetDealManager().GetGridListEnvelope(listHelper);
            return listEnvelope;
        }

        [HttpGet("getCrmActivityList")]
        public DAOTeir.ListEnvelopes.CrmActivityGridListEnvelope GetCrmActivityList([FromQuery] DAOTeir.ListHelpers.CrmActivityListHelper listHelper)
        {
            var listEnvelope = _btx.GetCrmActivityManager().GetGridListEnvelope(listHelper);
            return listEnvelope;
        }

        [HttpGet("getInvoiceList")]
        public DAOTeir.ListEnvelopes.StrinvceListEnvelope GetInvoiceList([FromQuery] DAOTeir.ListHelpers.StrInvceListHelper listHelper)
        {
            var listEnvelope = _btx.GetStrInvceManager().GetListEnvelope(listHelper);
            return listEnvelope;
        }

        [HttpGet("getIssuesList")]
        public DAOTeir.ListEnvelopes.ItgCustIsuListEnvelope GetIssuesList([FromQuery] DAOTeir.ListHelpers.ItgCustIsuListHelper listHelper, string custcode)
        {
            // Unlike GetCustomerIssues, this calls GetGridListEnvelope and uses the helper bound
            // from the query together with the separate custcode value.
            var listEnvelope = _btx.GetItgcustisuManager().GetGridListEnvelope(listHelper, custcode);
            return listEnvelope;
        }

        [HttpPost]
        [Route("ChangeCustomerStatus/{custCode}/{inActive}")]
        public void ChangeStatus(string custCode, int inActive)
        {
            // inActive is bound from the route as an int and passed straight to the manager.
            _btx.GetStrCustrManager().ChangeStatus(custCode, inActive);
        }


        [HttpPost]
        [Route("saveCustomerBudget/")]
        public void saveCustomerBudget([FromBody] CustomerBudget budget)
        {
            _btx.GetStrCustrManager().saveCustomerBudget(budget);
        }

        [HttpGet]
        [Route("GetCustomerBudget/{custCode}")]
        public List<CustomerBudget> GetCustomerBudget(string custCode)
        {
            return _btx.GetStrCustrManager().GetCustomerBudget(custCode);
        }



        [HttpGet]
        [Route("GenerateCustomerRelationshipReport/{year}/{month}")]
        public void GenerateCustomerRelationshipReport(string year, string month)
        {
            // The manager returns the report as a byte array, which is written unchanged to disk.
            var base64 = _btx.GetStrCustrManager().GetExportCustomerRelationshipReport(year, month);
            // The path is relative, and Path.GetFullPath resolves it against the process's current
            // directory. For year "a" and month "b" the file is temp/FileBodyForDownload_a_b.txt.
            // WriteAllBytes replaces any existing file for the same pair, and it throws if the
            // temp directory does not exist.
            var filePath = $"temp/FileBodyForDownload_{year}_{month}.txt";
            System.IO.File.WriteAllBytes(Path.GetFullPath(filePath), base64);
        }
        [HttpGet]
        [Route("ExportCustomerRelationshipReport/{year}/{month}")]
        public ActionResult ExportCustomerRelationshipReport(string year, string month)
        {
            // This builds the same path as GenerateCustomerRelationshipReport, so that endpoint
            // must already have run for this year and month. Otherwise ReadAllBytes throws because
            // the file does not exist.
            var filePath = $"temp/FileBodyForDownload_{year}_{month}.txt";
            byte[] bytes = System.IO.File.ReadAllBytes(Path.GetFullPath(filePath));
            // The bytes are returned with a spreadsheet content type and the fixed download name
            // users.csv, whatever the year and month.
            return File(bytes, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "users.csv");
        }

        [HttpPost("CreateCustomerNotes")]
        public void CreateCustomerNotes([FromBody] Customernote customernote)
        {
            _btx.GetStrCustrManager().CreateCustomerNotes(customernote);
        }

        [HttpPost]
        [Route("DeleteCustomerNotesByRecNo/{recNo}")]
        public void DeleteLeadNoteByRecNo(long recNo)
        {
            // The route says customer notes, but the manager method called is
            // DeleteLeadNoteByRecNo with the same record number.
            _btx.GetStrCustrManager().DeleteLeadNoteByRecNo(recNo);
        }

        [HttpGet]
        [Route("GetCustomerNotesList/{custCode}/{orderBy}")]
        public List<Customernote> GetCustomerNotesList(string custCode, string orderBy)
        {
            // orderBy is taken from the route and passed to the manager unchanged.
            return _btx.GetStrCustrManager().GetCustomerNotesList(custCode, orderBy);
        }
    }
}
