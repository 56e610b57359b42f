/*
 * Holds Strinvce records and a total count given by the caller; success is always true from the
 * base.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class StrinvceListEnvelope : GridListEnvelope
    {
        public StrinvceListEnvelope(int _totalCount, IEnumerable<Strinvce> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Strinvce> results { get; set; }
    }
}
