/*
 * Models a sales deal: the stored customer, contact, owner, amount, stage, probability, source,
 * status, dates and audit fields, plus [NotMapped] members for display. Four read-only properties
 * turn Stage, Dealsource, Dealstatus and crmActivityRecordType into labels through switch tables.
 * Three view methods apply the same tables to any number passed in, so a caller can label a value
 * without setting it on the deal. A code outside a table's range gives null rather than an error.
 */
using NodaTime;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace EntityModel.Models;

public partial class Deal
{
    public int Recno { get; set; }

    public int Relatedto { get; set; }

    /// <summary>
    /// Dealownerrecno is a string while Createdbyrecno and Modifiedbyrecno are long?, so owner ids
    /// and audit ids can't be compared directly.
    /// </summary>
    public string? Dealownerrecno { get; set; }

    public string Dealname { get; set; } = null!;

    public double Amount { get; set; }

    /// <summary>
    /// Creationdate and Closingdate are non-nullable LocalDateTime values, so an unset date is
    /// NodaTime's default rather than null.
    /// </summary>
    public LocalDateTime Creationdate { get; set; }

    public LocalDateTime Closingdate { get; set; }

    public string CustCode { get; set; } = null!;

    /// <summary>
    /// stageName and viewStageName label Stage values 1 to 9; 0, the int default, has no label and
    /// reads as null.
    /// </summary>
    public int Stage { get; set; }

    /// <summary>
    /// Probabilitypercentage and Initialprobabilitypercentage are whole-number ints, and nothing
    /// here enforces a range on them.
    /// </summary>
    public int Probabilitypercentage { get; set; }

    public string? Nextstep { get; set; }

    public double Expectedrevenue { get; set; }

    /// <summary>
    /// Dealsource codes 0 to 17 and Dealstatus codes 0 to 8 have labels, with 0 shown as "-None-",
    /// so a new deal starts with both labelled "-None-".
    /// </summary>
    public int Dealsource { get; set; }

    public int Dealstatus { get; set; }

    public long Contactrecno { get; set; }

    public string? Description { get; set; }

    public long? Createdbyrecno { get; set; }

    public long? Modifiedbyrecno { get; set; }

    public LocalDateTime? Lastupdateddate { get; set; }

    public int Initialprobabilitypercentage { get; set; }

    public string? Notesorderby { get; set; }

    public long? Leadrecno { get; set; }

    public double Grossprofit { get; set; }

    /// <summary>
    /// EF Core skips [NotMapped] members, so these names, contact details and activity fields exist
    /// only in memory and are empty after a fresh load.
    /// </summary>
    [NotMapped]
    public string? dealOwnerName { get; set; }

    /// <summary>
    /// closingDateFormatted is a System DateTime kept apart from the NodaTime Closingdate, and
    /// nothing here keeps the two in step.
    /// </summary>
    [NotMapped]
    public DateTime closingDateFormatted { get; set; }

    [NotMapped]
    public string? customerName { get; set; }

    [NotMapped]
    public string? contactName { get; set; }

    [NotMapped]
    public string? leadByName { get; set; }

    [NotMapped]
    public string? contactEmail { get; set; }

    [NotMapped]
    public string? contactPhone { get; set; }

    [NotMapped]
    public string? contactMoblie { get; set; }

    /// <summary>
    /// The list is nullable, so code reading it must handle null as well as an empty list.
    /// </summary>
    [NotMapped]
    public List<Crmactivity>? crmActivityList { get; set; }
    /// <summary>
    /// crmActivityRecordType defaults to 0, which crmActivityRecordTypeName labels "Email", so an
    /// unset type still reads as Email.
    /// </summary>
    [NotMapped]
    public int crmActivityRecordType { get; set; }

    [NotMapped]
    public string? crmActivitySubject { get; set; }

    /// <summary>
    /// This due date is a string, unlike the DateTime? due date on the note classes.
    /// </summary>
    [NotMapped]
    public string? crmActivityDueDate { get; set; }


