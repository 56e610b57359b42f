/*
 * Pairs a total row count with a set of Oxrcuber records for a list reply; success is always true.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class OxrcuberListEnvelope : GridListEnvelope
    {
        public OxrcuberListEnvelope(int _totalCount, IEnumerable<Oxrcuber> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Oxrcuber> results { get; set; }
    }
}
