/*
 * Holds Itgslspr records and a total count given by the caller; success is always true from the
 * base.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class ItgslSprListEnvelope : GridListEnvelope
    {
        public ItgslSprListEnvelope(int _totalCount, IEnumerable<Itgslspr> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Itgslspr> results { get; set; }
    }
}
