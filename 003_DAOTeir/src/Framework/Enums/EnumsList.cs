namespace DAOTeir.Framework.Enums
{
    public static class EnumsList
    {
        /// <summary>
        /// Deal stage numbers as stored in Deal.Stage and DealStage.Stage (1 to 9).
        /// </summary>
        public enum DealStage
        {
            Qualification = 1,
            NeedsAnalysis = 2,
            ValueProposition = 3,
            IdentifyDecisionMakers = 4,
            Proposal = 5,
            Negotiations = 6,
            ClosedWon = 7,
            ClosedLost = 8,
            ClosedlostToCompetition = 9
        }

        /// <summary>
        /// Timeline record types: 1 marks deal entries and 4 deal stage entries, as DealManager and
        /// DealStageManager write them.
        /// </summary>
        public enum CRMEntity
        {
            Deal = 1,
            DealStage = 4
        }
    }
}
