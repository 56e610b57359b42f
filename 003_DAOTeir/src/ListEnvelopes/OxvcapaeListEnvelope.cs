/*
 * Pairs a total row count with a set of Oxvcapae records for a list reply; success is always true.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class OxvcapaeListEnvelope : GridListEnvelope
    {
        public OxvcapaeListEnvelope(int _totalCount, IEnumerable<Oxvcapae> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Oxvcapae> results { get; set; }
    }
}
