/*
 * Holds Itgcustclass records and a total count given by the caller; success is always true from
 * the base.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class ItgCustClassListEnvelope : GridListEnvelope
    {
        public ItgCustClassListEnvelope(int _totalCount, IEnumerable<Itgcustclass> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Itgcustclass> results { get; set; }
    }
}
