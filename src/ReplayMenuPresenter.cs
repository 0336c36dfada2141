/*
 * Shows the replay list. Show binds the back button, which returns to the main menu, and adds one
 * item for each played chronology found.
 */
using UnityEngine;
using UniRx;

namespace LanneRen
{
    public class ReplayMenuPresenter : MonoBehaviour
    {
		const string playedKey = "Played/chronology_"; 
		 const string countPlayedKey = "Played/count";

        /// <summary>
        /// Start sets this back to 9999 each time the scene starts.
        /// </summary>
        static public int replayId = 9999;

        public ReplayMenuView replayMenuView;

        void Start() {
			replayId = 9999;
		}

        public void Show() {
            replayMenuView.Show();

            replayMenuView.balikBtn.OnClickAsObservable().TakeUntilDisable(replayMenuView.gameObject).Subscribe(_ =>
            {
                replayMenuView.Hide();
                MainMenuPresenter.Instance.Show();

            });

			// Only ids 0 to 49 are checked, and the key uses the plain decimal id, not
			// Utility.idConvert.
			for (int i = 0; i < 50; i++)
			{
				if (ES2.Exists (playedKey + i.ToString ())) {
					replayMenuView.AddReplayItem (i);
				}
			}
        }

        public void Hide() {
            replayMenuView.Hide();
        }

        static ReplayMenuPresenter instance;
        public static ReplayMenuPresenter Instance
        {
            get
            {
                if (!instance)
                {
                    instance = FindObjectOfType<ReplayMenuPresenter>();
                }

                return instance;
            }
        }
    }
}
