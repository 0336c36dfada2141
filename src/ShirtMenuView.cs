/*
 * Opens and closes the shirt menu. Each Show adds a fresh price subscription, and Hide ends it by
 * disabling the GameObject, so opening the menu again does not stack handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace LanneRen
{
	public class ShirtMenuView : MonoBehaviour
	{
		public Button balikBtn;
		public Button cabinetBtn;
		public Text hargaTxt;

		public void Show()
		{
			gameObject.SetActive(true);

			// The price follows ShirtMenuPresenter.harga while the view is shown.
			ShirtMenuPresenter.Instance.harga.TakeUntilDisable(gameObject).Subscribe(harga => { hargaTxt.text = "HARGA : " + harga; });
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
