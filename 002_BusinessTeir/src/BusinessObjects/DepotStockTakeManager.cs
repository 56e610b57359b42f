/*
 * Forwards every depot stock-take operation to the stock-take repository without adding logic of
 * its own. It covers saving, finishing and removing a stock take, and adding, updating and
 * removing its lines. It also checks whether a barcode was already scanned and lists stock takes
 * and their article or equipment lines for a depot. Validation and persistence rules therefore
 * live entirely in the repository.
 */
using System.Collections.Generic;
using BusinessTeir.BusinessObjects;
using BusinessTeir.Framework.Utils;
using DAOTeir;
using DAOTeir.ListEnvelopes;
using EntityModel.Models;
using NodaTime;
using System.Numerics;

namespace BusinessTeir.BusinessObjects
{
    public class DepotStockTakeManager : RootManager
    {
        /// <summary>
        /// Stores the caller's privileges in the field inherited from RootManager.
        /// </summary>
        public DepotStockTakeManager(SignedInUserPrivilege signedInUserPrivilege)
        {
            _signedInUserPrivilege = signedInUserPrivilege;
        }

        public void StoreDepotStockTake(DepotStockTake depotStockTake)
        {
            GetDepotStockTakeRepository().StoreDepotStockTake(depotStockTake);
        }

        /// <summary>
        /// The result comes straight from the repository, so what is returned when the id and
        /// barcode match no line is decided there.
        /// </summary>
        public DepotStockTakeLine AlreadyScanned(int id, string barcode)
        {
            return GetDepotStockTakeRepository().AlreadyScanned(id, barcode);
        }

        public void RemoveItem(DepotStockTake depotStockTake)
        {
            GetDepotStockTakeRepository().RemoveItem(depotStockTake);
        }

        public void RemoveItemLine(DepotStockTakeLine depotStockTakeLine)
        {
            GetDepotStockTakeRepository().RemoveItemLine(depotStockTakeLine);
        }

        /// <summary>
        /// Finishing uses its own repository call rather than the general StoreDepotStockTake save.
        /// </summary>
        public void StoreDepotStockTakeFinish(DepotStockTake depotStockTake)
        {
            GetDepotStockTakeRepository().StoreDepotStockTakeFinish(depotStockTake);
        }
        
        public void StoreDepotStockTakeLine(DepotStockTakeLine depotStockTakeLine)
        {
            GetDepotStockTakeRepository().StoreDepotStockTakeLine(depotStockTakeLine);
        }
        public void UpdateDepotStockTakeLine(DepotStockTakeLine depotStockTakeLine)
        {
            GetDepotStockTakeRepository().UpdateDepotStockTakeLine(depotStockTakeLine);
        }

        public DepotStockTake GetDepotStockTake(string depotCode, string userName)
        {
            return GetDepotStockTakeRepository().GetDepotStockTake(depotCode, userName);
        }
        /// <summary>
        /// depot, id and type pass through unchanged; GetStockTakeEquipment below takes the same
        /// three arguments but calls a different repository query.
        /// </summary>
        public List<DepotStockTakeLine> GetStockTakeArticles(string depot, int id, int type)
        {
            return GetDepotStockTakeRepository().GetStockTakeArticles(depot, id, type);
        }
        public List<DepotStockTakeLine> GetStockTakeEquipment(string depot, int id, int type)
        {
            return GetDepotStockTakeRepository().GetStockTakeEquipment(depot, id, type);
        }

        public List<DepotStockTake> GetStockTake(string depot)
        {
            return GetDepotStockTakeRepository().GetStockTake(depot);
        }
    }
}
