/*
 * Holds Stxchrtr records and a total count given by the caller; success is always true from the
 * base.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class StxchrtrListEnvelope : GridListEnvelope
    {
        public StxchrtrListEnvelope(int _totalCount, IEnumerable<Stxchrtr> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Stxchrtr> results { get; set; }
    }
}
