/*
 * Keeps player values in static reactive properties and shirt ownership arrays, and mirrors them
 * to storage. Awake loads each stored value over its default. It then subscribes, so every later
 * change to the record score, the money or the chosen shirts is written back at once. The
 * ownership arrays are not watched; after a change they must be saved by calling SaveMenShirtSave
 * or SaveWomenShirtSave. The values are static, so other code reads and writes them directly.
 */
using UnityEngine;
using UniRx;
using UnityEngine.SceneManagement;

namespace LanneRen
{
    public class Persistence : MonoBehaviour
    {
        const string pekaTertinggiKey = "Persistence/pekaTertinggi";
        const string duitKey = "Persistence/duit";
        const string currentShirtMenKey = "Persistence/currentShirtMen";
        const string currentShirtWomenKey = "Persistence/currentShirtWomen";
        const string menShirtSaveKey = "Persistence/menShirtSave";
        const string womenShirtSaveKey = "Persistence/womenShirtSave";

        /// <summary>
        /// peka and nyawa are not stored; ResetValue returns them to 0 and 3.
        /// </summary>
        public static IntReactiveProperty peka = new IntReactiveProperty(0);
        public static IntReactiveProperty pekaTertinggi = new IntReactiveProperty(0);
        public static IntReactiveProperty duit = new IntReactiveProperty(0);
        public static IntReactiveProperty nyawa = new IntReactiveProperty(3);
        public static IntReactiveProperty currentShirtMen = new IntReactiveProperty(0);
        public static IntReactiveProperty currentShirtWomen = new IntReactiveProperty(0);
        /// <summary>
        /// The index is the shirt number and true means owned. The defaults give 8 men's and 7
        /// women's shirts, with only the first of each owned. A loaded array replaces these, so its
        /// length may differ.
        /// </summary>
        public static bool[] menShirtSave = { true, false, false, false, false, false, false, false };
        public static bool[] womenShirtSave = { true, false, false, false, false, false, false };

        static Persistence instance;

        /// <summary>
        /// Write-only and only raises the record: with 10 stored, assigning 7 keeps 10, while
        /// assigning 12 stores 12 through the subscription in Awake.
        /// </summary>
        public static int PekaTertinggi
        {
            set
            {
                if (pekaTertinggi.Value < value)
                {
                    pekaTertinggi.Value = value;
                }
            }
        }

		public static void ResetValue()
		{
			peka.Value = 0;
			nyawa.Value = 3;
		}

        /// <summary>
        /// Counts the true entries, for example 1 with the default array.
        /// </summary>
        public static int TotalMenShirt
        {
            get
            {
                int result = 0;
                for (byte i = 0; i < menShirtSave.Length; i++)
                {
                    if (menShirtSave[i]) { result++; }
                }

                return result;
            }
        }

        public static int TotalWomenShirt
        {
            get
            {
                int result = 0;
                for (byte i = 0; i < womenShirtSave.Length; i++)
                {
                    if (womenShirtSave[i]) { result++; }
                }

                return result;
            }
        }

        /// <summary>
        /// Loads run before the subscriptions, and a reactive property hands its current value to a
        /// new subscriber, so each subscribe also writes the loaded value back once. The arrays are
        /// saved explicitly for the same effect. Subscriptions end when this GameObject is
        /// disabled, and changes after that are no longer stored.
        /// </summary>
        public void Awake()
        {
            LoadPekaTertinggi();
            LoadDuit();
            LoadCurrentShirtMen();
            LoadCurrentShirtWomen();
            LoadMenShirtSave();
            LoadWomenShirtSave();

            pekaTertinggi.TakeUntilDisable(gameObject).Subscribe(_ =>
            {
                SavePekaTertinggi();
            });

            duit.TakeUntilDisable(gameObject).Subscribe(_ =>
            {
                SaveDuit();
            });

            currentShirtMen.TakeUntilDisable(gameObject).Subscribe(_ =>
            {
                SaveCurrentShirtMen();
            });

            currentShirtWomen.TakeUntilDisable(gameObject).Subscribe(_ =>
            {
                SaveCurrentShirtWomen();
            });

            SaveMenShirtSave(); SaveWomenShirtSave();
        }

        void SavePekaTertinggi()
        {
            ES2.Save<int>(pekaTertinggi.Value, pekaTertinggiKey);
        }
        void LoadPekaTertinggi()
        {
            // A missing key leaves the default in place.
            if (ES2.Exists(pekaTertinggiKey))
            {
                pekaTertinggi.Value = ES2.Load<int>(pekaTertinggiKey);
            }
        }

        void SaveDuit()
        {
            ES2.Save<int>(duit.Value, duitKey);
        }
        void LoadDuit()
        {
            if (ES2.Exists(duitKey))
            {
                duit.Value = ES2.Load<int>(duitKey);
            }
        }

        void SaveCurrentShirtMen()
        {
            ES2.Save<int>(currentShirtMen.Value, currentShirtMenKey);
        }
        void LoadCurrentShirtMen()
        {
            if (ES2.Exists(currentShirtMenKey))
            {
                currentShirtMen.Value = ES2.Load<int>(currentShirtMenKey);
            }
        }

        void SaveCurrentShirtWomen()
        {
            ES2.Save<int>(currentShirtWomen.Value, currentShirtWomenKey);
        }
        void LoadCurrentShirtWomen()
        {
            if (ES2.Exists(currentShirtWomenKey))
            {
                currentShirtWomen.Value = ES2.Load<int>(currentShirtWomenKey);
            }
        }

        public void SaveMenShirtSave()
        {
            ES2.Save<bool>(menShirtSave, menShirtSaveKey);
        }
        void LoadMenShirtSave()
        {
            if (ES2.Exists(menShirtSaveKey))
            {
                // Replaces the static array instance, so any reference taken before Awake still
                // points at the old array.
                menShirtSave = ES2.LoadArray<bool>(menShirtSaveKey);
            }
        }

        public void SaveWomenShirtSave()
        {
            ES2.Save<bool>(womenShirtSave, womenShirtSaveKey);
        }
        void LoadWomenShirtSave()
        {
            if (ES2.Exists(womenShirtSaveKey))
            {
                womenShirtSave = ES2.LoadArray<bool>(womenShirtSaveKey);
            }
        }

        /// <summary>
        /// Cached lazy lookup; the static fields work without it, but the Save methods need an
        /// instance.
        /// </summary>
        public static Persistence Instance
        {
            get
            {
                if (!instance)
                {
                    instance = FindObjectOfType<Persistence>();
                }

                return instance;
            }
        }
    }
}
