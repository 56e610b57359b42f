/*
 * Pairs a total row count with a set of Oxrflmcr records for a list reply; success is always true.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class OxrflmcrListEnvelope : GridListEnvelope
    {
        public OxrflmcrListEnvelope(int _totalCount, IEnumerable<Oxrflmcr> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Oxrflmcr> results { get; set; }
    }
}
