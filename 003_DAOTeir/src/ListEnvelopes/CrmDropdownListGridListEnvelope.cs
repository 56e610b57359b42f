/*
 * Carries Crmdropdownlist records plus a separately supplied total count for a grid reply; success
 * comes back as true.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class CrmDropdownListGridListEnvelope : GridListEnvelope
    {
        public CrmDropdownListGridListEnvelope(int _totalCount, IEnumerable<Crmdropdownlist> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Crmdropdownlist> results { get; set; }
    }
}
