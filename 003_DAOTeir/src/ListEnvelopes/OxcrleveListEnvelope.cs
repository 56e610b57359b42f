/*
 * Pairs a total row count with a set of Oxcrleve records for a list reply; success is always true.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class OxcrleveListEnvelope : GridListEnvelope
    {
        public OxcrleveListEnvelope(int _totalCount, IEnumerable<Oxcrleve> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Oxcrleve> results { get; set; }
    }
}
