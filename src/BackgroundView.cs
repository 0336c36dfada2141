/*
 * Instantiates a background prefab, named by the given string, from the Resources "Backgrounds"
 * folder and places it under this object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LanneRen
{
	public class BackgroundView : MonoBehaviour
	{
		public void Initialize(string backgroundStr)
		{
			RectTransform background = Instantiate(Resources.Load<RectTransform>("Backgrounds/" + backgroundStr));
			// Sets the lower offset to zero and the upper offset to the screen size in pixels
			// before parenting.
			background.offsetMin = new Vector2(0, 0);
			background.offsetMax = new Vector2(Screen.width, Screen.height);
			background.transform.SetParent(this.transform);
		}
	}
}
