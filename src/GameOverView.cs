/*
 * Builds the end-of-story panel for wins and losses, choosing buttons by replay mode and remaining
 * nyawa, and wires each button to a ChatPresenter action. Each Show call activates the panel and
 * subscribes to button clicks with TakeUntilDisable, so Hide, which deactivates the panel, ends
 * those subscriptions before the next Show adds new ones. Both Show methods refresh the scores
 * through SetValue and may show the game-over ad, which Hide removes.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace LanneRen
{
    public class GameOverView : MonoBehaviour
    {
        /// <summary>
        /// Resolved on each access through the presenter's cached singleton.
        /// </summary>
        private ChatPresenter chatPresenter
        {
            get
            {
                return ChatPresenter.Instance;
            }
        }

        private BounceManager bounceManager
        {
            get
            {
                return BounceManager.Instance;
            }
        }

        public Text pekaTxt;
        public Text pekaTertinggiTxt;
        public Text cloudTxt;
        public Image menImg;
        public Sprite[] men;

        public Button udahanBtn;
        public Button lanjutBtn;
        public Button nontonBtn;
        public Button ulanginBtn;
        public Button hintBtn;

        public void ShowWin()
        {
            gameObject.SetActive(true);

            udahanBtn.gameObject.SetActive(true);
            // Udahan is offered on every win and loss; it opens the Seriusan view and shows an
            // interstitial.
            udahanBtn.OnClickAsObservable().TakeUntilDisable(gameObject).Subscribe(_ =>
            {
                chatPresenter.UdahanClick();
                bounceManager.ShakeScale(udahanBtn.transform);
                Interstitial.Instance.Show();
            });

            // Normal play offers lanjut, which loads a new story; replays offer ulangin, which
            // reloads the story given by replayId.
            if (ReplayMenuPresenter.replayId == 9999)
            {
                lanjutBtn.gameObject.SetActive(true);
                lanjutBtn.OnClickAsObservable().TakeUntilDisable(gameObject).Subscribe(_ =>
                {
                    chatPresenter.Restart();
                    bounceManager.ShakeScale(lanjutBtn.transform);
                    Interstitial.Instance.Show();
                });
            }
            else
            {
                ulanginBtn.gameObject.SetActive(true);
                ulanginBtn.OnClickAsObservable().TakeUntilDisable(gameObject).Subscribe(_ =>
                {
                    chatPresenter.Restart();
                    bounceManager.ShakeScale(ulanginBtn.transform);
                    Interstitial.Instance.Show();
                });
            }

            SetValue();

            // Show GameoverAds
            GameoverAds.Instance.ShowAd();
        }

        public void ShowLose(bool isShowAd = true)
        {
            gameObject.SetActive(true);

            udahanBtn.gameObject.SetActive(true);
            udahanBtn.OnClickAsObservable().TakeUntilDisable(gameObject).Subscribe(_ =>
            {
                chatPresenter.UdahanClick();
                bounceManager.ShakeScale(udahanBtn.transform);
                Interstitial.Instance.Show();
            });

            // In normal play a retry needs a nyawa left, so nyawa 0 leaves only udahan; replays
            // always allow a retry.
            if (ReplayMenuPresenter.replayId == 9999)
            {
                if (Persistence.nyawa.Value > 0)
                {
                    ulanginBtn.gameObject.SetActive(true);
                    ulanginBtn.OnClickAsObservable().TakeUntilDisable(gameObject).Subscribe(_ =>
                    {
                        chatPresenter.Restart();
                        bounceManager.ShakeScale(ulanginBtn.transform);
                        Interstitial.Instance.Show();
                    });

                    // The hint stays off while isVideoAds is set, that is, between a rewarded
                    // video and the next story load.
                    if (!chatPresenter.isVideoAds)
                    {
                        hintBtn.gameObject.SetActive(true);
                        hintBtn.OnClickAsObservable().TakeUntilDisable(gameObject).Subscribe(_ =>
                        {
                            // Hidden right away so this panel can ask for the rewarded video only
                            // once.
                            hintBtn.gameObject.SetActive(false);
                            bounceManager.ShakeScale(hintBtn.transform);
                            RewardedVideo.Instance.Show();
                        });
                    }
                }
            }
            else
            {
                ulanginBtn.gameObject.SetActive(true);
                ulanginBtn.OnClickAsObservable().TakeUntilDisable(gameObject).Subscribe(_ =>
                {
                    chatPresenter.Restart();
                    bounceManager.ShakeScale(ulanginBtn.transform);
                    Interstitial.Instance.Show();
                });
            }

            SetValue();

            // Show GameoverAds
            if(isShowAd)
            {
                GameoverAds.Instance.ShowAd();
            }
        }

        /// <summary>
        /// Deactivating the panel also ends every button subscription made by the Show methods.
        /// </summary>
        public void Hide()
        {
            // Hide GameoverAds
            GameoverAds.Instance.HideAd();

            lanjutBtn.gameObject.SetActive(false);
            nontonBtn.gameObject.SetActive(false);
            ulanginBtn.gameObject.SetActive(false);
            udahanBtn.gameObject.SetActive(false);
            hintBtn.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }

        public void SetValue()
        {
            pekaTxt.text = Persistence.peka.Value.ToString();
            // Passes the current peka to Persistence.PekaTertinggi before showing pekaTertinggi,
            // so the best score shown is whatever that setter stores.
            Persistence.PekaTertinggi = Persistence.peka.Value;
            pekaTertinggiTxt.text = "Peka tertinggi loe : " + Persistence.pekaTertinggi.Value.ToString();
        }
    }
}
