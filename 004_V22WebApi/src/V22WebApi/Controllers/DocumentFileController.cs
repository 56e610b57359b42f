/*
 * Handles document files and their category tags under V22/Api/documentfile/. It lists files by
 * customer, by entity number and type, or by lead, and it also offers a grid list, saving of
 * uploads and tags, and a file download. Every action but the download only passes its bound
 * values to the document file manager. The download fetches the record through that manager and
 * then reads the file bytes from disk itself.
 */
using DAOTeir.ListHelpers;
using DAOTier;
using DAOTeir.ListEnvelopes;
using EntityModel.Models;
using Microsoft.AspNetCore.Mvc;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace V22WebAPi.Controllers
{
    [Route("V22/Api/documentfile/")]
    [ApiController]
    public class DocumentFileController : RootApiController
    {
        [HttpGet]
        [Route("GetListByCustomerRecNo/{customerRecNo}")]
        public List<Documentfile> GetListByCustomerRecNo(string customerRecNo)
        {
            return _btx.GetDocumentFileManager().GetListByCustomerRecNo(customerRecNo);
        }

        [HttpGet]
        [Route("GetListByEntityRecNo/{entityRecNo}/{entityType}")]
        public List<Documentfile> GetListByEntityRecNo(long entityRecNo, int entityType)
        {
            return _btx.GetDocumentFileManager().GetListByEntityRecNo(entityRecNo, entityType);
        }

        /// <summary>
        /// No [FromBody] is written, but [ApiController] infers body binding for complex types, so
        /// the Documentfile comes from the request body. The same holds for SaveDocumentTag and
        /// SaveUploadLeadDocument.
        /// </summary>
        [HttpPost]
        [Route("SaveUploadDocument/")]
        public void SaveUploadDocument(Documentfile documentFile)
        {
            _btx.GetDocumentFileManager().SaveUploadDocument(documentFile);
        }

        /// <summary>
        /// recNo is a string segment converted with Convert.ToInt64, so a non-numeric value throws
        /// FormatException inside the action instead of failing model binding.
        /// </summary>
        [HttpGet]
        [Route("DownloadDocumentFile/{recNo}/{actionMode}/{PrintPreview}")]
        public HttpResponseMessage DownloadDocumentFile(string recNo, string actionMode, string PrintPreview)
        {
            // The stored file of an uploaded document is at its Fileurl (IsLink rows point elsewhere).
            Documentfile documentFile = _btx.GetDocumentFileManager().GetByRecNo(Convert.ToInt64(recNo));
            var result = new HttpResponseMessage(HttpStatusCode.OK);
            // ReadAllBytes loads the whole file into memory before it is wrapped, so memory use
            // grows with file size.
            result.Content = new ByteArrayContent(System.IO.File.ReadAllBytes(documentFile.Fileurl));
            result.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            // Only the exact lowercase string "true" gives inline disposition for preview. "True",
            // "1" or anything else gives attachment, and the download name is the record's
            // Filename.
            result.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue(PrintPreview == "true" ? "inline" : "attachment") { FileName = documentFile.Filename };
            return result;
        }

        [HttpGet]
        [Route("GetDocumentFileCategoryList/")]
        public List<DocumentTagMaster> GetDocumentFileCategoryList()
        {
            return _btx.GetDocumentFileManager().GetDocumentFileCategoryList();
        }

        [HttpPost]
        [Route("SaveDocumentTag/")]
        public void SaveDocumentTag(DocumentTagMaster tag)
        {
            _btx.GetDocumentFileManager().SaveDocumentTag(tag);
        }

        [HttpGet]
        [Route("GetListByLeadRecNo")]
        public List<Documentfile> GetListByLeadRecNo([FromQuery] DocumentFileListHelper listHelper)
        {
            return _btx.GetDocumentFileManager().GetListByLeadRecNo(listHelper);
        }

        [HttpPost]
        [Route("SaveUploadLeadDocument/")]
        public void SaveUploadLeadDocument(Documentfile documentFile)
        {
            _btx.GetDocumentFileManager().SaveUploadLeadDocument(documentFile);
        }

        [HttpGet("list")]
        public DocumentFileGridListEnvelope Get([FromQuery] DocumentFileListHelper listHelper)
        {
            var list = _btx.GetDocumentFileManager().GetGridListEnvelope(listHelper);
            return list;
        }


    }


}
