/*
 * Runs the shirt cabinet. Show rebuilds the owned-shirt lists and the price from Persistence and
 * binds the back and cabinet buttons. A cabinet press picks a random unowned shirt and starts the
 * new-shirt animation with Escape disabled. GetNewShirt then charges the price, marks and saves
 * the shirt, and refreshes the lists and price. The chosen genre and number are held in fields
 * between those two calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace LanneRen
{
    public class ShirtMenuPresenter : MonoBehaviour
    {
        public ShirtMenuView shirtMenuView;
        public Animator newShirtAnim;
        public Genre newShirtGenre;
        public int newShirtNumber;
        public ScrollSnapRect menScrollSnap;
        public ScrollSnapRect womenScrollSnap;

        /// <summary>
        /// Shirt numbers currently owned, rebuilt from the ownership arrays by RefreshOpenShirt.
        /// </summary>
        public List<int> openShirtMen = new List<int>();
        public List<int> openShirtWomen = new List<int>();

        public IntReactiveProperty harga = new IntReactiveProperty(0);

        public void Show()
        {
            RefreshOpenShirt();

            shirtMenuView.Show();

            shirtMenuView.balikBtn.OnClickAsObservable().TakeUntilDisable(shirtMenuView.gameObject).Subscribe(_ =>
            {
                shirtMenuView.Hide();
                MainMenuPresenter.Instance.Show();
            });

            // Like the back button's, this subscription ends when the shirt view is disabled.
            shirtMenuView.cabinetBtn.OnClickAsObservable().TakeUntilDisable(shirtMenuView.gameObject).Subscribe(_ =>
            {
                BuyShirt();
            });
        }

        public void Hide() {
            shirtMenuView.Hide();
        }

        public void RefreshOpenShirt()
        {
            openShirtMen = new List<int>();
            for (byte i = 0; i < Persistence.menShirtSave.Length; i++)
            {
                if (Persistence.menShirtSave[i]) { openShirtMen.Add(i); }
            }

            openShirtWomen = new List<int>();
            for (byte i = 0; i < Persistence.womenShirtSave.Length; i++)
            {
                if (Persistence.womenShirtSave[i]) { openShirtWomen.Add(i); }
            }

            // The price rises with every owned shirt: owning one men's and one women's shirt gives
            // (1 + 1 + 1) * 2 = 6.
            harga.Value = ((Persistence.TotalMenShirt + Persistence.TotalWomenShirt) + 1) * 2;
        }

        void BuyShirt()
        {
            // Does nothing once every shirt of both genres is owned.
            if ((Persistence.TotalMenShirt < Persistence.menShirtSave.Length || Persistence.TotalWomenShirt < Persistence.womenShirtSave.Length))
            {
                // Men is chosen on a coin flip while men's shirts remain, and always when all
                // women's shirts are owned, so the chosen genre has at least one unowned shirt.
                if ((Random.Range(0, 2) == 0 && Persistence.TotalMenShirt < Persistence.menShirtSave.Length) || Persistence.TotalWomenShirt >= Persistence.womenShirtSave.Length)
                {
                    newShirtGenre = Genre.MEN;
                }
                else
                {
                    newShirtGenre = Genre.WOMEN;
                }

                if (newShirtGenre == Genre.MEN)
                {
                    do
                    {
                        // Redraws until an unowned index comes up; the genre choice above ensures
                        // one exists.
                        newShirtNumber = Random.Range(0, Persistence.menShirtSave.Length);
                    } while (Persistence.menShirtSave[newShirtNumber]);
                }
                else if (newShirtGenre == Genre.WOMEN)
                {
                    do
                    {
                        newShirtNumber = Random.Range(0, Persistence.womenShirtSave.Length);
                    } while (Persistence.womenShirtSave[newShirtNumber]);
                }

                newShirtAnim.enabled = true;
                newShirtAnim.Play("New Shirt", 0, 0);

                // Escape stays off until GetNewShirt turns it back on.
                MainMenuPresenter.Instance.isAbleBack = false;
            }
        }

        /// <summary>
        /// Uses the genre and number set by BuyShirt, so it must follow a BuyShirt call that got
        /// past its check. The price is subtracted before RefreshOpenShirt raises it.
        /// </summary>
        public void GetNewShirt()
        {
            MainMenuPresenter.Instance.isAbleBack = true;
            Persistence.duit.Value -= harga.Value;
            newShirtAnim.enabled = false;
            if (newShirtGenre == Genre.MEN)
            {
                Persistence.menShirtSave[newShirtNumber] = true;
                Persistence.Instance.SaveMenShirtSave();
            }
            else if (newShirtGenre == Genre.WOMEN)
            {
                Persistence.womenShirtSave[newShirtNumber] = true;
                Persistence.Instance.SaveWomenShirtSave();
            }

            RefreshOpenShirt();
        }

        /// <summary>
        /// Calls InitialPage on both the men's and the women's scroll snaps.
        /// </summary>
        public void InitialPage() {
            menScrollSnap.InitialPage();
            womenScrollSnap.InitialPage();
        }

        static ShirtMenuPresenter instance;
        public static ShirtMenuPresenter Instance
        {
            get
            {
                if (!instance)
                {
                    instance = FindObjectOfType<ShirtMenuPresenter>();
                }

                return instance;
            }
        }
    }
}
