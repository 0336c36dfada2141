using UnityEngine;
using DG.Tweening;

namespace LanneRen
{
	public class BounceManager : MonoBehaviour
	{
		// Static singleton property
		public static BounceManager Instance
		{
			get
			{
				// Instance required for the first access, we should look for possible existing instance
				if (!instance)
				{
					instance = FindObjectOfType<BounceManager>();
				}
				return instance;
			}
		}

		private static BounceManager instance;

		public void ShakeScale(Transform button)
		{
			// Reset to unit scale and kill running tweens first, so repeated taps restart the
			// shake from rest instead of stacking on a scale already mid-shake.
			button.localScale = new Vector3(1, 1, 1);
			button.DOKill();
			button.DOShakeScale(0.3f, 0.3f);
			AudioManager.Instance.PlaySfx("Bubble");
		}
	}
}
