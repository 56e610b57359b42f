/*
 * Pairs a total row count with a set of Oxvdepor records for a list reply; success is always true.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class OxvdeporeListEnvelope : GridListEnvelope
    {
        public OxvdeporeListEnvelope(int _totalCount, IEnumerable<Oxvdepor> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Oxvdepor> results { get; set; }
    }
}
