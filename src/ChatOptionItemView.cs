using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace LanneRen
{
	public class ChatOptionItemView : MonoBehaviour
	{
		public GameObject[] text;
		public GameObject[] image;
		public Button[] option;

		/// <summary>
		/// Shows up to five choices; tapping choice i chooses option i of the story.
		/// </summary>
		public void Initialize(string[] chatStr)
		{
			for (int i = 0; i < 5; i++)
			{
				if (i < chatStr.Length)
				{
					text[i].SetActive(true);
					image[i].SetActive(true);
					text[i].GetComponent<Text>().text = chatStr[i];

					int choice = i;
					option[i].OnClickAsObservable().TakeUntilDisable(gameObject).Subscribe(_ =>
					{
						ChatPresenter.Instance.ChooseOption(choice);
					});
				}
				else
				{
					text[i].SetActive(false);
					image[i].SetActive(false);
				}
			}
		}
	}
}
