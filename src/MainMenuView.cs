/*
 * Shows and hides the main menu by switching its GameObject. Its buttons are children of that
 * object, so hiding the menu also makes every button inactive in the hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LanneRen
{
	/// <summary>
	/// Holds the menu's buttons; MainMenuPresenter subscribes them.
	/// </summary>
	public class MainMenuView : MonoBehaviour
	{
		public Button creditBtn;
		public Button facebookBtn;
		public Button rateBtn;
		public Button shirtBtn;
		public Button lineBtn;
		public Button selingkuhSimulatorBtn;
		public Button mainkanBtn;
		public Button keluarBtn;
		public Button mainUlangBtn;
		public Button ceritaKronologiBtn;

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
