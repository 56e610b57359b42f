/*
 * Pairs a total row count with a set of Contact records for a grid reply; success is always true.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class ContactGridListEnvelope : GridListEnvelope
    {
        public ContactGridListEnvelope(int _totalCount, IEnumerable<Contact> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Contact> results { get; set; }
    }
}
