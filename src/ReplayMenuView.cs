using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace LanneRen
{
	public class ReplayMenuView : MonoBehaviour
	{
		public Button balikBtn;
		public Transform itemListTransform;

		public void Show()
		{
			gameObject.SetActive(true);

			// The items of an earlier visit go, as the presenter adds them anew.
			for (int i = 0; i < itemListTransform.childCount; i++)
			{
				Destroy(itemListTransform.GetChild(i).gameObject);
			}
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Tapping the item plays that story, started as the main menu's mainkan starts the game.
		/// </summary>
		public void AddReplayItem(int id)
		{
			Button item = Instantiate(Resources.Load<Button>("Replay Item"));
			item.gameObject.name = "replay " + id;
			item.GetComponent<Text>().text = "Kronologi " + Utility.idConvert(id);
			item.transform.SetParent(itemListTransform);
			item.transform.localScale = new Vector3(1, 1, 1);

			item.OnClickAsObservable().TakeUntilDisable(gameObject).Subscribe(_ =>
			{
				ReplayMenuPresenter.replayId = id;
				MainMenuPresenter.Instance.mainkan();
			});
		}
	}
}
