/*
 * Wraps Dealstage records and a total count for a grid reply; success is fixed at true by the
 * base.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class DealStageGridListEnvelope : GridListEnvelope
    {
        public DealStageGridListEnvelope(int _totalCount, IEnumerable<Dealstage> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Dealstage> results { get; set; }
    }
}
