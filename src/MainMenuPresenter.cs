/*
 * Drives the main menu by binding its buttons and tracking the open panel in a state string. Show
 * binds the buttons and returns the state to the main menu. The other buttons open links, the
 * shirt or replay presenters, the exit prompt, or a scene change. Update maps the Escape key onto
 * the same state string. isAbleBack turns that Escape handling off; it is cleared here during
 * scene changes and by the shirt presenter during its purchase animation.
 */
using UnityEngine;
using UniRx;

namespace LanneRen
{
    public class MainMenuPresenter : MonoBehaviour
    {
        public MainMenuView mainMenuView;
        public ChangeSceneView changeSceneView;
        public SeriusanView seriusanView;
        public CreditView creditView;

        /// <summary>
        /// While false, Update ignores Escape.
        /// </summary>
        public bool isAbleBack = true;
        /// <summary>
        /// Holds one of Main Menu, Credit, Shirt, Seriusan or Replay; Update compares against these
        /// exact strings.
        /// </summary>
        public string currentState = "Main Menu";

        void Start() { Show(); }

        /// <summary>
        /// Each subscription ends when the main menu view's GameObject is disabled, so calling Show
        /// again after that binds the buttons anew.
        /// </summary>
        public void Show() {
            currentState = "Main Menu";
            mainMenuView.Show();

            mainMenuView.creditBtn.OnClickAsObservable().TakeUntilDisable(mainMenuView.gameObject).Subscribe(_ =>
            {
                currentState = "Credit";
                creditView.Show();
            });

            mainMenuView.facebookBtn.OnClickAsObservable().TakeUntilDisable(mainMenuView.gameObject).Subscribe(_ =>
            {
                Application.OpenURL("https://www.facebook.com/telraniaStudio/");
            });

            mainMenuView.rateBtn.OnClickAsObservable().TakeUntilDisable(mainMenuView.gameObject).Subscribe(_ =>
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.telrania.lanneren");
            });

            mainMenuView.shirtBtn.OnClickAsObservable().TakeUntilDisable(mainMenuView.gameObject).Subscribe(_ =>
            {
                currentState = "Shirt";
                mainMenuView.Hide();
                ShirtMenuPresenter.Instance.Show();
            });

            mainMenuView.lineBtn.OnClickAsObservable().TakeUntilDisable(mainMenuView.gameObject).Subscribe(_ =>
            {
                Application.OpenURL("https://store.line.me/stickershop/product/1894124");
            });

            mainMenuView.selingkuhSimulatorBtn.OnClickAsObservable().TakeUntilDisable(mainMenuView.gameObject).Subscribe(_ =>
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.telrania.selingkuhsimulator");
            });

            mainMenuView.mainkanBtn.OnClickAsObservable().TakeUntilDisable(mainMenuView.gameObject).Subscribe(_ =>
            {
                mainkan();
            });

            mainMenuView.keluarBtn.OnClickAsObservable().TakeUntilDisable(mainMenuView.gameObject).Subscribe(_ =>
            {
                currentState = "Seriusan";
                seriusanView.ShowExit();
            });

            mainMenuView.mainUlangBtn.OnClickAsObservable().TakeUntilDisable(mainMenuView.gameObject).Subscribe(_ =>
            {
                currentState = "Replay";
                mainMenuView.Hide();
                ReplayMenuPresenter.Instance.Show();
            });

           mainMenuView.ceritaKronologiBtn.OnClickAsObservable().TakeUntilDisable(mainMenuView.gameObject).Subscribe(_ =>
{
    isAbleBack = false;
    // The target scene is stored in a static field before the transition view starts playing.
    ChangeSceneManager.nextScene = "Create Chronology";
    changeSceneView.Play();
});

        }

        /// <summary>
        /// Blocks Escape before starting the transition, so a back press cannot change menu state
        /// during the scene change.
        /// </summary>
        public void mainkan()
        {
            isAbleBack = false;
            ChangeSceneManager.nextScene = "Main Game";
            changeSceneView.Play();
        }

        /// <summary>
        /// Escape either opens the exit prompt from the main menu or closes whichever panel the
        /// state names; an unknown state is ignored.
        /// </summary>
        void Update()
        {
            if (isAbleBack)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    if (currentState == "Main Menu")
                    {
                        currentState = "Seriusan";
                        seriusanView.ShowExit();
                    }
                    else if (currentState == "Seriusan")
                    {
                        currentState = "Main Menu";
                        seriusanView.Hide();
                    }
                    else if (currentState == "Shirt")
                    {
                        // Show resets the state to Main Menu and rebinds the buttons before the
                        // shirt panel is hidden.
                        Show();
                        ShirtMenuPresenter.Instance.Hide();
                    }
                    else if (currentState == "Replay")
                    {
                        Show();
                        ReplayMenuPresenter.Instance.Hide();
                    }
                    else if (currentState == "Credit")
                    {
                        currentState = "Main Menu";
                        creditView.Hide();
                    }
                }
            }
        }

        static MainMenuPresenter instance;
        /// <summary>
        /// Lazily finds and caches the first active presenter; a destroyed one compares as false
        /// and is searched for again.
        /// </summary>
        public static MainMenuPresenter Instance
        {
            get
            {
                if (!instance)
                {
                    instance = FindObjectOfType<MainMenuPresenter>();
                }

                return instance;
            }
        }
    }
}
