/*
 * Opens the quote panel with the given text, or closes it again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LanneRen
{
	public class QuoteView : MonoBehaviour
	{
		public Text quoteTxt;

		public void Show(string quote)
		{
			gameObject.SetActive(true);
			quoteTxt.text = quote;
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
