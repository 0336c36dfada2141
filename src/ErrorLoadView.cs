/*
 * Only holds references to two buttons for other code to wire; it has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace LanneRen
{
	public class ErrorLoadView : MonoBehaviour
	{
		public Button lewatAjaBtn;
		public Button cobaLagiBtn;
	}
}
