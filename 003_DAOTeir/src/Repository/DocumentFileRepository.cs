/*
 * Reads and writes document file records and their tag categories through localdbContext. Grid and
 * list queries go through GetQueryCriterion, which adds optional filters for record number,
 * customer code and quick search, then applies an ordering before the caller pages the result.
 * GetGridListEnvelope and GetListByLeadRecNo replace each document's Categoryname, which holds a
 * tag id as text, with that tag's name. Other reads use raw SQL. Writes stamp dates from the local
 * clock before saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using DAOTeir.Framework.Utils;
using NodaTime;
using EntityModel.Models;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace DAOTeir.Repository
{
    public class DocumentFileRepository
    {
        localdbContext _ctx;

        public DocumentFileRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public DocumentFileGridListEnvelope GetGridListEnvelope(DocumentFileListHelper listHelper)
        {
            IQueryable<Documentfile> queryResults = GetQueryCriterion(listHelper);

            // Count runs on the filtered query before paging, so it is the total across all pages,
            // not the size of this page.
            int count = queryResults.Count();

            List<Documentfile> results = queryResults.ToPageList(listHelper.pageNumber, listHelper.pageSize);

            // All tags are loaded once, and the lookup for each document is done in memory.
            var tags = _ctx.DocumentTagMasters.ToList();
            foreach (var document in results)
            {
                // Categoryname is compared with the tag Id in text form. For example, Categoryname
                // "3" matches the tag with Id 3 and is replaced by its Tag. If no tag matches, the
                // value is left unchanged.
                var tag = tags.Where(x => x.Id.ToString().Equals(document.Categoryname)).FirstOrDefault();
                if (tag != null)
                {
                    document.Categoryname = tag.Tag;
                }
            }

            return new DocumentFileGridListEnvelope(count, results);
        }


        public List<Documentfile> GetList(DocumentFileListHelper listHelper)
        {
            IQueryable<Documentfile> queryResults = GetQueryCriterion(listHelper);

            // Uses the same filters, ordering and paging as the grid, but returns no total count
            // and does not translate category ids into tag names.
            return queryResults.ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }

        public Documentfile? GetByRecNo(long? recNo)
        {
            // Returns null when no record has this number.
            return _ctx.Documentfiles.Where(x => x.Recno == recNo).FirstOrDefault();
        }

        public List<Documentfile> GetListBySupplier()
        {
            // Returns every row of DocumentFile, with no filter applied.
            var sqlQuery = string.Format(@"SELECT * FROM DocumentFile");
            return _ctx.Documentfiles.FromSqlRaw(sqlQuery).ToList();
        }

        public List<Documentfile> GetListByCustomerRecNo(string customerRecNo)
        {
            // The {0} placeholder in FromSqlRaw is sent as a database parameter, not pasted into
            // the SQL text.
            var sqlQuery = @"SELECT * from DocumentFile where cust_code={0}";
            return _ctx.Documentfiles.FromSqlRaw(sqlQuery, customerRecNo).ToList();
        }

        public List<Documentfile> GetListByEntityRecNo(long entityRecNo, int entityType)
        {
            // A row must be assigned to the entity of the given type.
            var sqlQuery = string.Format(@"SELECT * from DocumentFile where recNo In (Select documentFileRecNo from DocumentFileAssigned where entityType={1} and entityRecNo={0})", entityRecNo, entityType);
            return _ctx.Documentfiles.FromSqlRaw(sqlQuery).ToList();
        }


        public Documentfile Create(Documentfile documentFile)
        {
            // Each date takes its own DateTime.Now reading, so the two values can differ slightly.
            documentFile.Creationdate = LocalDateTime.FromDateTime(System.DateTime.Now);
            documentFile.Lastmodifieddate = LocalDateTime.FromDateTime(System.DateTime.Now);
            _ctx.Documentfiles.Add(documentFile);
            _ctx.SaveChanges();
            return documentFile;
        }

        public void Update(Documentfile documentFile)
        {
            // Only the modification date is refreshed; Creationdate is saved as passed in.
            documentFile.Lastmodifieddate = LocalDateTime.FromDateTime(System.DateTime.Now);
            _ctx.Documentfiles.Update(documentFile);
            _ctx.SaveChanges();
        }

        // Generic code to generate query criterion for grid or reports
        private IQueryable<Documentfile> GetQueryCriterion(DocumentFileListHelper listHelper)
        {
            // Starts from the full set, and each condition below narrows it further, combined as
            // AND.
            IQueryable<Documentfile> queryResults = _ctx.Documentfiles;

            if (listHelper.recNo != null)
            {
                // A null recNo or custCode skips that filter entirely.
                queryResults = queryResults.Where(x => x.Recno == listHelper.recNo);
            }

            if (listHelper.custCode != null)
            {
                queryResults = queryResults.Where(x => x.CustCode == listHelper.custCode);
            }
            if (!string.IsNullOrEmpty(listHelper.quickSearch))
            {
                // A record matches if its title or filename starts with the search text, or if its
                // tags contain the text anywhere.
                queryResults = queryResults.Where(x => x.Title.StartsWith(listHelper.quickSearch) || x.Filename.StartsWith(listHelper.quickSearch) || x.Tags.Contains(listHelper.quickSearch));
            }


            // set order by

            queryResults = queryResults.OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "recNo" : listHelper.orderByParam, listHelper.isSortOrderDescending == true ? true : false, false);

            // The query is still deferred; nothing runs against the database until the caller
            // counts or pages it.
            return queryResults;
        }

        public void SaveDocumentTag(DocumentTagMaster tag)
        {
            _ctx.DocumentTagMasters.Add(tag);
            _ctx.SaveChanges();
        }

        public List<DocumentTagMaster> GetDocumentFileCategoryList()
        {
            var sqlQuery = string.Format(@"SELECT * FROM document_tag_master");
            return _ctx.DocumentTagMasters.FromSqlRaw(sqlQuery).ToList();
        }

        /// <summary>
        /// Applies the same filters and paging as the grid and translates tag names in the same
        /// way, but returns only the page.
        /// </summary>
        public List<Documentfile> GetListByLeadRecNo(DocumentFileListHelper listHelper)
        {
            IQueryable<Documentfile> queryResults = GetQueryCriterion(listHelper);

            int count = queryResults.Count();

            List<Documentfile> results = queryResults.ToPageList(listHelper.pageNumber, listHelper.pageSize);

            var tags = _ctx.DocumentTagMasters.ToList();
            foreach (var document in results)
            {
                var tag = tags.Where(x => x.Id.ToString().Equals(document.Categoryname)).FirstOrDefault();
                if (tag != null)
                {
                    document.Categoryname = tag.Tag;
                }
            }

            return results;
        }

        public Documentfile SaveUploadLeadDocument(Documentfile documentFile)
        {
            // Both dates are reset from the clock even when an existing record is being updated.
            documentFile.Creationdate = LocalDateTime.FromDateTime(System.DateTime.Now);
            documentFile.Lastmodifieddate = LocalDateTime.FromDateTime(System.DateTime.Now);

            // A positive Recno updates an existing record; zero or a negative value inserts a new
            // one.
            if (documentFile.Recno > 0)
            {
                _ctx.Documentfiles.Update(documentFile);
                _ctx.SaveChanges();
            }
            else
            {
                _ctx.Documentfiles.Add(documentFile);
                _ctx.SaveChanges();
            }

            return documentFile;
        }

    }
}
