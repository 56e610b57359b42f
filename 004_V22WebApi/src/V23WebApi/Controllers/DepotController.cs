/*
 * Exposes depot operations under the V22/Api/Depot/ prefix: reading depots, bays, articles and
 * stock takes, and recording equipment counts, loaded articles, missing or found articles and
 * stock-take lines. Every action is a one-line pass-through that takes a manager from the
 * inherited _btx and returns its result unchanged. None of these paths is in AuthTokenMiddleware's
 * guest list, so each request needs an AuthToken. Void actions produce an EmptyResult, which
 * ResponseHandlerFilter replaces with a JSON body carrying success true.
 */
using Microsoft.AspNetCore.Mvc;
using EntityModel.Models;
using EntityModel.UiModel;
using EntityModel;
using Microsoft.Extensions.Caching.Memory;
using V22WebApi.Utils;
using System.Collections.Generic;
using V22WebAPi.Controllers;

namespace V23WebApi.Controllers
{
    /// <summary>
    /// The trailing slash is dropped when combined with each action template, so GetDepot resolves
    /// to V22/Api/Depot/GetDepot/{depot}.
    /// </summary>
    [Route("V22/Api/Depot/")]
    [ApiController]
    public class DepotController : RootApiController
    {

        [HttpGet("GetDepot/{depot}")]
        public Oxvdepor GetDepot(string depot)
        {
            return _btx.GetOxvdeporManager().GetDepot(depot);
        }

        [HttpGet("CheckBay/{barcode}")]
        public DepotBay CheckBay(string barcode)
        {
            return _btx.GetJobTrackingManager().CheckBay(barcode);
        }

        /// <summary>
        /// Both segments are required, and id binds to int, so a path such as
        /// alreadyScanned/abc/123 fails model binding and [ApiController] answers 400 without
        /// calling the manager.
        /// </summary>
        [HttpGet("alreadyScanned/{id}/{barcode}")]
        public DepotStockTakeLine AlreadyScanned(int id, string barcode)
        {
            return _btx.GetDepotStockTakeManager().AlreadyScanned(id, barcode);
        }

        /// <summary>
        /// Parameter names mirror the route tokens man_no and doc_no; renaming only one side makes
        /// [ApiController] bind that parameter from the query string instead.
        /// </summary>
        [HttpGet("article/{man_no}/{doc_no}")]
        public LoadingOrUnloadingJob ArticlesList(string man_no, int doc_no)
        {
            return _btx.GetJobTrackingManager().GetArticlesByManNumber(man_no, doc_no);
        }

        [HttpGet("GetUnregisteredArticles/{depot}")]
        public List<DepotArticle> GetUnregisteredArticles(string depot)
        {
            return _btx.GetDepotArticleManager().GetUnregisteredArticles(depot);
        }

        [HttpGet("GetStockTake/{depot}")]
        public List<DepotStockTake> GetStockTake(string depot)
        {
            return _btx.GetDepotStockTakeManager().GetStockTake(depot);
        }

        [HttpGet("depotArticles/{depot}")]
        public List<DepotArticle> GetDepotArticles(string depot)
        {
            return _btx.GetDepotArticleManager().GetDepotArticles(depot);
        }


        /// <summary>
        /// All three segments are required, and both id and type must be integers for binding to
        /// succeed.
        /// </summary>
        [HttpGet("GetStockTakeArticles/{depot}/{id}/{type}")]
        public List<DepotStockTakeLine> GetStockTakeArticles(string depot, int id, int type)
        {
            return _btx.GetDepotStockTakeManager().GetStockTakeArticles(depot, id, type);
        }

        [HttpGet("GetStockTakeEquipment/{depot}/{id}/{type}")]
        public List<DepotStockTakeLine> GetStockTakeEquipment(string depot, int id, int type)
        {
            return _btx.GetDepotStockTakeManager().GetStockTakeEquipment(depot, id, type);
        }

        /// <summary>
        /// The route puts articleId before depot, matching the parameter order, so clients must
        /// send the article segment first.
        /// </summary>
        [HttpGet("GetStockTakeArticle/{articleId}/{depot}")]
        public DepotArticle GetStockTakeArticle(string articleId, string depot)
        {
            return _btx.GetDepotArticleManager().GetStockTakeArticle(articleId, depot);
        }

        /// <summary>
        /// Adding, bulk adding and subtracting equipment are bound to PUT, so a POST to these paths
        /// gets 405 rather than reaching the action.
        /// </summary>
        [HttpPut("AddDepotEquipments")]
        public void AddDepotEquipments([FromBody] DepotEquipment depotEquipment)
        {
            _btx.GetDepotEquipmentManager().AddDepotEquipments(depotEquipment);
        }

        [HttpPut("BulkAddDepotEquipments")]
        public void BulkAddDepotEquipments([FromBody] DepotEquipment depotEquipment)
        {
            _btx.GetDepotEquipmentManager().BulkAddDepotEquipments(depotEquipment);
        }

        [HttpPut("SubtractDepotEquipments")]
        public void SubtractDepotEquipments([FromBody] DepotEquipment depotEquipment)
        {
            _btx.GetDepotEquipmentManager().SubtractDepotEquipments(depotEquipment);
        }

