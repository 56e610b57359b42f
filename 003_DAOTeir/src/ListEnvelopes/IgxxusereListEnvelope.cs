/*
 * Holds Igxxusere records and a total count given by the caller; success is always true from the
 * base.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class IgxxusereListEnvelope : GridListEnvelope
    {
        public IgxxusereListEnvelope(int _totalCount, IEnumerable<Igxxusere> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Igxxusere> results { get; set; }
    }
}
