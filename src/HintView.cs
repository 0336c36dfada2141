/*
 * Shows a hint for a chronology id, taken from a built-in list for low ids or from saved JSON for
 * higher ones. The game-over ad is hidden while the hint is visible.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;
using LitJson;

namespace LanneRen
{
	public class HintView : MonoBehaviour
	{
		/// <summary>
		/// Prefix of the ES2 save keys; the id is appended after it, zero-padded to four digits.
		/// </summary>
		const string savedKey = "Saved/chronology-";

		public Text hintText;

		/// <summary>
		/// Twenty-five entries, indexed by ids 0 through 24.
		/// </summary>
		string[] hints = new string[] {
			"Doi mau selesai dulu belanjanya",
			"Pura2 inget aja",
			"Cewek kalo lagi laper, galak",
			"Dengerin aja dia curhat, jangan banyak bacot",
			"Dia sebetulnya males kemana2",
			"Sabar dikit, kasih aja udah",
			"Dia mau ngadem di tempat yang adem",
			"Lupakan Rina",
			"Dia mau diperatiin",
			"Rendah hati aja sama cewek",
			"Si cewek harus terima keadaan si cowok",
			"Jangan balik marah, turutin aja",
			"Ngantri aja dulu",
			"Jujur aja",
			"Beliin aja, jangan keliatan gak ikhlas",
			"Jangan keliatan lupa. Tebak2 aja",
			"Jangan kasih break",
			"Cantiknya gak penting, yang penting dia cantik buat lu",
			"Ajak ngobrol terus biarpun si cewek belagu",
			"Alihkan pembicaraan. Jangan dengerin dia marah2 terus",
			"Jangan ketemu. Bohongin kalo mo bikin surprise",
			"Cowok gak boleh pegang hape, tapi cewek boleh",
			"Nama dia Ayu. Lu manggil dia Beb",
			"GAK BOLEH!!",
			"Ajak masuk agama lu",
		};

		public void Show(int id)
		{
			gameObject.SetActive(true);
			// Ids above 24 read the "hint" field of the saved chronology. For example, id 31 loads
			// the key "Saved/chronology-0031".
			if (id <= 24)
			{
				hintText.text = hints[id];
			}
			else
			{
				JsonData chronology = JsonMapper.ToObject(ES2.Load<string>(savedKey + Utility.idConvert(id)));
				hintText.text = chronology["hint"].ToString();
			}

			GameoverAds.Instance.HideAd();
		}

		/// <summary>
		/// Restores the ad before deactivating, undoing the HideAd call made in Show.
		/// </summary>
		public void Hide()
		{
			GameoverAds.Instance.ShowAd();
			gameObject.SetActive(false);
		}
	}
}
