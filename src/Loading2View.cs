/*
 * Loading screen with a progress bar and a counter. lewatAjaBtn skips loading, and ChangeToMainkan
 * relabels the texts and wires mainkanBtn to LoadChronologies.ChangeView4.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace LanneRen
{
	public class Loading2View : MonoBehaviour
	{
		public Image loadingImg;
		public Text loadingTxt;
		public Text mainkanTxt;
		public Text lewatAjaTxt;
		public Button mainkanBtn;
		public Button lewatAjaBtn;

		public void Show()
		{
			gameObject.SetActive(true);

			lewatAjaBtn.OnClickAsObservable().TakeUntilDisable(gameObject).Subscribe(_ =>
				{
					LoadChronologies.Instance.SkipLoading();
				});
		}

		/// <summary>
		/// With 3 of 10 loaded, the counter reads "3/10" and the bar scales to 0.3. At or past the
		/// total, the text clears and the bar is full. A total of 0 with 0 loaded takes the full
		/// branch, so no division by zero happens.
		/// </summary>
		public void ChangeValue(float countLoaded, float countCloud)
		{
			if (countLoaded < countCloud)
			{
				loadingTxt.text = countLoaded.ToString() + "/" + countCloud.ToString();
			}
			else
			{
				loadingTxt.text = string.Empty;
			}
			loadingImg.transform.localScale = new Vector3(countLoaded >= countCloud ? 1 : countLoaded/countCloud, 1, 1);

		}

		public void ChangeToMainkan()
		{
			mainkanTxt.text = "- MAINKAN -";
			// This subscription lasts until the view is disabled.
			mainkanBtn.OnClickAsObservable().TakeUntilDisable(gameObject).Subscribe(_ =>
				{
					LoadChronologies.Instance.ChangeView4();
				});
			lewatAjaTxt.text = "Mainkan";
		}
	}
}
