/*
 * Holds Stxinfor records and a total count given by the caller; success is always true from the
 * base.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class StxInforListEnvelope : GridListEnvelope
    {
        public StxInforListEnvelope(int _totalCount, IEnumerable<Stxinfor> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Stxinfor> results { get; set; }
    }
}
