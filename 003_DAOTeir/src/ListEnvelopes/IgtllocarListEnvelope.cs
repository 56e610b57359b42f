/*
 * Holds Igtllocar records and a total count given by the caller; success is always true from the
 * base.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class IgtllocarListEnvelope : GridListEnvelope
    {
        public IgtllocarListEnvelope(int _totalCount, IEnumerable<Igtllocar> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Igtllocar> results { get; set; }
    }
}
