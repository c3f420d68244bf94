using System;

namespace NwndEntFwkAPI
{
    /// <summary>
    /// Grid and pager settings shared by the screens.
    /// </summary>
    public static class Functions
    {
        public static int GetGridNumberOfRows()
        {
            return 10;
        }

        public static int GetGridNumberOfPagesToShow()
        {
            return 10;
        }

        /// <summary>
        /// Pages are shown in blocks: page 12 with 10 to show starts the block at 11.
        /// </summary>
        public static int GetPagerStartPage(int currentPage, int numberOfPagesToShow)
        {
            return (currentPage - 1) / numberOfPagesToShow * numberOfPagesToShow + 1;
        }

        /// <summary>
        /// The block's last page, no further than the total: start 11 with 10 to show ends at 20.
        /// </summary>
        public static int GetPagerEndPage(int startPage, int numberOfPagesToShow, int totalPages)
        {
            return Math.Min(startPage + numberOfPagesToShow - 1, totalPages);
        }
    }
}
