/*
 * Pairs a total row count with a set of Oxcconne records for a list reply; success is always true.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class OxcconneListEnvelope : GridListEnvelope
    {
        public OxcconneListEnvelope(int _totalCount, IEnumerable<Oxcconne> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Oxcconne> results { get; set; }
    }
}
