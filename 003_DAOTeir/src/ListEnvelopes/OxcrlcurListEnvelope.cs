/*
 * Pairs a total row count with a set of Oxcrlcur records for a list reply; success is always true.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class OxcrlcurListEnvelope : GridListEnvelope
    {
        public OxcrlcurListEnvelope(int _totalCount, IEnumerable<Oxcrlcur> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Oxcrlcur> results { get; set; }
    }
}
