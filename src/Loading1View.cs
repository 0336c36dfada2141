/*
 * Activates the panel and routes lewatAjaBtn clicks to LoadChronologies.SkipLoading until the
 * panel is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace LanneRen
{
	public class Loading1View : MonoBehaviour
	{
		public Button lewatAjaBtn;

		public void Show()
		{
			gameObject.SetActive(true);

			lewatAjaBtn.OnClickAsObservable().TakeUntilDisable(gameObject).Subscribe(_ =>
				{
					LoadChronologies.Instance.SkipLoading();
				});
		}
	}
}
