using System;
using System.Collections;

namespace BusinessTeir.Framework.DaoTier.ListPages
{
    /// <summary>
    /// Default implementation of a PageDao.
    /// </summary>
    [Serializable]
    public class PageDaoImpl : PageDao
    {
        /// <summary>
        /// The total size of all the items in all the pages.
        /// </summary>
        private int totalSize;

        /// <summary>
        /// The list of current page data
        /// </summary>
        private IList currentPageData;

        /// <summary>
        /// Indicates the current offset of the page
        /// </summary>
        private int currentOffset;

        /// <summary>
        /// Indicates the current length/size of this page 
        /// </summary>
        private int currentLength;

        /// <summary>
        /// The no-argument form gives an empty list with zero total, offset and length.
        /// </summary>
        public PageDaoImpl()
        {
            currentPageData = new ArrayList();
            totalSize = 0;
        }

        /// <summary>
        /// The values are stored as given. Nothing checks that the list count matches currentLength
        /// or that offset plus length stays within totalSize.
        /// </summary>
        public PageDaoImpl(int totalSize, IList currentPageData,
                        int currentOffset, int currentLength)
        {
            this.totalSize = totalSize;
            // The list is held by reference, so later changes by the caller show through this
            // page.
            this.currentPageData = currentPageData;
            this.currentOffset = currentOffset;
            this.currentLength = currentLength;
        }

        /// <summary>
        /// Returns the list of current page data
        /// </summary>
        /// <returns></returns>
        public IList GetCurrentPageData()
        {
            return currentPageData;
        }

        /// <summary>
        /// Sets the list of current page data
        /// </summary>
        /// <param name="list"></param>
        public void SetCurrentPageData(IList list)
        {
            this.currentPageData = list;
        }

        /// <summary>
        /// Returns the total number of items or records in all the pages
        /// </summary>
        /// <returns></returns>
        public int GetTotalSize()
        {
            return this.totalSize;
        }

        /// <summary>
        /// Sets the total size of the total records
        /// </summary>
        /// <param name="totalRecords"></param>
        public void SetTotalSize(int totalRecords)
        {
            totalSize = totalRecords;
        }

        /// <summary>
        /// Returns number of records that current page contains.
        /// </summary>
        /// <returns></returns>
        public int GetCurrentLength()
        {
            return currentLength;
        }

        /// <summary>
        /// Sets the current page length
        /// </summary>
        /// <param name="currentLength"></param>
        public void SetCurrentLength(int currentLength)
        {
            this.currentLength = currentLength;
        }

        /// <summary>
        /// Returns the current page offset
        /// </summary>
        /// <returns></returns>
        public int GetCurrentOffset()
        {
            return currentOffset;
        }

        /// <summary>
        /// Sets the current page offset
        /// </summary>
        /// <param name="currentOffset"></param>
        public void SetCurrentOffset(int currentOffset)
        {
            this.currentOffset = currentOffset;
        }
    }
}
