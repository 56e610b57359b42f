/*
 * Business-layer service for deal stage rows. Reads pass straight to the stage repository, and
 * SaveDealStage inserts a stage or updates and logs it. An update takes creation data from the
 * stored row and detaches that stored instance before updating. The log text uses the
 * previous-value fields sent on the incoming object, with stage codes turned into names by
 * ViewStageName.
 */
using DAOTeir.ListHelpers;
using EntityModel.Models;
using DAOTeir.ListEnvelopes;
using BusinessTeir.Framework.Utils;
using NodaTime;

namespace BusinessTeir.BusinessObjects
{
    public class DealStageManager : RootManager
    {
        ///////////////////////CONSTRUCTOR/////////////////////////////////
        public DealStageManager(SignedInUserPrivilege signedInUserPrivilege)
        {
            this._signedInUserPrivilege = signedInUserPrivilege;
        }
        ///////////////////////GRID PAGE/////////////////////////////////
        public DealStageGridListEnvelope GetGridListEnvelope(DealStageListHelper listHelper)
        {
            return this.GetDealStageRepository().GetGridListEnvelope(listHelper);
        }
        ///////////////////////EDIT PAGE/////////////////////////////////
        public Dealstage? GetByRecNo(long recNo)
        {
            return this.GetDealStageRepository().GetByRecNo(recNo);
        }
        public List<Dealstage> GetDealStageList(long dealRecNo)
        {
            return this.GetDealStageRepository().GetDealStageListByDealRecNo(dealRecNo);
        }
        ///////////////////////SAVE/////////////////////////////////
        public void SaveDealStage(Dealstage dealStage)
        {
            // The posted formattedClosingdate becomes the closing date, and the modifier and
            // update time are stamped before either branch.
            dealStage.Closingdate = LocalDateTime.FromDateTime(dealStage.formattedClosingdate);
            dealStage.Modifiedbyrecno = 0;
            dealStage.Lastupdateddate = LocalDateTime.FromDateTime(DateTime.Now);

            long masterRecNo = dealStage.Dealrecno;
            string? executiveId = null;
            long subMasterRecNo = dealStage.Recno;
            string? activityId = null;
            int recordType = 4;
            int activityType = 2;
            string? Summary = null;
            string? Remarks = null;
            if (dealStage.Recno > 0)
            {
                // The stored row supplies creation date and creator, then is detached so the
                // context can track the incoming dealStage with the same key in Update. Entity
                // Framework Core does not track two instances of one key.
                Dealstage stored = this.GetDealStageRepository().GetByRecNo(dealStage.Recno);
                dealStage.Creationdate = stored.Creationdate;
                dealStage.Createdbyrecno = stored.Createdbyrecno;
                _ctx.Entry(stored).State = Microsoft.EntityFrameworkCore.EntityState.Detached;
                this.GetDealStageRepository().Update(dealStage);
                // Remarks always holds text on this path, so every update is logged. Values come
                // from the Previous fields on the posted object; for example, Previousstage 2 and
                // Stage 5 give "Needs Analysis" to "Proposal/Price Quote".
                Remarks = string.Format(
                            "Probability (%) was updated from <b>{0}</b> to <b>{1}</b><br/>Expected Revenue was updated from <b>{2}</b> to <b>{3}</b>" +
                            "<br/>Stage was updated from <b> {4} </b> to <b> {5}</b>",
                            dealStage.Previousprobabilitypercentage, dealStage.Probabilitypercentage,
                            dealStage.Previousexpectedrevenue, dealStage.Expectedrevenue,
                            ViewStageName(dealStage.Previousstage), ViewStageName(dealStage.Stage)
                        );
            }
            else
            {
                dealStage.Createdbyrecno = 0;
                dealStage.Creationdate = LocalDateTime.FromDateTime(DateTime.Now);
                // A new stage goes through the repository's SaveDealStage with creator 0 and
                // creation time now. Remarks stays null, so nothing is logged.
                this.GetDealStageRepository().SaveDealStage(dealStage);
            }
            if (!string.IsNullOrEmpty(Remarks))
            {
                // Stage entries use recordType 4 and activityType 2, with a null summary.
                this.GetCrmTimeLineLogRepository().OnSavecrmactivityLog(masterRecNo, executiveId, subMasterRecNo,
                  activityId, recordType, activityType, Summary, activityRecNo: 0, remarks: Remarks);
            }
        }
        public void SaveDealStageByDealRecNo(long dealRecNo, int stageType)
        {
            // The 0 and stageType are passed to the repository as given.
            this.GetDealStageRepository().SaveDealStageByDealRecNo(0, dealRecNo, stageType);
        }

        #region HELPER
        private String? ViewStageName(int stage)
        {
            // Codes outside 1 to 9 give null, which string.Format writes as an empty string in the
            // log.
            switch (stage)
            {
                case 1:
                    return "Qualification";
                case 2:
                    return "Needs Analysis";
                case 3:
                    return "Value Proposition";
                case 4:
                    return "Identify Decision Makers";
                case 5:
                    return "Proposal/Price Quote";
                case 6:
                    return "Negotiation/Review";
                case 7:
                    return "Closed Won";
                case 8:
                    return "Closed Lost";
                case 9:
                    return "Closed-Lost to Competition";
                default:
                    return null;
            }
        }
        #endregion
    }
}
