/*
 * Records the times of a job's stages for one RefNo. Each stage has a nullable NodaTime
 * LocalDateTime and a parallel string time, and most stages also have a string Tz field further
 * down. The class only stores these values: it does not order the stages or check them against
 * each other.
 */
using NodaTime;

namespace EntityModel.Models
{
    public class Oxcjtime
    {
        public string RefNo { get; set; }
        /// <summary>
        /// A LocalDateTime has no offset or zone, so on its own it cannot be placed on a global
        /// timeline. The matching Time string is not kept in step with it by anything in this
        /// class.
        /// </summary>
        public LocalDateTime? DateToDriver { get; set; }
        public string TimeToDriver { get; set; }
        public LocalDateTime? DateAccepted { get; set; }
        public string TimeAccepted { get; set; }
        public LocalDateTime? DateArrivePu { get; set; }
        public string TimeArrivePu { get; set; }
        public LocalDateTime? DateDepartPu { get; set; }
        public string TimeDepartPu { get; set; }
        public LocalDateTime? DateJobPu { get; set; }
        public string TimeJobPu { get; set; }
        public LocalDateTime? DateArriveDel { get; set; }
        public string TimeArriveDel { get; set; }
        public LocalDateTime? DateStartUnl { get; set; }
        public string TimeStartUnl { get; set; }
        public LocalDateTime? DateFinishUnl { get; set; }
        public string TimeFinishUnl { get; set; }
        public LocalDateTime? DateLeaveDel { get; set; }
        public string TimeLeaveDel { get; set; }
        public LocalDateTime? DateJobDel { get; set; }
        public string TimeJobDel { get; set; }
        public string DelayTime { get; set; }
        public string DelayReason { get; set; }
        public string Comments { get; set; }
        /// <summary>
        /// MasterDocNo is the only non-nullable value, so it reads 0 when it is never set.
        /// </summary>
        public int MasterDocNo { get; set; }
        public LocalDateTime? DateStartL { get; set; }
        public string TimeStartL { get; set; }
        public LocalDateTime? DateFinishL { get; set; }
        public string TimeFinishL { get; set; }
        public LocalDateTime? DateStartLoad { get; set; }
        public string TimeStartLoad { get; set; }
        public LocalDateTime? DateFinishLoad { get; set; }
        public string TimeFinishLoad { get; set; }
        /// <summary>
        /// Each Tz string shares its stage name with a Date property above and is stored
        /// separately. The class does not link the pairs, and this list runs in a different order
        /// from the dates.
        /// </summary>
        public string DateToDriverTz { get; set; }
        public string DateAcceptedTz { get; set; }
        public string DateArrivePuTz { get; set; }
        public string DateDepartPuTz { get; set; }
        public string DateJobPuTz { get; set; }
        public string DateArriveDelTz { get; set; }
        public string DateStartUnlTz { get; set; }
        public string DateFinishUnlTz { get; set; }
        public string DateLeaveDelTz { get; set; }
        public string DateJobDelTz { get; set; }
        public string DateFinishLTz { get; set; }
        public string DateFinishLoadTz { get; set; }
        public string DateStartLTz { get; set; }
        public string DateStartLoadTz { get; set; }
    }
}
