/*
 * Shows or hides the credit panel by switching its GameObject on or off.
 */
using UnityEngine;

namespace LanneRen
{
	public class CreditView : MonoBehaviour
	{
		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
