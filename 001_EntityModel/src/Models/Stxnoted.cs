namespace EntityModel.Models
{
    /// <summary>
    /// One line of the notes kept for a record of another table, keyed by Filename (the table,
    /// e.g. "strcustr"), RecordKey (that record's key) and LineNo together.
    /// </summary>
    public partial class Stxnoted
    {
        public string Filename { get; set; }
        public string RecordKey { get; set; }
        /// <summary>
        /// Lines are numbered from 1 in the order of the note text.
        /// </summary>
        public short LineNo { get; set; }
        public string Data { get; set; }
    }
}
