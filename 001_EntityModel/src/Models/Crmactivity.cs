/*
 * Maps a CRM activity such as a call or meeting with its due date, reminder, repeat and
 * participant settings, and adds unmapped properties for display names, priority colours,
 * formatted dates and request flags. Read-only properties turn the numeric Repeattype and
 * Frequency codes into step sizes and labels: codes 1 to 4 read as Daily, Weekly, Monthly and
 * Yearly for both, and Repeattype also has 5 for None. Participants are kept as separate text
 * fields for names, record numbers and emails of contacts, leads and sales reps.
 */
using NodaTime;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EntityModel.Models
{
    public partial class Crmactivity
    {
        public int Recno { get; set; }
        /// <summary>
        /// These links are non-nullable long, so they cannot hold null, unlike Dealrecno,
        /// Cancelledbyrecno and RelatedActivityRecno further down.
        /// </summary>
        public long Contactrecno { get; set; }
        public long Leadrecno { get; set; }
        public long Mastercrmactivityrecno { get; set; }
        public string Subject { get; set; }
        public string Location { get; set; }
        public LocalDateTime? Duedate { get; set; }
        public int Relatedto { get; set; }
        public int Status { get; set; }
        public int Priority { get; set; }
        public int Reminderflag { get; set; }
        public LocalDateTime? Reminderdate { get; set; }
        public int Remindertype { get; set; }
        public int Remindernotify { get; set; }
        public int Onreminderday { get; set; }
        public int Onreminderdaytype { get; set; }
        public int Repeatflag { get; set; }
        public int Repeattype { get; set; }
        public int Repeatends { get; set; }
        public string Description { get; set; }
        public int Recordtype { get; set; }
        public int Isallday { get; set; }
        public LocalDateTime? Startdate { get; set; }
        /// <summary>
        /// Starttime and Endtime are text kept apart from the LocalDateTime dates; nothing in this
        /// class combines them.
        /// </summary>
        public string Starttime { get; set; }
        public LocalDateTime? Enddate { get; set; }
        public string Endtime { get; set; }
        /// <summary>
        /// Each participant kind has its own text field for record numbers and for emails, so the
        /// lists are stored as strings, not as related rows.
        /// </summary>
        public string Meetingparticipants { get; set; }
        public string Meetingparticipantcontactrecnos { get; set; }
        public string Meetingparticipantcontactemails { get; set; }
        public string Meetingparticipantleadrecnos { get; set; }
        public string Meetingparticipantleademails { get; set; }
        public string Meetingparticipantsalereprecnos { get; set; }
        public string Meetingparticipantsalerepemails { get; set; }
        public string Issendseparateinvitesmeeting { get; set; }
        public string Emailaddressesparticipant { get; set; }
        public int Meetingparticipantreminder { get; set; }
        public int Activitypurpose { get; set; }
        /// <summary>
        /// Creationdate and Lastupdateddate are the only non-nullable dates, so every activity
        /// holds a value for both.
        /// </summary>
        public NodaTime.LocalDateTime Creationdate { get; set; }
        public string Createdbyuser { get; set; }
        public LocalDateTime Lastupdateddate { get; set; }
        public string Remindertime { get; set; }
        public long? Dealrecno { get; set; }
        public int? Frequency { get; set; }
        public int? Calltype { get; set; }
        public string Durationmin { get; set; }
        public string Modifiedbyuser { get; set; }
        public NodaTime.LocalDateTime? Cancellationdate { get; set; }
        public long? Cancelledbyrecno { get; set; }
        public NodaTime.LocalDateTime? Completiondate { get; set; }
        public long? Completedbyrecno { get; set; }
        public int? Repeatedtimes { get; set; }
        public NodaTime.LocalDateTime? Repeateddate { get; set; }
        /// <summary>
        /// Text that customInterval converts to a 16-bit number.
        /// </summary>
        public string Frequencweekonday { get; set; }
        public int? Frequenceveryonday { get; set; }
        public int? Frequenceveryontype { get; set; }
        public int? Repeatonday { get; set; }
        public int? Repeatonmonth { get; set; }
        public int? Repeatonweek { get; set; }
        public int? Repeatonweekdayofmonth { get; set; }
        public int? Repeateveryondayflag { get; set; }
        public string Repeateveryweekofday { get; set; }
        public int? Repeatonweekmonthofyear { get; set; }
        public string Ownerrecno { get; set; }
        public string Outcomeselected { get; set; }
        public string Activityminutes { get; set; }
        public string CustCode { get; set; }
        public string MeetingObjectives { get; set; }
        public long? RelatedActivityRecno { get; set; }
        public bool? IsEngagementMeeting { get; set; }
        public string Notesorderby { get; set; }
        /// <summary>
        /// From here on every property is NotMapped, so the ORM neither loads nor saves any of
        /// them.
        /// </summary>
        [NotMapped]
        public bool highlighted { get; set; }
        [NotMapped]
        public List<MeetingMinute> minuteList { get; set; }

        [NotMapped]
        public List<ActionItem> actionItemList { get; set; }
        [NotMapped]
        public string ownerName { get; set; }
        [NotMapped]
        public string priorityValue { get; set; }
        /// <summary>
        /// Nothing in this class derives priorityValue or the colour strings from Priority; they
        /// hold whatever is assigned.
        /// </summary>
        [NotMapped]
        public string priorityBackColor { get; set; }
        [NotMapped]
        public string priorityForeColor { get; set; }
        [NotMapped]
        public string customerName { get; set; }
        [NotMapped]
        public string contactName { get; set; }
        [NotMapped]
        public string contactEmailId { get; set; }
        [NotMapped]
        public string leadByName { get; set; }
        [NotMapped]
        public string dealByName { get; set; }
        [NotMapped]
        public string createdByName { get; set; }
        [NotMapped]
        public string modifiedByName { get; set; }
        [NotMapped]
        public string completedByName { get; set; }
        [NotMapped]
        public string cancelledByName { get; set; }
        [NotMapped]
        public string addNewEmailIdParticipantData { get; set; }
        [NotMapped]
        public string removeNewEmailIdParticipantData { get; set; }
        /// <summary>
        /// These int flags are request options carried on the entity; as unmapped values they are
        /// lost once the object is gone.
        /// </summary>
        [NotMapped]
        public int isSendMailForGuests { get; set; }
        [NotMapped]
        public int isRemoveNotifyParticipants { get; set; }
        [NotMapped]
        public int isRepeatFlagAllUpcomingActivity { get; set; }
        [NotMapped]
        public int isReminderFlagAllUpcomingActivity { get; set; }
        [NotMapped]
        public string activityPurposeLabel { get; set; }
        /// <summary>
        /// The formatted dates use System.DateTime, not NodaTime, so they default to
        /// DateTime.MinValue until assigned.
        /// </summary>
        [NotMapped]
        public DateTime formattedDueDate { get; set; }
        [NotMapped]
        public DateTime formattedReminderDate { get; set; }
        [NotMapped]
        public DateTime formattedStartDate { get; set; }
        [NotMapped]
        public DateTime formattedRepeatedDate { get; set; }
        [NotMapped]
        public DateTime formattedEndDate { get; set; }
        [NotMapped]
        public string ViewDescription1 { get; set; }
        [NotMapped]
        public int meetingInterval
        {
            get
            {
                // Gives a step in days for Repeattype: Weekly (2) gives 7, Daily, Monthly and
                // Yearly give 1, and 5 or any other code gives 0.
                switch (Repeattype)
                {
                    case 1: return 1; //Daily
                    case 2: return 7; //Weekly
                    case 3: return 1; //Monthly
                    case 4: return 1; //Yearly
                    case 5: return 0; //None
                    default: return 0;
                }

            }
        }
        [NotMapped]
        public int interval
        {
            get
            {
                // Same mapping as meetingInterval, so the two always return the same number for
                // the same Repeattype.
                switch (Repeattype)
                {
                    case 1: return 1; //Daily
                    case 2: return 7; //Weekly
                    case 3: return 1; //Monthly
                    case 4: return 1; //Yearly
                    case 5: return 0; //None
                    default: return 0;
                }
            }
        }
        [NotMapped]
        public int intervalYear
        {
            get
            {
                // Repeattype 1, 2, 3 and 4 map to 1, 2, 3 and 10; 5 or any other code gives 0.
                switch (Repeattype)
                {
                    case 1: return 1; //Daily
                    case 2: return 2; //Weekly
                    case 3: return 3; //Monthly
                    case 4: return 10; //Yearly
                    case 5: return 0; //None
                    default: return 0;
                }
            }
        }
        [NotMapped]
        public int customInterval
        {
            get
            {
                // A null Frequency matches no case and returns 0. Codes 1, 3 and 4 return
                // Frequencweekonday parsed as a 16-bit integer, code 2 returns that number times
                // 7, and null text returns 1 for every code, Weekly included. Frequency 2 with "3"
                // gives 21; text that is not a whole number throws FormatException, and a number
                // outside the Int16 range throws OverflowException.
                switch (Frequency)
                {
                    case 1: return Frequencweekonday != null ? Convert.ToInt16(Frequencweekonday) : 1; //Daily
                    case 2: return Frequencweekonday != null ? (Convert.ToInt16(Frequencweekonday) * 7) : 1; //Weekly
                    case 3: return Frequencweekonday != null ? Convert.ToInt16(Frequencweekonday) : 1; //Monthly
                    case 4: return Frequencweekonday != null ? Convert.ToInt16(Frequencweekonday) : 1; //Yearly
                    default: return 0;
                }

            }
        }
        [NotMapped]
        public int customIntervalYear
        {
            get
            {
                // Same numbers as intervalYear but keyed on Frequency; null or unknown codes give
                // 0.
                switch (Frequency)
                {
                    case 1: return 1; //Daily
                    case 2: return 2; //Weekly
                    case 3: return 3; //Monthly
                    case 4: return 10; //Yearly
                    default: return 0;
                }
            }
        }
        [NotMapped]
        public string repeatTypeName
        {
            get
            {
                // Code 5, marked None in the interval properties, falls to the default and returns
                // an empty string like any unknown code.
                switch (Repeattype)
                {
                    case 1: return "Daily";
                    case 2: return "Weekly";
                    case 3: return "Monthly";
                    case 4: return "Yearly";
                    default: return "";
                }
            }
        }
        [NotMapped]
        public string frequencyFlagName
        {
            get
            {
                // Null or unknown Frequency gives an empty string.
                switch (Frequency)
                {
                    case 1: return "Daily";
                    case 2: return "Weekly";
                    case 3: return "Monthly";
                    case 4: return "Yearly";
                    default: return "";
                }
            }
        }
    }
}
