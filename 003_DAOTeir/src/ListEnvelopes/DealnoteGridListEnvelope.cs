/*
 * Wraps Dealnote records and a total count for a grid reply; success is fixed at true by the base.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class DealnoteGridListEnvelope : GridListEnvelope
    {
        public DealnoteGridListEnvelope(int _totalCount, IEnumerable<Dealnote> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Dealnote> results { get; set; }
    }
}
