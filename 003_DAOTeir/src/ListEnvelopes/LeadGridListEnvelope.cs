/*
 * Wraps Lead records and a total count for a grid reply, with success fixed at true.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class LeadGridListEnvelope : GridListEnvelope
    {
        public LeadGridListEnvelope(int _totalCount, IEnumerable<Lead> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Lead> results { get; set; }
    }
}