        /// <summary>
        /// Both article routes take a DepotArticle body through POST; only the path decides whether
        /// the manager adds or removes.
        /// </summary>
        [HttpPost("AddDepotArticlesLoaded")]
        public void AddDepotArticlesLoaded([FromBody] DepotArticle depotArticle)
        {
            _btx.GetDepotArticleManager().AddDepotArticlesLoaded(depotArticle);
        }
             
        [HttpPost("RemoveDepotArticlesLoaded")]
        public void RemoveDepotArticlesLoaded([FromBody] DepotArticle depotArticle)
        {
            _btx.GetDepotArticleManager().RemoveDepotArticlesLoaded(depotArticle);
        }
             
        [HttpPost("RemoveItem")]
        public void RemoveItem([FromBody] DepotStockTake depotStockTake)
        {
            _btx.GetDepotStockTakeManager().RemoveItem(depotStockTake);
        }

        [HttpPost("RemoveItemLine")]
        public void RemoveItemLine([FromBody] DepotStockTakeLine depotStockTakeLine)
        {
            _btx.GetDepotStockTakeManager().RemoveItemLine(depotStockTakeLine);
        }

        [HttpGet("GetFoundItems/{depot}")]
        public List<MissingArticle> GetFoundItems(string depot)
        {
            return _btx.GetMissingArticleManager().GetFoundItems(depot);
        }

        [HttpGet("GetMissingItems/{depot}")]
        public List<MissingArticle> GetMissingItems(string depot)
        {
            return _btx.GetMissingArticleManager().GetMissingItems(depot);
        }

        [HttpPost("FoundArticles")]
        public void FoundArticles([FromBody] MissingArticle missingArticle)
        {
            _btx.GetMissingArticleManager().FoundArticles(missingArticle);
        }

        [HttpPost("MissingArticles")]
        public void MissingArticles([FromBody] MissingArticle missingArticle)
        {
            _btx.GetMissingArticleManager().MissingArticles(missingArticle);
        }

        /// <summary>
        /// These update routes keep lowercase action names and use PUT, unlike FoundArticles and
        /// MissingArticles, which use POST; route matching ignores case.
        /// </summary>
        [HttpPut("updateMissingArticles")]
        public void updateMissingArticles([FromBody] MissingArticle missingArticle)
        {
            _btx.GetMissingArticleManager().updateMissingArticles(missingArticle);
        }

        [HttpPut("updateFoundArticles")]
        public void updateFoundArticles([FromBody] MissingArticle missingArticle)
        {
            _btx.GetMissingArticleManager().updateFoundArticles(missingArticle);
        }

        /// <summary>
        /// The two FloorScan routes differ only by segment count. FloorScan/ABC/D01 reaches this
        /// action with a depot, while FloorScan/ABC reaches GetArticleDetail, which calls the
        /// overload without a depot.
        /// </summary>
        [HttpGet("FloorScan/{barcode}/{depot}")]
        public DepotArticle GetArticleDetails(string barcode, string depot)
        {
            return _btx.GetDepotArticleManager().GetArticleDetails(barcode, depot);
        }

        [HttpGet("FloorScan/{barcode}")]
        public DepotArticle GetArticleDetail(string barcode)
        {
            return _btx.GetDepotArticleManager().GetArticleDetails(barcode);
        }

        /// <summary>
        /// Creating a stock take and storing or updating its lines use POST, while marking it
        /// finished uses PUT on StoreDepotStockTakeFinish.
        /// </summary>
        [HttpPost("StoreDepotStockTake")]
        public void StoreDepotStockTake([FromBody] DepotStockTake depotStockTake)
        {
            _btx.GetDepotStockTakeManager().StoreDepotStockTake(depotStockTake);
        }

        [HttpPut("StoreDepotStockTakeFinish")]
        public void StoreDepotStockTakeFinish([FromBody] DepotStockTake depotStockTake)
        {
            _btx.GetDepotStockTakeManager().StoreDepotStockTakeFinish(depotStockTake);
        }

        [HttpPost("StoreDepotStockTakeLine")]
        public void StoreDepotStockTakeLine([FromBody] DepotStockTakeLine depotStockTakeLine)
        {
            _btx.GetDepotStockTakeManager().StoreDepotStockTakeLine(depotStockTakeLine);
        }

        [HttpPost("UpdateDepotStockTakeLine")]
        public void UpdateDepotStockTakeLine([FromBody] DepotStockTakeLine depotStockTakeLine)
        {
            _btx.GetDepotStockTakeManager().UpdateDepotStockTakeLine(depotStockTakeLine);
        }

        /// <summary>
        /// Depot code and user name come from the path, not from the signed-in user that the
        /// middleware puts in HttpContext.Items.
        /// </summary>
        [HttpGet("GetDepotStockTake/{depotCode}/{userName}")]
        public DepotStockTake GetDepotStockTake(string depotCode, string userName)
        {
            return _btx.GetDepotStockTakeManager().GetDepotStockTake(depotCode, userName);
        }
    }
}
