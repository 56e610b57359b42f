/*
 * Entity row recording one lead assignment. Leadrecno is a long, the current and previous holders
 * are string codes, and Type and Status are int codes.
 */
using System;

namespace EntityModel.Models;

public partial class Leadassignlog
{
    public int Recno { get; set; }

    public long Leadrecno { get; set; }

    public string Mastercurrentrecno { get; set; } = null!;

    public string? Masterpreviousrecno { get; set; }

    public string? Remarks { get; set; }

    public int Type { get; set; }

    public int Status { get; set; }
}
