/*
 * Holds a user account: its id, name, credential, expiry and lock settings, contact and depot
 * codes, token and manager flags. It also has two navigation collections and an unstored role
 * number.
 */
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace EntityModel.Models;

public partial class Igxxusere
{
    public string UserId { get; set; } = null!;

    public string UserName { get; set; } = null!;

    public string? PassCode { get; set; }

    /// <summary>
    /// CredExp, AccountExp and AccountLock are required strings, not dates or bools.
    /// </summary>
    public string CredExp { get; set; } = null!;

    public string AccountExp { get; set; } = null!;

    public string AccountLock { get; set; } = null!;

    public int? Lastlogin { get; set; }

    public int? Gpspullingrate { get; set; }

    public int? Gpsqueuesize { get; set; }

    public string? EmailAddress { get; set; }

    public string? DepotCode { get; set; }

    public string? DepotCodeBaka { get; set; }

    public string? AcceptedAgreement { get; set; }

    public NodaTime.LocalDate? LastPwdChange { get; set; }

    public NodaTime.LocalDateTime? OneTimePasswordCreated { get; set; }

    public string? AuthToken { get; set; }

    public bool? IsVerticalManager { get; set; }

    public bool? IsAccountManager { get; set; }

    public string? AccountManagerCode { get; set; }

    public int? IsDepotUser { get; set; }

    /// <summary>
    /// Both collections start as empty HashSets, so a newly built user never has null navigations.
    /// </summary>
    public virtual ICollection<Itgslspr> Itgslsprs { get; set; } = new HashSet<Itgslspr>();

    public virtual ICollection<VerticalManager> VerticalManagers { get; set; } = new HashSet<VerticalManager>();

    /// <summary>
    /// role is [NotMapped], so it is 0 on every instance EF Core loads.
    /// </summary>
    [NotMapped]
	public int role { get; set; }
}
