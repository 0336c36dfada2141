/*
 * Brings the chronology texts stored under numbered keys up to date before the main menu loads.
 * Start first copies bundled chronologies from Resources up to the bundled count. It then starts a
 * coroutine that reads the server count and downloads any further ids. Both passes share one
 * stored count, which is raised after every id, so an interrupted pass resumes at the first id not
 * yet done. The view methods switch which loading panel is active, and the error panel offers
 * either skipping to the main menu or retrying the download.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UniRx;

namespace LanneRen
{
    public class LoadChronologies : MonoBehaviour
    {
        /// <summary>
        /// Prefix for each stored chronology; the id from Utility.idConvert is appended.
        /// </summary>
        const string savedKey = "Saved/chronology-";
        /// <summary>
        /// Stored number of ids already processed; ids below it are taken as present.
        /// </summary>
        const string countSavedKey = "Saved/count";

        const string cloudUrl = "https://lanneren.example/Chronologies/";

        public Loading1View loading1View;
        public Loading2View loading2View;
        public Loading3View loading3View;
        public ErrorLoadView errorLoadView;

        Coroutine cor;

        void Start()
        {
            ChangeView1();
            int countLocal = (int)JsonMapper.ToObject(Resources.Load<TextAsset>("Chronologies/count").text)["count"];
           
            Debug.Log("Count Local : " + countLocal);

            int countSaved = 0;
            // On first run the key is created with 0, so every bundled id gets copied.
            if (ES2.Exists(countSavedKey))
            {
                countSaved = ES2.Load<int>(countSavedKey);
            }
            else
            {
                ES2.Save<int>(countSaved, countSavedKey);
            }

            if (countSaved < countLocal)
            {
                // Example: a saved count of 3 and a bundled count of 5 copy the ids for 3 and 4
                // and leave the saved count at 5.
                for (int i = countSaved; i < countLocal; i++)
                {
                    string id = Utility.idConvert(i);

                    // An id that is already stored is left alone but still raises the saved
                    // count.
                    if (!ES2.Exists(savedKey + id))
                    {
                        string chronology = Resources.Load<TextAsset>("Chronologies/chronology-" + id).text;
                        ES2.Save<string>(chronology, savedKey + id);
                    }

                    countSaved++;
                    // Saved after each id rather than once at the end, so a stop midway keeps the
                    // ids already done.
                    ES2.Save<int>(countSaved, countSavedKey);
                    Debug.Log("local" + id);
                }
            }
            Debug.Log("Count Saved : " + countSaved);

            // The handle is kept so SkipLoading can stop the download.
            cor = StartCoroutine(GetChronologyCloud());
        }

        /// <summary>
        /// Reads the saved count back from storage, because Start has just raised it. The server
        /// count minus that value is the progress total: saved 5 and server 8 show 0/3 rising to
        /// 3/3. If the server count is not above the saved one, the loop is skipped and the play
        /// step is reached at once.
        /// </summary>
        IEnumerator GetChronologyCloud()
        {
            int countSaved = 0;
            if (ES2.Exists(countSavedKey))
            {
                countSaved = ES2.Load<int>(countSavedKey);
            }

            int countCloud = 0;
            WWW wCountCloud = new WWW(cloudUrl + "count.json");
            yield return wCountCloud;

            if (string.IsNullOrEmpty(wCountCloud.error))
            {
                countCloud = (int)JsonMapper.ToObject(wCountCloud.text)["count"];
               int totalCountCloud = countCloud - countSaved;
                ChangeView2();
                int countLoaded = 0;
                loading2View.ChangeValue(countLoaded, totalCountCloud);

                Debug.Log("Count Cloud : " + countCloud);

                if (countSaved < countCloud)
                {
                   
                    for (int i = countSaved; i < countCloud; i++)
                    {
                        string id = Utility.idConvert(i);

                        if (!ES2.Exists(savedKey + id))
                        {
                            WWW wChronology = new WWW(cloudUrl + "chronology-" + id + ".json");
                            yield return wChronology;

                            if (string.IsNullOrEmpty(wChronology.error))
                            {
                                ES2.Save<string>(wChronology.text, savedKey + id);
                            }
                            else
                            {
                                // A failed download stops the loop. The saved count stays at the
                                // last finished id, so a retry starts there, and the play step
                                // below is not reached.
                                ChangeViewError();

                                Debug.Log("error : " + wChronology.error);
                                break;
                            }
                        }
                        // An id that is already stored counts as loaded too.
                        countSaved++;
                        ES2.Save<int>(countSaved, countSavedKey);
                        countLoaded++;
                        loading2View.ChangeValue(countLoaded, totalCountCloud);
                        Debug.Log("cloud" + id);
                    }
                }
                // Only a completed loop brings the saved count up to the server count.
                if (countSaved >= countCloud)
                {
                    loading2View.ChangeToMainkan();
                }
            }
            else
            {
                ChangeViewError();

                Debug.Log("error : " + wCountCloud.error);
            }
        }

        void ChangeView1()
        {
            loading1View.Show();
            loading2View.gameObject.SetActive(false);
            loading3View.gameObject.SetActive(false);
            errorLoadView.gameObject.SetActive(false);
        }

        void ChangeView2()
        {
            loading1View.gameObject.SetActive(false);
            loading2View.Show();
            loading3View.gameObject.SetActive(false);
            errorLoadView.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows only the error panel. Its button subscriptions end when that panel is disabled, as
        /// ChangeView1 and ChangeView2 do, so each later error binds them again.
        /// </summary>
        void ChangeViewError()
        {
            loading1View.gameObject.SetActive(false);
            loading2View.gameObject.SetActive(false);
            loading3View.gameObject.SetActive(false);
            errorLoadView.gameObject.SetActive(true);

            errorLoadView.lewatAjaBtn.OnClickAsObservable().TakeUntilDisable(errorLoadView.gameObject).Subscribe(_ =>
            {
                ChangeView4();
            });

            errorLoadView.cobaLagiBtn.OnClickAsObservable().TakeUntilDisable(errorLoadView.gameObject).Subscribe(_ =>
            {
                cor = StartCoroutine(GetChronologyCloud());
                ChangeView1();
            });
        }

        public void ChangeView4()
        {
            GotoNext();
        }

        public void GotoNext()
        {
            SceneManager.LoadScene("Main Menu");
        }

        /// <summary>
        /// Stops the download if one was started, then leaves for the main menu; ids saved so far
        /// stay saved.
        /// </summary>
        public void SkipLoading()
        {
            if (cor != null)
            {
                StopCoroutine(cor);
            }
            ChangeView4();
        }

        static LoadChronologies instance;
        /// <summary>
        /// Finds and caches the first active instance on first use; a destroyed one compares as
        /// false, which triggers a new search.
        /// </summary>
        public static LoadChronologies Instance
        {
            get
            {
                if (!instance)
                {
                    instance = FindObjectOfType<LoadChronologies>();
                }

                return instance;
            }
        }
    }
}