    /// <summary>
    /// Read-only label for Stage, which [NotMapped] keeps EF Core from treating as a column. For
    /// example, Stage 5 gives "Proposal/Price Quote" and Stage 10 gives null.
    /// </summary>
    [NotMapped]
    public string? stageName
    {
        get
        {
            switch (Stage)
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
    }

    /// <summary>
    /// Labels Dealsource with the same table as viewDealSourceName. A code added to one switch must
    /// be added to the other, or the two will disagree.
    /// </summary>
    [NotMapped]
    public string? dealSourceName
    {
        get
        {
            switch (Dealsource)
            {
                case 0:
                    return "-None-";
                case 1:
                    return "Adventisement";
                case 2:
                    return "Cold Call";
                case 3:
                    return "Employee Referral";
                case 4:
                    return "External Referral";
                case 5:
                    return "Online Store";
                case 6:
                    return "Partner";
                case 7:
                    return "Public Relations";
                case 8:
                    return "Sales Email Alias";
                case 9:
                    return "Seminar Partner";
                case 10:
                    return "Internal Seminar";
                case 11:
                    return "Trade Show";
                case 12:
                    return "Web Download";
                case 13:
                    return "Web Research";
                case 14:
                    return "Chat";
                case 15:
                    return "Twitter";
                case 16:
                    return "Facebook";
                case 17:
                    return "Google+";
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Labels Dealstatus with the same table as ViewdealStatusName; for example, 4 gives "Junk
    /// Deal".
    /// </summary>
    [NotMapped]
    public string? dealStatusName
    {
        get
        {
            switch (Dealstatus)
            {
                case 0:
                    return "-None-";
                case 1:
                    return "Attempted to Contact";
                case 2:
                    return "Contact in Future";
                case 3:
                    return "Contacted";
                case 4:
                    return "Junk Deal";
                case 5:
                    return "Lost Deal";
                case 6:
                    return "Not Contacted";
                case 7:
                    return "Pre-Qualified";
                case 8:
                    return "Not Qualified";
                default:
                    return null;
            }
        }
    }
    /// <summary>
    /// Labels activity types 0 to 2; any other value, negatives included, gives null.
    /// </summary>
    [NotMapped]
    public string? crmActivityRecordTypeName
    {
        get
        {
            switch (crmActivityRecordType)
            {
                case 0:
                    return "Email";
                case 1:
                    return "Meeting";
                case 2:
                    return "Call";
                default:
                    return null;
            }
        }
    }
    /// <summary>
    /// Labels the argument instead of this deal's Dealsource, so it handles any code without
    /// changing the instance.
    /// </summary>
    public string? viewDealSourceName(int dealSource)
    {
        switch (dealSource)
        {
            case 0:
                return "-None-";
            case 1:
                return "Adventisement";
            case 2:
                return "Cold Call";
            case 3:
                return "Employee Referral";
            case 4:
                return "External Referral";
            case 5:
                return "Online Store";
            case 6:
                return "Partner";
            case 7:
                return "Public Relations";
            case 8:
                return "Sales Email Alias";
            case 9:
                return "Seminar Partner";
            case 10:
                return "Internal Seminar";
            case 11:
                return "Trade Show";
            case 12:
                return "Web Download";
            case 13:
                return "Web Research";
            case 14:
                return "Chat";
            case 15:
                return "Twitter";
            case 16:
                return "Facebook";
            case 17:
                return "Google+";
            default:
                return null;
        }
    }

    /// <summary>
    /// Applies the dealStatusName table to the argument; input outside 0 to 8 gives null.
    /// </summary>
    public string? ViewdealStatusName(int dealStatus)
    {
        switch (dealStatus)
        {
            case 0:
                return "-None-";
            case 1:
                return "Attempted to Contact";
            case 2:
                return "Contact in Future";
            case 3:
                return "Contacted";
            case 4:
                return "Junk Deal";
            case 5:
                return "Lost Deal";
            case 6:
                return "Not Contacted";
            case 7:
                return "Pre-Qualified";
            case 8:
                return "Not Qualified";
            default:
                return null;
        }
    }

    /// <summary>
    /// Applies the stageName table to the argument; 0 and any value above 9 give null.
    /// </summary>
    public string? viewStageName(int stage)
    {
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
}
