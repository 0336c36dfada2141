using UnityEngine;

namespace LanneRen
{
	/// <summary>
	/// Only its GameObject is used: LoadChronologies hides it with the other loading views.
	/// </summary>
	public class Loading3View : MonoBehaviour
	{
	}
}
