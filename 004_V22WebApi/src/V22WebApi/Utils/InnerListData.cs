/*
 * Collects string-array rows in an ArrayList; Get returns that same list, so a caller's edits
 * change the stored rows.
 */
using System.Collections;

namespace V22WebApi.Utils
{
    public class InnerListData
    {
        private IList _dataRows = new ArrayList();
        public void Add(string[] rowData)
        {
            _dataRows.Add(rowData);
        }
        public IList Get()
        {
            return _dataRows;
        }
    }
}
