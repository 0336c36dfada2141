/*
 * Shows a panel with two buttons. Each click calls the matching ChatPresenter handler, then shakes
 * that button and plays a sound through BounceManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

namespace LanneRen
{
	public class AllPlayedView : MonoBehaviour
	{
		public Button udahanBtn;
		public Button bolehBtn;

		public void Show()
		{
			gameObject.SetActive(true);

			// Each subscription ends when the panel is disabled, so showing it again after hiding
			// does not add a second handler.
			udahanBtn.OnClickAsObservable().TakeUntilDisable(gameObject).Subscribe(_ =>
			{
				chatPresenter.UdahanClick();
				bounceManager.ShakeScale(udahanBtn.transform);
			});

			bolehBtn.OnClickAsObservable().TakeUntilDisable(gameObject).Subscribe(_ =>
			{
				chatPresenter.BolehClick();
				bounceManager.ShakeScale(bolehBtn.transform);
			});
		}

		ChatPresenter chatPresenter
		{
			get { return ChatPresenter.Instance; }
		}

		BounceManager bounceManager
		{
			get { return BounceManager.Instance; }
		}
	}
}
