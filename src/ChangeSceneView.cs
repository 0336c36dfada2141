/*
 * On start, moves the panel from an offset x to 0 over one second, then hides it. Play moves it
 * back to that offset and then loads the "Change Scene" scene. Both play a swish sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

namespace LanneRen
{
	public class ChangeSceneView : MonoBehaviour
	{
		void Start()
		{
			// The offset grows with screen width past 1080. A 1440-wide screen gives 2160 + 360 =
			// 2520.
			float posXValue = 2160 + (Screen.width > 1080 ? Screen.width - 1080 : 0);
			transform.localPosition = new Vector3(posXValue, transform.localPosition.y, transform.localPosition.z);

			transform.DOLocalMoveX(0, 1).SetEase(Ease.InQuad).OnComplete(() =>
			{
				gameObject.SetActive(false);
			});
			AudioManager.Instance.PlaySfx("Swish");
		}

		public void Play()
		{
			gameObject.SetActive(true);

			float posXValue = 2160 + (Screen.width > 1080 ? Screen.width - 1080 : 0);
			// The scene loads only after the one-second tween completes.
			transform.DOLocalMoveX(posXValue, 1).OnComplete(() =>
			{
				ChangeSceneManager.LoadScene("Change Scene");
			});
			AudioManager.Instance.PlaySfx("Swish");
		}
	}
}
