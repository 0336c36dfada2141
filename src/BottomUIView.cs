/*
 * Keeps three labels in step with the reactive values Persistence.duit, peka and nyawa, and
 * prefixes each value with its own caption.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace LanneRen
{
	public class BottomUIView : MonoBehaviour
	{
		public Text duitTxt;
		public Text pekaTxt;
		public Text nyawaTxt;

		void Start()
		{
			// Each subscription rewrites its label on every new value and ends when this object is
			// disabled. The subscriptions are made only once, in Start.
			Persistence.duit.TakeUntilDisable(gameObject).Subscribe(duit => { duitTxt.text = "DUIT : " + duit; });
			Persistence.peka.TakeUntilDisable(gameObject).Subscribe(peka => { pekaTxt.text = "PEKA : " + peka; });
			Persistence.nyawa.TakeUntilDisable(gameObject).Subscribe(nyawa => { nyawaTxt.text = "NYAWA : " + nyawa; });
		}
	}
}
