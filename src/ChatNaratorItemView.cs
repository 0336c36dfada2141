using UnityEngine;
using UnityEngine.UI;

namespace LanneRen
{
	public class ChatNaratorItemView : MonoBehaviour, ISubCreateChild
	{
		public Text chatTxt;

		public void Initialize(string chatStr)
		{
			chatTxt.text = chatStr;
		}

		/// <summary>
		/// A line needs nothing from its branch.
		/// </summary>
		public void AddToSubCreate(SubCreatePresenter subCreateParent)
		{
		}
	}
}
