/*
 * Wraps Deal records and a total count for a grid reply, with success fixed at true.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class DealGridListEnvelope : GridListEnvelope
    {
        public DealGridListEnvelope(int _totalCount, IEnumerable<Deal> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Deal> results { get; set; }
    }
}
