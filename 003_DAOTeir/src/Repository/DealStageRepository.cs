/*
 * Records a deal's stage history in the Dealstage table and keeps the parent deal in step with it.
 * Reads build an IQueryable through GetQueryCriterion and page it. Writes go either through EF
 * change tracking (Create, Update) or through raw SQL. A stage change computes a probability
 * percentage and an expected revenue, inserts a new Dealstage row via Create, then pushes the same
 * figures to the deal through DealRepository.UpdateDealByDealRecNo; SaveDealStageByDealRecNo also
 * stamps the latest stage row and writes a timeline log entry. Every helper it calls gets the same
 * _ctx, so their saves join whatever transaction that context currently holds.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using NodaTime;
using DAOTeir.Framework.Utils;
using EntityModel.Models;
using Microsoft.EntityFrameworkCore;
using DAOTeir.Framework.Enums;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;

namespace DAOTeir.Repository
{
    public class DealStageRepository
    {
        /// <summary>
        /// Passed to every DealRepository, CrmtimelinelogRepository and nested DealStageRepository
        /// this class creates, so all of their work runs on one context and its transaction.
        /// </summary>
        private localdbContext _ctx;

        public DealStageRepository(localdbContext ctx)
        {
            this._ctx = ctx;
        }

        public DealStageGridListEnvelope GetGridListEnvelope(DealStageListHelper listHelper)
        {
            // The count is taken on the filtered, sorted query before paging, so itemCount is the
            // total number of matches, not the size of the page.
            IQueryable<Dealstage> qry = GetQueryCriterion(listHelper);
            var itemCount = qry.Count();
            var itemsToReturn = qry.ToPageList(listHelper.pageNumber, listHelper.pageSize);

            return new DealStageGridListEnvelope(itemCount, itemsToReturn);
        }

        public List<Dealstage> GetList(DealStageListHelper listHelper)
        {
            IQueryable<Dealstage> qry = GetQueryCriterion(listHelper);
            // Same filtering, sorting and paging as the grid envelope, but without the extra count
            // query.
            return qry.ToPageList(listHelper.pageNumber, listHelper.pageSize);
        }

        public Dealstage GetByRecNo(long? recNo)
        {
            // A null recNo matches no row, so the result is null; a record that does not exist
            // also gives null.
            return _ctx.Dealstages.FirstOrDefault(x => (long)x.Recno == recNo);
        }

        public List<Dealstage> GetDealStageListByDealRecNo(long dealRecNo)
        {
            // FromSqlRaw sends {0} as a database parameter rather than splicing the value into the
            // text. Rows come back newest first by recNo.
            return _ctx.Dealstages.FromSqlRaw("SELECT * FROM DealStage WHERE dealRecNo={0} order by recNo desc", dealRecNo).ToList();
        }
        public void DeleteSatge(long? recNo)
        {
            string sql = "DELETE FROM DealStage WHERE dealRecNo={0}";
            // The delete runs at once and bypasses change tracking, so Dealstage entities already
            // loaded in _ctx are not marked deleted; the SaveChanges afterwards only flushes other
            // pending tracked changes.
            _ctx.Database.ExecuteSqlRaw(sql, recNo);
            _ctx.SaveChanges();
        }
        public void UpdateDealSatgeRecNo(long loginRecNo, long satgeRecNo, int stageDuration)
        {
            // Placeholders follow argument order: {0} is satgeRecNo, {1} is stageDuration and {2}
            // is loginRecNo. lastUpdatedDate comes from the database's now().
            string sql = "UPDATE DealStage SET stageDuration={1}, lastUpdatedDate=now(), modifiedByRecNo={2} WHERE recNo={0}";
            _ctx.Database.ExecuteSqlRaw(sql, satgeRecNo, stageDuration, loginRecNo);
            _ctx.SaveChanges();
        }
        /// <summary>
        /// Inserts the given stage row and updates its deal only when Stage differs from
        /// Previousstage; otherwise nothing is written, though an owned transaction is still
        /// committed. Only ClosedWon sets a nonzero probability (100); every other stage, the
        /// closed-lost ones included, gives 0.
        /// </summary>
        public void SaveDealStage(Dealstage dealStage)
        {
            bool isOwnTransaction = false;
            ////Wrap any save with a transaction
            var transaction = _ctx.Database.CurrentTransaction;
            // When a caller has already opened a transaction on this context, the work joins it
            // and commit, rollback and dispose are left to that caller.
            isOwnTransaction = (transaction == null);
            var trans = transaction ?? _ctx.Database.BeginTransaction();
            try
            {
                if (dealStage.Stage != dealStage.Previousstage)
                {
                    int stageProbabilityConstant = 0;
                    float expRevenue = 0;
                    //closed won
                    if (dealStage.Stage == (int)EnumsList.DealStage.ClosedWon)
                    {
                        stageProbabilityConstant = 100;
                    }
                    //closed lost
                    if (dealStage.Stage == (int)EnumsList.DealStage.ClosedLost)
                    {
                        stageProbabilityConstant = 0;
                    }
                    //Closed-Lost to Competition
                    if (dealStage.Stage == (int)EnumsList.DealStage.ClosedlostToCompetition)
                    {
                        stageProbabilityConstant = 0;
                    }

                    // Example: Amount 2500 at ClosedWon gives 2500 * 100 / 100 = 2500, and any
                    // zero probability gives 0. The float cast makes the division fractional.
                    expRevenue = (float)dealStage.Amount * stageProbabilityConstant / 100;
                    dealStage.Expectedrevenue = expRevenue;
                    dealStage.Probabilitypercentage = stageProbabilityConstant;

                    // Create saves the row at once and overwrites Creationdate with the current
                    // time before the deal is updated.
                    Create(dealStage);

                    // Convert.ToInt64 turns a null Modifiedbyrecno into 0. The deal receives the
                    // same stage, probability and expected revenue that were just stored on the
                    // stage row.
                    new DealRepository(_ctx).UpdateDealByDealRecNo(Convert.ToInt64(dealStage.Modifiedbyrecno), (long)dealStage.Dealrecno, dealStage.Stage,
                                                                     stageProbabilityConstant, expRevenue, (float)dealStage.Amount, dealStage.Closingdate);
                }
                //Commit transaction if it was started here
                if (isOwnTransaction)
                {
                    trans.Commit();
                }
            }
            catch (Exception ex)
            {
                //Rollback transaction if exception occured
                if (isOwnTransaction)
                {
                    trans.Rollback();
                }

                // The new exception's message carries the original stack trace as text. When this
                // method owns the transaction, it has already been rolled back at this point.
                throw new Exception("Problem while Change deal stage and it's dependents in DB: " + ex.StackTrace);
            }
            finally
            {
                if (isOwnTransaction)
                {
                    trans?.Dispose();
                }
            }
            return;
        }

        /// <summary>
        /// Moves a deal to stageType. It first stamps the deal's latest stage row; then, if the
        /// deal exists and is not already in stageType, it inserts a new stage row, updates the
        /// deal and logs the change. The latest row is looked up and updated even when the stage
        /// does not change or the deal is missing.
        /// </summary>
        public void SaveDealStageByDealRecNo(long loginRecNo, long dealRecNo, int stageType)
        {
            bool isOwnTransaction = false;
            ////Wrap any save with a transaction
            var transaction = _ctx.Database.CurrentTransaction;
            isOwnTransaction = (transaction == null);
            var trans = transaction ?? _ctx.Database.BeginTransaction();
            try
            {
                int durationChecker = 0;

                // The latest stage row is the one with the highest Recno; this is null when the
                // deal has no stage history yet.
                Dealstage currentDealStage = _ctx.Dealstages.Where(x => x.Dealrecno == dealRecNo)
                                                  .OrderByDescending(x => x.Recno).Take(1).FirstOrDefault();
                //update prev stage duration duration
                if (currentDealStage != null)
                {
                    // Writes stageDuration 0 to that row through raw SQL on the same context, so
                    // the write is part of this transaction.
                    new DealStageRepository(_ctx).UpdateDealSatgeRecNo(loginRecNo, currentDealStage.Recno, durationChecker);
                }

                Deal deal = _ctx.Deals.FirstOrDefault(x => x.Recno == dealRecNo);
                //create the new stage

                if (deal != null && (deal.Stage != stageType))
                {
                    int stageProbabilityConstant = 0;
                    float expRevenue = 0;

                    // Qualification gives 10 unless the deal's initial probability is 0, in which
                    // case it stays 0. Stages not listed here, including both closed-lost stages,
                    // keep the starting value 0.
                    if (stageType == (int)EnumsList.DealStage.Qualification)
                    {
                        if (deal.Initialprobabilitypercentage == 0)
                        {
                            stageProbabilityConstant = 0;
                        }
                        else
                        {
                            stageProbabilityConstant = 10;
                        }
                    }
                    if (stageType == (int)EnumsList.DealStage.NeedsAnalysis)
                    {
                        stageProbabilityConstant = 20;
                    }

                    if (stageType == (int)EnumsList.DealStage.ValueProposition)
                    {
                        stageProbabilityConstant = 40;
                    }

                    if (stageType == (int)EnumsList.DealStage.IdentifyDecisionMakers)
                    {
                        stageProbabilityConstant = 60;
                    }
                    if (stageType == (int)EnumsList.DealStage.Proposal)
                    {
                        stageProbabilityConstant = 75;
                    }
                    if (stageType == (int)EnumsList.DealStage.Negotiations)
                    {
                        stageProbabilityConstant = 90;
                    }
                    //closed won
                    if (stageType == (int)EnumsList.DealStage.ClosedWon)
                    {
                        stageProbabilityConstant = 100;
                    }

                    // Example: a deal with Amount 8000 moving to Proposal gives 8000 * 75 / 100 =
                    // 6000 expected revenue.
                    expRevenue = (float)deal.Amount * stageProbabilityConstant / 100;

                    // The Previous* fields snapshot the deal before UpdateDealByDealRecNo changes
                    // it, which is why the row is built first. The log remarks below read these
                    // snapshots.
                    var newStage = new Dealstage
                    {
                        Dealrecno = dealRecNo,
                        Stage = stageType,
                        Amount = deal.Amount,
                        Probabilitypercentage = stageProbabilityConstant,
                        Expectedrevenue = expRevenue,
                        Previousstage = deal.Stage,
                        Previousprobabilitypercentage = deal.Probabilitypercentage,
                        Previousexpectedrevenue = deal.Expectedrevenue,
                        Closingdate = deal.Closingdate,
                        Createdbyrecno = loginRecNo,
                        Creationdate = LocalDateTime.FromDateTime(DateTime.Now),
                        Lastupdateddate = LocalDateTime.FromDateTime(DateTime.Now),
                        Modifiedbyrecno = loginRecNo
                    };
                    Dealstage stageChanged = Create(newStage);

                    new DealRepository(_ctx).UpdateDealByDealRecNo(loginRecNo, dealRecNo,
                        stageType, stageProbabilityConstant, expRevenue, (float)deal.Amount, deal.Closingdate);

                    long parentId = newStage.Dealrecno;

                    string DealsubCategory = null;

                    // Read from the object returned by Create after its SaveChanges, and used to
                    // link the log entry to this stage row.
                    long subentityid = stageChanged.Recno;

                    string remarks = null;
                    int entityType = (int)EnumsList.CRMEntity.Deal;
                    int subentityType = (int)EnumsList.CRMEntity.DealStage;

                    string statusDetails = null;

                    // Builds an HTML fragment comparing old and new probability, old and new
                    // expected revenue (formatted as currency in the current culture), and old and
                    // new stage names. A stage that ViewStageName cannot name adds nothing between
                    // the tags.
                    string stageDetailsLogRemarks = "Probability (%) was updated from <b>"
                                                    + newStage.Previousprobabilitypercentage.ToString() + "</b> to <b>"
                                                    + newStage.Probabilitypercentage.ToString() + "</b>" +
                                                    "<br/>" + "Expected Revenue was updated from <b>" + String.Format("{0:c}", newStage.Previousexpectedrevenue)
                                                    + "</b> to <b>" + String.Format("{0:c}", newStage.Expectedrevenue) + "</b>" +
                                                    "<br/>" + "Stage was updated from <b> " + this.ViewStageName(newStage.Previousstage) + " </b> to <b> " + this.ViewStageName(newStage.Stage) + "</b>";

                    if (!string.IsNullOrEmpty(stageDetailsLogRemarks))
                    {
                        // Logged against the deal (entityType Deal) with the new stage row as
                        // sub-entity; the subcategory, remarks and status arguments are passed as
                        // null.
                        new CrmtimelinelogRepository(_ctx).OnSavecrmactivityLog(parentId, DealsubCategory, subentityid, remarks, entityType, subentityType, statusDetails, loginRecNo, stageDetailsLogRemarks);
                    }
                }
                //Commit transaction if it was started here
                if (isOwnTransaction)
                {
                    trans.Commit();
                }
            }
            catch (Exception ex)
            {
                //Rollback transaction if exception occured
                if (isOwnTransaction)
                {
                    trans.Rollback();
                }

                throw new Exception("Problem while Change deal stage and it's dependents in DB: " + ex.StackTrace);
            }
            finally
            {
                if (isOwnTransaction)
                {
                    trans?.Dispose();
                }
            }
            return;
        }

        /// <summary>
        /// Follows the same stage-change steps as SaveDealStageByDealRecNo, but on a Deal the
        /// caller has already loaded, with no transaction of its own and no timeline log. Any
        /// atomicity comes from a transaction the caller opened on _ctx.
        /// </summary>
        public void SaveDealStageByDealRecNoWithoutTransaction(long loginRecNo, Deal deal, int stageType)
        {
            int durationChecker = 0;

            Dealstage currentDealStage = _ctx.Dealstages.Where(x => x.Dealrecno == deal.Recno)
                                              .OrderByDescending(x => x.Recno).Take(1).FirstOrDefault();
            //update prev stage duration duration
            if (currentDealStage != null)
            {
                new DealStageRepository(_ctx).UpdateDealSatgeRecNo(loginRecNo, currentDealStage.Recno, durationChecker);
            }

            //create the new stage

            if (deal != null && (deal.Stage != stageType))
            {
                int stageProbabilityConstant = 0;
                float expRevenue = 0;

                if (stageType == (int)EnumsList.DealStage.Qualification)
                {
                    if (deal.Initialprobabilitypercentage == 0)
                    {
                        stageProbabilityConstant = 0;
                    }
                    else
                    {
                        stageProbabilityConstant = 10;
                    }
                }
                if (stageType == (int)EnumsList.DealStage.NeedsAnalysis)
                {
                    stageProbabilityConstant = 20;
                }

                if (stageType == (int)EnumsList.DealStage.ValueProposition)
                {
                    stageProbabilityConstant = 40;
                }

                if (stageType == (int)EnumsList.DealStage.IdentifyDecisionMakers)
                {
                    stageProbabilityConstant = 60;
                }
                if (stageType == (int)EnumsList.DealStage.Proposal)
                {
                    stageProbabilityConstant = 75;
                }
                if (stageType == (int)EnumsList.DealStage.Negotiations)
                {
                    stageProbabilityConstant = 90;
                }
                //closed won
                if (stageType == (int)EnumsList.DealStage.ClosedWon)
                {
                    stageProbabilityConstant = 100;
                }

                // Uses the same probability table as SaveDealStageByDealRecNo; for example, Amount
                // 1000 at NeedsAnalysis gives 1000 * 20 / 100 = 200.
                expRevenue = (float)deal.Amount * stageProbabilityConstant / 100;

                var newStage = new Dealstage
                {
                    Dealrecno = deal.Recno,
                    Stage = stageType,
                    Amount = deal.Amount,
                    Probabilitypercentage = stageProbabilityConstant,
                    Expectedrevenue = expRevenue,
                    Previousstage = deal.Stage,
                    Previousprobabilitypercentage = deal.Probabilitypercentage,
                    Previousexpectedrevenue = deal.Expectedrevenue,
                    Closingdate = deal.Closingdate,
                    Createdbyrecno = loginRecNo,
                    Creationdate = LocalDateTime.FromDateTime(DateTime.Now),
                    Lastupdateddate = LocalDateTime.FromDateTime(DateTime.Now),
                    Modifiedbyrecno = loginRecNo
                };
                Create(newStage);

                new DealRepository(_ctx).UpdateDealByDealRecNo(loginRecNo, (long)deal.Recno,
                    stageType, stageProbabilityConstant, expRevenue, (float)deal.Amount, deal.Closingdate);
            }
        }
        /// <summary>
        /// Always stamps Creationdate with the current local time, replacing any value the caller
        /// set, and saves immediately so the returned entity reflects the saved row.
        /// </summary>
        public Dealstage Create(Dealstage dealStage)
        {
            dealStage.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);

            this._ctx.Dealstages.Add(dealStage);
            this._ctx.SaveChanges();

            return dealStage;
        }

        public Dealstage Update(Dealstage dealStage)
        {
            // Update marks the whole entity as modified, so every column is written from the
            // object passed in.
            this._ctx.Dealstages.Update(dealStage);
            this._ctx.SaveChanges();

            return dealStage;
        }

        /// <summary>
        /// A filter is added only for each value the helper supplies; with none, all rows are
        /// returned. Sorting defaults to recNo when no order-by field is given, in the direction
        /// isSortOrderDescending selects.
        /// </summary>
        private IQueryable<Dealstage> GetQueryCriterion(DealStageListHelper listHelper)
        {
            IQueryable<Dealstage> qry = _ctx.Dealstages;

            //Recno
            if (listHelper.recNo.HasValue)
            {
                qry = qry.Where(x => (long)x.Recno == listHelper.recNo);
            }


            //DealRecNo
            if (listHelper.dealRecNo.HasValue)
            {
                qry = qry.Where(x => x.Dealrecno == listHelper.dealRecNo);
            }

            //sorting
            qry = qry.OrderBy(string.IsNullOrEmpty(listHelper.orderByParam) ? "recNo" : listHelper.orderByParam,
                listHelper.isSortOrderDescending);

            return qry;
        }
        /// <summary>
        /// Supplies display names for the timeline log remarks; any value outside the nine listed
        /// stages returns null.
        /// </summary>
        private string ViewStageName(int stage)
        {
            switch (stage)
            {
                case (int)EnumsList.DealStage.Qualification:
                    {
                        return "Qualification";
                    }
                case (int)EnumsList.DealStage.NeedsAnalysis:
                    {
                        return "Needs Analysis";
                    }
                case (int)EnumsList.DealStage.ValueProposition:
                    {
                        return "Value Proposition";
                    }
                case (int)EnumsList.DealStage.IdentifyDecisionMakers:
                    {
                        return "Identify Decision Makers";
                    }
                case (int)EnumsList.DealStage.Proposal:
                    {
                        return "Proposal/Price Quote";
                    }
                case (int)EnumsList.DealStage.Negotiations:
                    {
                        return "Negotiation/Review";
                    }
                case (int)EnumsList.DealStage.ClosedWon:
                    {
                        return "Closed Won";
                    }
                case (int)EnumsList.DealStage.ClosedLost:
                    {
                        return "Closed Lost";
                    }
                case (int)EnumsList.DealStage.ClosedlostToCompetition:
                    {
                        return "Closed-Lost to Competition";
                    }
            }
            return null;
        }
    }
}
