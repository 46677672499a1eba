// Small replacement for the PagedRect paging panel, not its code: it keeps its current page and
// its page count, and moves one page on.
using UnityEngine;

namespace UI.Pagination
{
	public class PagedRect : MonoBehaviour
	{
		public int currentPage = 1;
		public int pageCount = 1;

		/// <summary>Stops at the last page.</summary>
		public void NextPage()
		{
			if (currentPage < pageCount)
			{
				currentPage++;
			}
		}
	}
}
