/*
 * Runs the transition screen. It picks a random caption and a matching sprite, waits two seconds,
 * then loads the scene named by the static nextScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace LanneRen
{
	public class ChangeSceneManager : MonoBehaviour
	{
		/// <summary>
		/// Read only after the two-second wait, so callers must set it before this scene starts.
		/// </summary>
		public static string nextScene;

		public Sprite[] men;
		public Text textTxt;
		public Image menImg;

		string[] words = new string[] {
			"ALAMAK!!!\nLUAR BINASA",
			"!!!IBAB",
			"XIAN YING",
			"Kan tai",
			"Kentut...",
			"Y X G Q",
			"PisLopEn\nGahol",
			"Kau terlalu\nAfgan",
			"Kids jaman now",
			"Wagelaseh"
		};

		/// <summary>
		/// Parallel to words, with one entry per caption. Each value indexes men, so men needs at
		/// least four sprites.
		/// </summary>
		int[] menExpression = new int[] {
			0,
			0,
			0,
			1,
			1,
			2,
			2,
			3,
			1,
			1,
		};

		void Start()
		{
			// The int overload of Random.Range excludes its upper bound, so random is always a
			// valid index into both arrays.
			int random = Random.Range(0, words.Length);
			textTxt.text = words[random];
			menImg.sprite = men[menExpression[random]];

			StartCoroutine(ChangeScene());
		}

		IEnumerator ChangeScene()
		{
			yield return new WaitForSeconds(2);
			LoadScene(nextScene);
		}

		public static void LoadScene(string scene)
		{
			SceneManager.LoadScene(scene);
		}
	}
}
