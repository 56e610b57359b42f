/*
 * Carries Itgbusinesstype records plus a separately supplied total count for a list reply; success
 * comes back as true.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class ItgbusinesstypeListEnvelope : GridListEnvelope
    {
        public ItgbusinesstypeListEnvelope(int _totalCount, IEnumerable<Itgbusinesstype> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Itgbusinesstype> results { get; set; }
    }
}
