/*
 * Base for grid replies: a settable total count and a success flag fixed at true.
 */
namespace DAOTeir.ListEnvelopes
{
    public class GridListEnvelope
    {
        public int totalCount { get; set; }
        public bool success => true;
    }
}
