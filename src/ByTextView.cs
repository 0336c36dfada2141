using UnityEngine;
using UnityEngine.UI;

namespace LanneRen
{
	/// <summary>
	/// Shows who made the story.
	/// </summary>
	public class ByTextView : MonoBehaviour
	{
		public Text byTxt;

		public void ChangeValue(string madeBy)
		{
			byTxt.text = madeBy;
		}
	}
}
