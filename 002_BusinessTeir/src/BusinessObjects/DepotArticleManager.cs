using BusinessTeir.Framework.Utils;
using EntityModel.Models;

namespace BusinessTeir.BusinessObjects
{
    /// <summary>
    /// Passes depot article operations straight to the data layer without changing them.
    /// </summary>
    public class DepotArticleManager : RootManager
    {
        ///////////////////////CONSTRUCTOR/////////////////////////////////
        public DepotArticleManager(SignedInUserPrivilege signedInUserPrivilege)
        {
            this._signedInUserPrivilege = signedInUserPrivilege;
        }

        /////////////////// Returns the list of all unregistered articles for the given depot ///////////
        public List<DepotArticle> GetUnregisteredArticles(string depot)
        {
            return this.GetDepotArticleRepository().GetUnregisteredArticles(depot);
        }

        /////////////// Returns the article deatails based on the barcode scanned ///////////////////////
        public DepotArticle GetArticleDetails(string barcode)
        {
            return this.GetDepotArticleRepository().GetArticleDetails(barcode);
        }

        ///////////////// Returns the article deatails based on the barcode scanned and the depot selected ///////////////
        public DepotArticle GetArticleDetails(string barcode, string depot)
        {
            return this.GetDepotArticleRepository().GetArticleDetails(barcode, depot);
        }

        //////////////////// Returns the article detail for the stock take for mobile ///////////

        public DepotArticle GetStockTakeArticle(string articleId, string depot)
        {
            return this.GetDepotArticleRepository().GetStockTakeArticle(articleId, depot);
        }

        ////////////// Save the article loaded for the depot /////////////////////////////////

        public void AddDepotArticlesLoaded(DepotArticle depotArticle)
        {
            this.GetDepotArticleRepository().AddDepotArticlesLoaded(depotArticle);
        }

        /// <summary>
        /// Remove the article from depotEquipmentsOut for the depot provided (During Service, Scrap, Uninstall)
        /// </summary>
        /// <param name="depotArticle"></param>
        public void RemoveDepotArticlesLoaded(DepotArticle depotArticle)
        {
            this.GetDepotArticleRepository().RemoveDepotArticlesLoaded(depotArticle);
        }

        /////////////// Returns the list of all articles that have the given controller for a specific depot
        public List<DepotArticle> GetDepotConArticles(string barcode, string depot)
        {
            return this.GetDepotArticleRepository().GetDepotConArticles(barcode, depot);
        }

        //////////////// Returns all the unregistered articles of a specific depot ////////////////////
        public List<DepotArticle> GetDepotArticles(string depot)
        {
            return this.GetDepotArticleRepository().GetDepotArticles(depot);
        }
    }
}
