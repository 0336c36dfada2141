// Stand-in for ScrollSnapRect, an outside UI script that snaps a scroll view to its pages.
using UnityEngine;

public class ScrollSnapRect : MonoBehaviour
{
    public int currentPage;

    public void InitialPage()
    {
        currentPage = 0;
    }
}
