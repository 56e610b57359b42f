/*
 * Integration tests for the document file routes under an ordinary user's token. A tag saved
 * through one route supplies the category id that uploads carry, and the uploads are read back
 * through the customer, paged, lead and entity lists and the download route. Where no route writes
 * a row, such as a document's entity assignment, the test writes it straight through the database
 * context. Each test keys its rows by a fresh customer code so the counts below see only its own
 * documents.
 */
using EntityModel.Models;
using Microsoft.EntityFrameworkCore;
using Tests.Support;
using Xunit;

namespace Tests.Api
{
    /// <summary>Documents: tags, uploads (customer and lead), the lists that read them, and the download of the stored file.</summary>
    public class DocumentFileTests
    {
        [Fact]
        public async Task Uploaded_documents_show_in_the_lists_with_their_tag_name()
        {
            // TestApi.User() supplies a user whose token authorises the client.
            var client = TestApi.Client(TestApi.User().AuthToken);
            var custCode = TestApi.NewKey("C");
            var tagName = TestApi.NewKey("Tag");

            await client.PostJson("V22/Api/documentfile/SaveDocumentTag/", new { entityType = 1, tag = tagName, isActive = true });
            // The tag's id is found by its fresh, unique name in the full category list; the
            // save's response is not read.
            var tag = Assert.Single(await client.GetJson("V22/Api/documentfile/GetDocumentFileCategoryList/"), x => (string)x["tag"] == tagName);
            var tagId = (string)tag["id"];

            // categoryname carries the tag's id on upload; the lists return the tag's name in that
            // field instead, as the asserts below check.
            await client.PostJson("V22/Api/documentfile/SaveUploadDocument/", new { title = "Contract", filename = "c.pdf", fileurl = "/files/c.pdf", fileextension = "pdf", categoryname = tagId, filesize = 5, custCode, createdbyname = "someone" });
            await client.PostJson("V22/Api/documentfile/SaveUploadLeadDocument/", new { title = "Brochure", filename = "b.txt", fileurl = "/files/b.txt", categoryname = tagId, filesize = 3, custCode, createdbyname = "someone" });

            var byCustomer = await client.GetJson($"V22/Api/documentfile/GetListByCustomerRecNo/{custCode}");
            Assert.Equal(2, byCustomer.Count());
            // Both documents were posted with a creator name, yet every entry in this list returns
            // it blank.
            Assert.All(byCustomer, x => Assert.Equal("", (string)x["createdbyname"]));
            // The lead upload sent no extension, and it comes back as an empty string, not null.
            Assert.Equal("", (string)byCustomer.Single(x => (string)x["title"] == "Brochure")["fileextension"]);

            var page = await client.GetJson($"V22/Api/documentfile/list?custCode={custCode}");
            // The paged list counts both uploads for the customer.
            Assert.Equal(2, (int)page["totalCount"]);
            Assert.All(page["results"], x => Assert.Equal(tagName, (string)x["categoryname"]));

            // quickSearch "Bro" narrows the lead list to the one title containing it.
            var byLead = await client.GetJson($"V22/Api/documentfile/GetListByLeadRecNo?custCode={custCode}&quickSearch=Bro");
            var brochure = Assert.Single(byLead);
            Assert.Equal(tagName, (string)brochure["categoryname"]);

            // The lead upload with a record number edits that document.
            await client.PostJson("V22/Api/documentfile/SaveUploadLeadDocument/", new { recno = (int)brochure["recno"], title = "Brochure 2", filename = "b.txt", fileurl = "/files/b.txt", categoryname = tagId, filesize = 3, custCode, createdbyname = "" });
            // The customer list shows the new title, and the unchanged total of 2 shows the
            // document was edited in place rather than added.
            Assert.Contains(await client.GetJson($"V22/Api/documentfile/GetListByCustomerRecNo/{custCode}"), x => (string)x["title"] == "Brochure 2");
            Assert.Equal(2, (int)(await client.GetJson($"V22/Api/documentfile/list?custCode={custCode}"))["totalCount"]);
        }

        [Fact]
        public async Task Documents_assigned_to_an_entity_are_listed_by_it()
        {
            var client = TestApi.Client(TestApi.User().AuthToken);
            var custCode = TestApi.NewKey("C");
            var assigned = new Documentfile { Title = "Assigned", Createdbyname = "", CustCode = custCode };
            var other = new Documentfile { Title = "Other", Createdbyname = "", CustCode = custCode };
            TestApi.Insert(assigned, other);
            // A number derived from the new document's recno, so each run links a different
            // entity; recno 42 gives 900000042.
            var entityRecNo = 900000000 + assigned.Recno;
            // The link row is written with raw SQL; the entity number is passed as a long.
            using (var ctx = new localdbContext())
                ctx.Database.ExecuteSqlRaw("INSERT INTO documentfileassigned (documentfilerecno, entitytype, entityrecno) VALUES ({0}, 2, {1})", assigned.Recno, (long)entityRecNo);

            var list = await client.GetJson($"V22/Api/documentfile/GetListByEntityRecNo/{entityRecNo}/2");

            Assert.Equal("Assigned", (string)Assert.Single(list)["title"]);
            // The same entity number with type 3 matches nothing, so both number and type must
            // match.
            Assert.Empty(await client.GetJson($"V22/Api/documentfile/GetListByEntityRecNo/{entityRecNo}/3"));
        }

        [Fact]
        public async Task Download_returns_the_stored_file()
        {
            var client = TestApi.Client(TestApi.User().AuthToken);
            var custCode = TestApi.NewKey("C");
            // The file name comes from the fresh customer code, so parallel runs write different
            // temp files.
            var path = Path.Combine(Path.GetTempPath(), custCode + ".bin");
            var bytes = new byte[] { 0, 1, 2, 250, 65, 66 };
            File.WriteAllBytes(path, bytes);
            try
            {
                // fileurl is the local path of the temp file; the download reads the bytes from
                // there.
                await client.PostJson("V22/Api/documentfile/SaveUploadDocument/", new { title = "Scan", filename = "scan.bin", fileurl = path, filesize = bytes.Length, custCode });
                var recNo = (int)Assert.Single(await client.GetJson($"V22/Api/documentfile/GetListByCustomerRecNo/{custCode}"))["recno"];

                var response = await client.GetAsync($"V22/Api/documentfile/DownloadDocumentFile/{recNo}/download/false");

                response.EnsureSuccessStatusCode();
                // The body must equal the bytes written, byte for byte.
                Assert.Equal(bytes, await response.Content.ReadAsByteArrayAsync());
                // The attachment name comes from the stored filename, not from the temp path.
                Assert.Equal("scan.bin", response.Content.Headers.ContentDisposition.FileName);
            }
            finally
            {
                // Runs even when an assertion throws, so no temp file is left behind.
                File.Delete(path);
            }
        }
    }
}
