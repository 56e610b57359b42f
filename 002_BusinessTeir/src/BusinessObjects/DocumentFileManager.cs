/*
 * Provides document-file operations on top of the document-file repository. These are grid and
 * list queries, lookups by record number, customer, lead or entity, create and update, tag
 * category reads and writes, and two upload saves. Only the upload saves hold logic. Each opens a
 * transaction on the shared context, blanks the creator fields, calls the repository and commits.
 * On any exception each rolls back and throws a new exception with a fixed message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BusinessTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using Microsoft.EntityFrameworkCore.Storage;

namespace BusinessTeir.BusinessObjects
{
    public class DocumentfileManager : RootManager
    {
        /// <summary>
        /// Stores the caller's privileges in the field inherited from RootManager.
        /// </summary>
        public DocumentfileManager(SignedInUserPrivilege signedInUserPrivilege)
        {
            _signedInUserPrivilege = signedInUserPrivilege;
        }

        #region --CRUD Methods--

        public DocumentFileGridListEnvelope GetGridListEnvelope(DocumentFileListHelper listHelper)
        {
            return GetDocumentFileRepository().GetGridListEnvelope(listHelper);
        }

        public IList<EntityModel.Models.Documentfile> GetList(DocumentFileListHelper listHelper)
        {
            return GetDocumentFileRepository().GetList(listHelper);
        }

        public Documentfile GetByRecNo(long recNo)
        {
            return GetDocumentFileRepository().GetByRecNo(recNo);
        }

        public void Create(EntityModel.Models.Documentfile Documentfile)
        {
            GetDocumentFileRepository().Create(Documentfile);
        }

        public void Update(EntityModel.Models.Documentfile Documentfile)
        {
            GetDocumentFileRepository().Update(Documentfile);
        }

        public List<Documentfile> GetListByCustomerRecNo(string customerRecNo)
        {
            return GetDocumentFileRepository().GetListByCustomerRecNo(customerRecNo);
        }
        /// <summary>
        /// Unlike the customer lookup, the lead lookup takes the whole list helper rather than a
        /// single key.
        /// </summary>
        public List<Documentfile> GetListByLeadRecNo(DocumentFileListHelper listHelper)
        {
            return GetDocumentFileRepository().GetListByLeadRecNo(listHelper);
        }
        /// <summary>
        /// Both arguments go unchanged to the repository.
        /// </summary>
        public List<Documentfile> GetListByEntityRecNo(long entityRecNo, int entityType)
        {
            return GetDocumentFileRepository().GetListByEntityRecNo(entityRecNo, entityType);
        }
        #endregion


        #region ----RecordsPage----

        /// <summary>
        /// The transaction is opened on _ctx, so commit and rollback cover only work the repository
        /// does through that same context.
        /// </summary>
        public void SaveUploadDocument(Documentfile Documentfile)
        {
            using (IDbContextTransaction transaction = _ctx.Database.BeginTransaction())
            {
                try
                {
                    // Creator fields are always overwritten with 0 and an empty name, whatever the
                    // caller set.
                    Documentfile.Createdbyrecno = 0;
                    Documentfile.Createdbyname = "";
                    // Reassigning the parameter changes only the local reference; the caller's
                    // variable still points to the object it passed in.
                    Documentfile = GetDocumentFileRepository().Create(Documentfile);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    // Any failure, including one thrown by Commit, is rolled back and replaced by
                    // a plain Exception with a fixed message, so the caller sees no detail of the
                    // cause.
                    transaction.Rollback();
                    throw new Exception("Problem while Inserting Document File.");
                }
            }
        }

        #endregion

        
        public List<DocumentTagMaster> GetDocumentFileCategoryList()
        {
            return GetDocumentFileRepository().GetDocumentFileCategoryList();
        }

        public void SaveDocumentTag(DocumentTagMaster tag)
        {
            GetDocumentFileRepository().SaveDocumentTag(tag);
        }

        /// <summary>
        /// Same transaction pattern as SaveUploadDocument, but the save goes through the
        /// repository's lead-specific method.
        /// </summary>
        public void SaveUploadLeadDocument(Documentfile Documentfile)
        {
            using (IDbContextTransaction transaction = _ctx.Database.BeginTransaction())
            {
                try
                {
                    Documentfile.Createdbyrecno = 0;
                    Documentfile.Createdbyname = "";
                    // A null extension becomes an empty string before saving; any other value,
                    // including an empty one, passes through as is.
                    if (Documentfile.Fileextension == null)
                    {
                        Documentfile.Fileextension = "";
                    }                  
                    Documentfile = GetDocumentFileRepository().SaveUploadLeadDocument(Documentfile);                  
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw new Exception("Problem while Inserting Document File.");
                }
            }
        }
    }
}
