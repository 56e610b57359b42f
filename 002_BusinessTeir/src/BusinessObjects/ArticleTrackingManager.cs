/*
 * Thin pass-through over the article tracking repository: each method gets the repository from the
 * inherited GetArticleTrackingRepository, forwards its argument unchanged and returns whatever the
 * repository returns, so the loading and unloading rules live in the repository.
 */
using BusinessTeir.BusinessObjects;
using BusinessTeir.Framework.Utils;
using DAOTeir.ListHelpers;
using DAOTeir.ListEnvelopes;
using EntityModel.Models;
using System.Collections.Generic;
using BusinessTeir;
using DAOTeir;

namespace BusinessTeir.BusinessObjects
{
    public class ArticleTrackingManager : RootManager
    {
        /// <summary>
        /// Stores the privilege in the field inherited from RootManager; no method in this class
        /// reads it.
        /// </summary>
        public ArticleTrackingManager(SignedInUserPrivilege signedInUserPrivilege)
        {
          _signedInUserPrivilege = signedInUserPrivilege;
        }
        public void RemoveArticlesLoaded(ArticleTracking articleTracking)
        {
            GetArticleTrackingRepository().RemoveArticlesLoaded(articleTracking);
        }

        public void RemoveArticlesUnloaded(ArticleTracking articleTracking)
        {
            GetArticleTrackingRepository().RemoveArticlesUnloaded(articleTracking);
        }
        public void AddArticlesLoaded(ArticleTracking articleTracking)
        {
            // Adding maps to the repository's ArticleLoadedOnVehicle call.
            GetArticleTrackingRepository().ArticleLoadedOnVehicle(articleTracking);
        }
        /// <summary>
        /// The three docno queries differ only in which repository list they return for that
        /// document number.
        /// </summary>
        public List<ArticleTracking> GetUnLoadedUsers(int docno)
        {
            return GetArticleTrackingRepository().GetUnLoadedUsers(docno);
        }

        public List<ArticleTracking> GetLoadedList(int docno)
        {
            return GetArticleTrackingRepository().GetLoadedList(docno);
        }

        public List<ArticleTracking> GetUnLoadedList(int docno)
        {
            return GetArticleTrackingRepository().GetUnLoadedList(docno);
        }
        /// <summary>
        /// Returns a single ArticleTracking for the search term, not a list.
        /// </summary>
        public ArticleTracking GetAllArticles(string searchTerm)
        {
            return GetArticleTrackingRepository().GetAllArticles(searchTerm);
        }
    }
}
