/*
 * Holds Strcustr records and a total count given by the caller; success is always true from the
 * base.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class StrcustrListEnvelope : GridListEnvelope
    {
        public StrcustrListEnvelope(int _totalCount, IEnumerable<Strcustr> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Strcustr> results { get; set; }
    }
}
