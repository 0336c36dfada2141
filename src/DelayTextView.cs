/*
 * Shows a continue prompt two seconds after each chat step, with at most one pending coroutine at
 * a time; ChatPresenter calls NewDelayText after every step and StopDelayText at an end.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace LanneRen
{
    public class DelayTextView : MonoBehaviour
    {
        public Text delayText;

        private Coroutine delayTextCoroutine;

        /// <summary>
        /// Hides the prompt and cancels any pending one, so quick taps restart the two-second wait.
        /// </summary>
        public void NewDelayText(string chronologyCurrentStatus)
        {
            delayText.gameObject.SetActive(false);
            if (delayTextCoroutine != null)
            {
                StopCoroutine(delayTextCoroutine);
            }
            delayTextCoroutine = StartCoroutine(Show(chronologyCurrentStatus));
        }

        public IEnumerator Show(string status)
        {
            yield return new WaitForSeconds(2f);
            delayText.gameObject.SetActive(true);
            // The option status gets the choose prompt; every other status gets the tap prompt.
            delayText.text = status == "option" ? "Pilih untuk lanjut..." : "Pencet untuk lanjut...";
        }

        public void StopDelayText()
        {
            delayText.gameObject.SetActive(false);
            if (delayTextCoroutine != null)
            {
                StopCoroutine(delayTextCoroutine);
            }
        }
    }
}
