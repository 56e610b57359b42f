/*
 * Holds optional deal criteria as plain properties on top of ListHelper, each able to stay null,
 * with no logic of its own.
 */
using System.Collections.Generic;
namespace DAOTeir.ListHelpers
{
    public class DealListHelper : ListHelper
    {

        public long? recNo { get; set; }

        public string dealOwnerRecNo { get; set; }

        public string dealName { get; set; }

		public string quickSearch { get; set; }

        public List<int> dealStatusList { get; set; }

        public string stage { get; set; }

        public string custcode { get; set; }

        public long? Leadrecno { get; set; }
    }
}
