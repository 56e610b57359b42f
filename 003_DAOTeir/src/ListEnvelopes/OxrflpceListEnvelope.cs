/*
 * Pairs a total row count with a set of Oxrflpce records for a list reply; success is always true.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class OxrflpceListEnvelope : GridListEnvelope
    {
        public OxrflpceListEnvelope(int _totalCount, IEnumerable<Oxrflpce> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Oxrflpce> results { get; set; }
    }
}
