/*
 * Entity row for a lead, with contact, address, rating and conversion fields, plus many unmapped
 * properties that carry looked-up names and display text. Most unmapped values are plain holders
 * set by callers, and name, leadName and leadSourceName are computed here. Timestamps use NodaTime
 * LocalDateTime with no zone.
 */
using System;
using System.Collections.Generic;
using NodaTime;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations.Schema;

namespace EntityModel.Models;

public partial class Lead
{
    public int Recno { get; set; }

    public string? Salesreprecno { get; set; }

    /// <summary>
    /// The conversion flags are stored as short and Isemailopt as int rather than bool, and the
    /// class does not constrain their values.
    /// </summary>
    public short Isconvertedtoprospect { get; set; }

    public string? Companyname { get; set; }

    public string? Title { get; set; }

    public LocalDateTime? Latestactiondate { get; set; }

    public LocalDateTime? Nextactiondate { get; set; }

    public string? Prefixname { get; set; }

    public string? Firstname { get; set; }

    public string? Lastname { get; set; }

    public string? Designation { get; set; }

    public string? Phoneno { get; set; }

    public string? Mobileno { get; set; }

    public string? Fax { get; set; }

    public string? Email { get; set; }

    public string? Alternateemail { get; set; }

    public string? Website { get; set; }

    public string? Probilitytoconvert { get; set; }

    /// <summary>
    /// Leadsource, Rating, Leadstatus and Industry are non-nullable int codes, so an unset row
    /// reads as 0. In leadSourceName, a Leadsource of 0 maps to "-None-".
    /// </summary>
    public int Leadsource { get; set; }

    public int Rating { get; set; }

    public string? Leadstage { get; set; }

    public int Leadstatus { get; set; }

    public int Industry { get; set; }

    public string? Annualrevenue { get; set; }

    public int? Employeestrength { get; set; }

    public string? Skypeid { get; set; }

    public string? Twitterid { get; set; }

    public int Isemailopt { get; set; }

    public string? Streetline1 { get; set; }

    public string? Streetline2 { get; set; }

    public string? Suburb { get; set; }

    public string? Statecode { get; set; }

    public string? Postcode { get; set; }

    public string Country { get; set; } = null!;

    public string Countryname { get; set; } = null!;

    public string? Description { get; set; }

    public NodaTime.LocalDateTime Creationdate { get; set; }

    public NodaTime.LocalDateTime Lastupdateddate { get; set; }

    public string? Leadimagename { get; set; }

    public long? Createdbyrecno { get; set; }

    public long? Modifiedbyrecno { get; set; }

    public short Isconvertedtocustomer { get; set; }

    public string? Notesorderby { get; set; }

    public string? CustCode { get; set; }
    [NotMapped]
    public int isExistingCustomer { get; set; }
    [NotMapped]
    public string salesRepOldRecNo { get; set; }
    [NotMapped]
    public string stageRemarks { get; set; }
    [NotMapped]
    public string customerName { get; set; }
    /// <summary>
    /// Reading this getter writes "" back into Firstname and Lastname when they are null, so a read
    /// changes those mapped properties. It then joins the two with a space and trims. For example,
    /// Firstname "Ann" with Lastname null gives "Ann", and both null gives "".
    /// </summary>
    [NotMapped]
    public string name { get { Firstname = Firstname ?? ""; Lastname = Lastname ?? "";  return (Firstname + " " + Lastname).Trim();  }   }
    /// <summary>
    /// Same logic and same write-back as name, under a second name.
    /// </summary>
    [NotMapped]
    public string leadName { get { Firstname = Firstname ?? ""; Lastname = Lastname ?? ""; return (Firstname + " " + Lastname).Trim(); } }
    /// <summary>
    /// Unmapped list of related activities plus a single optional activity. EF does not load
    /// either, so both stay null unless filled.
    /// </summary>
    [NotMapped]
    public List<Crmactivity> crmActivitiesList { get; set; }
    [NotMapped]
    public Crmactivity? crmActivities { get; set; }
    [NotMapped]
    public string salesRepName { get; set; }
    [NotMapped]
    public bool highlighted { get; set; }
    [NotMapped]
    public string leadOwnerName { get; set; }
    [NotMapped]
    public string sourceName { get; set; }
    [NotMapped]
    public string stageName { get; set; }
    [NotMapped]
    public string industryName { get; set; }
    [NotMapped]
    public string probabilityName { get; set; }
    [NotMapped]
    public string prevActionedDate { get; set; }
    [NotMapped]
    public string nextActionedDate { get; set; }
    [NotMapped]
    public string ViewDescription { get; set; }


    /// <summary>
    /// Maps Leadsource codes 0 through 5 to fixed labels; for example, 3 gives "Employee Referral".
    /// Any other code, including a negative one, returns an empty string.
    /// </summary>
    [NotMapped]
    public string leadSourceName { get
        {
            if (Leadsource == 0)
                return "-None-";
            else if (Leadsource == 1)
                return "Adventisement";
            else if (Leadsource == 2)
                return "Cold Call";
            else if (Leadsource == 3)
                return "Employee Referral";
            else if (Leadsource == 4)
                return "External Referral";
            else if (Leadsource == 5)
                return "Online Store";
            return "";
        }
    }
}
