/*
 * Holds Itgcustisu records and a total count given by the caller; success is always true from the
 * base.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class ItgCustIsuListEnvelope : GridListEnvelope
    {
        public ItgCustIsuListEnvelope(int _totalCount, IEnumerable<Itgcustisu> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Itgcustisu> results { get; set; }
    }
}
