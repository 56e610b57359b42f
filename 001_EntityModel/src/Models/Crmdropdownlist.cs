/*
 * Describes one option of a configurable dropdown, keyed by entity type and field name. It holds
 * the option's sort order, label and colours, plus rules for an automatic status change, a reason
 * list and required notes. A copy constructor clones an option's settings into a new instance.
 */
namespace EntityModel.Models;

public partial class Crmdropdownlist
{
    public int Recno { get; set; }

    public string Entitytype { get; set; } = null!;

    public string Fieldname { get; set; } = null!;

    public int Sortingnumber { get; set; }

    public string? Label { get; set; }

    public string? Backgroundcolor { get; set; }

    public string? Textcolor { get; set; }

    /// <summary>
    /// Triggersautostatuschange, Requirereasonfromlist, Requirenotes and Isactive are shorts, not
    /// bools, so code compares them with numeric values rather than true or false.
    /// </summary>
    public short Triggersautostatuschange { get; set; }

    public int Triggerstostatus { get; set; }

    public short Requirereasonfromlist { get; set; }

    public string? Reasonlistvalues { get; set; }

    public short Requirenotes { get; set; }

    public string? Remarks { get; set; }

    public short Isactive { get; set; }

    public Crmdropdownlist()
    {
    }

    /// <summary>
    /// Copies every setting except Recno, which stays 0, so the copy does not carry the source's
    /// key.
    /// </summary>
    public Crmdropdownlist(Crmdropdownlist? instance)
    {
        // A null source leaves the instance as the parameterless constructor would: Recno is 0,
        // and Entitytype and Fieldname are null despite their non-nullable type.
        if (instance is not null)
        {
            // Entitytype is copied from the source, so a copy keeps the source's entity type.
            this.Entitytype = instance.Entitytype;
            this.Fieldname = instance.Fieldname;
            this.Sortingnumber = instance.Sortingnumber; ;
            this.Label = instance.Label;
            this.Backgroundcolor = instance.Backgroundcolor;
            this.Textcolor = instance.Textcolor;
            this.Triggersautostatuschange = instance.Triggersautostatuschange;
            this.Triggerstostatus = instance.Triggerstostatus;
            this.Requirereasonfromlist = instance.Requirereasonfromlist;
            this.Reasonlistvalues = instance.Reasonlistvalues;
            this.Requirenotes = instance.Requirenotes;
            this.Remarks = instance.Remarks;
            this.Isactive = instance.Isactive;
        }
    }
}
