using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace LanneRen
{
	/// <summary>
	/// The "are you sure" prompt. Its handlers end when it is hidden, so each Show sets the one
	/// that its yes button runs.
	/// </summary>
	public class SeriusanView : MonoBehaviour
	{
		public Button iyaBtn;
		public Button enggakBtn;
		public ChangeSceneView changeSceneView;

		/// <summary>
		/// Yes leaves for the scene through the change-scene transition.
		/// </summary>
		public void Show(string scene)
		{
			Open(() =>
			{
				ChangeSceneManager.nextScene = scene;
				changeSceneView.Play();
			});
		}

		/// <summary>
		/// Yes quits the game.
		/// </summary>
		public void ShowExit()
		{
			Open(() =>
			{
				Application.Quit();
			});
		}

		void Open(System.Action iya)
		{
			gameObject.SetActive(true);

			iyaBtn.OnClickAsObservable().TakeUntilDisable(gameObject).Subscribe(_ =>
			{
				iya();
			});

			enggakBtn.OnClickAsObservable().TakeUntilDisable(gameObject).Subscribe(_ =>
			{
				Hide();
			});
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
