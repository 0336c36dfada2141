/*
 * Formats ids as zero-padded strings used in save keys.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using DG.Tweening;

namespace LanneRen
{
	public static class Utility
	{
		/// <summary>
		/// Pads to four digits: 7 gives "0007" and 42 gives "0042". Ids with four or more digits
		/// are returned unchanged.
		/// </summary>
		public static string idConvert(int id)
		{
			string text = id.ToString();
			if (text.Length <= 1)
			{
				text = "000" + text;
			}
			else if (text.Length <= 2)
			{
				text = "00" + text;
			}
			else if (text.Length <= 3)
			{
				text = "0" + text;
			}
			return text;
		}
	}
}
