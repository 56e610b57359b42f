/*
 * Exposes operations on missing and found articles, passing each call straight to the missing
 * article repository with no checks or changes of its own.
 */
using BusinessTeir.Framework.Utils;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using System.Collections.Generic;
using System.Dynamic;

namespace BusinessTeir.BusinessObjects
{
	public class MissingArticleManager : RootManager
	{
        /// <summary>
        /// Stores the signed-in user's privilege in the inherited field for later repository use.
        /// </summary>
        public MissingArticleManager(SignedInUserPrivilege signedInUserPrivilege)
		{
            _signedInUserPrivilege = signedInUserPrivilege;
		}

        //Update Matched articles
        public void updateFoundArticles(MissingArticle missingArticle)
        {
            GetMissingArticleRepository().updateFoundArticles(missingArticle);
        }

        //Update Missing articles
        public void updateMissingArticles(MissingArticle missingArticle)
        {
            GetMissingArticleRepository().updateMissingArticles(missingArticle);
        }

        //Create Missing Articles
        public void MissingArticles(MissingArticle missingArticle)
        {
            GetMissingArticleRepository().MissingArticles(missingArticle);
        }

        //Create Found Articles
        public void FoundArticles(MissingArticle missingArticle)
        {
            GetMissingArticleRepository().FoundArticles(missingArticle);
        }

        /// <summary>
        /// Lists the missing items for a depot code; any filtering happens in the repository.
        /// </summary>
        public List<MissingArticle> GetMissingItems(string depot)
        {
            return GetMissingArticleRepository().GetMissingItems(depot);
        }
        /// <summary>
        /// Looks up a single article's details by its item id.
        /// </summary>
        public MissingArticle GetArticleInfo(string itemId)
        {
            return GetMissingArticleRepository().GetArticleInfo(itemId);
        }
        /// <summary>
        /// Counterpart of GetMissingItems, listing the found items for a depot.
        /// </summary>
        public List<MissingArticle> GetFoundItems(string depot)
        {
            return GetMissingArticleRepository().GetFoundItems(depot);
        }
    }
}
