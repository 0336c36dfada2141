/*
 * Drives one story at a time: it loads a chronology as JSON, walks its entries by ID on each
 * accepted tap, and hands text, options, quotes and narration to the view components. Start sets
 * up the played counter, wires the chat button to ChatBtnClick and loads the first story through
 * UseChronology. Each step runs NewChat then NewDelayText, which share chronologyCurrentID and
 * chronologyCurrentStatus. Option entries pause tapping until ChooseOption picks the next ID.
 * Reaching endwin or endlose shows the game-over view, and Restart or the rewarded-video callbacks
 * then start the next or the same story, with progress kept under ES2 keys.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UniRx;

namespace LanneRen
{
    public class ChatPresenter : MonoBehaviour
    {
        /// <summary>
        /// Prefix for a stored chronology JSON string; UseChronology appends
        /// Utility.idConvert(index) to it.
        /// </summary>
        private const string savedKey = "Saved/chronology-";
        /// <summary>
        /// Number of stored chronologies; random picks in normal play range from 0 up to but not
        /// including this count.
        /// </summary>
        private const string countSavedKey = "Saved/count";
        /// <summary>
        /// Per-story played flag, suffixed with the raw index rather than the converted ID.
        /// </summary>
        private const string playedKey = "Played/chronology_";
        /// <summary>
        /// Number of distinct stories won in normal play; Start creates it as 0 if it is missing.
        /// </summary>
        private const string countPlayedKey = "Played/count";

        public ChatView chatView;
        /// <summary>
        /// Loaded story; its entries live under keys "chronology" plus an ID, next to background,
        /// made_by, startExpression and id.
        /// </summary>
        private JsonData chronology;
        private string chronologyUrl;

        public QuoteView quoteView;
        /// <summary>
        /// Set while a quote panel is up so the next NewChat hides it first.
        /// </summary>
        private bool isQuote;

        public ExpressionView expressionView;
        public BackgroundView backgroundView;
        public DelayTextView delayTextView;
        public ByTextView byTextView;
        public GameOverView gameOverView;
        public SeriusanView seriusanView;
        public ChangeSceneView changeSceneView;
        public AllPlayedView allPlayedView;
        public HintView hintView;

        /// <summary>
        /// ID of the entry NewChat shows next; it can also hold the end markers endwin and endlose.
        /// </summary>
        private string chronologyCurrentID;
        /// <summary>
        /// Type of the last shown entry, passed to DelayTextView to choose its prompt.
        /// </summary>
        private string chronologyCurrentStatus;

        /// <summary>
        /// Set when an end marker is reached; NewDelayText then stops the prompt instead of
        /// restarting it.
        /// </summary>
        [HideInInspector]
        public bool isEnd;

        /// <summary>
        /// Cleared while options are on screen so taps don't advance the story; it also gates
        /// recording the press position.
        /// </summary>
        [HideInInspector]
        public bool isAbleClick = true;
        public bool isAbleBack = true;

        /// <summary>
        /// Set after a rewarded video so the next non-repeat UseChronology reloads the same story
        /// and ShowLose leaves out the hint button.
        /// </summary>
        [HideInInspector]
        public bool isVideoAds;

        private static ChatPresenter instance;
        /// <summary>
        /// Finds the scene's presenter on first use and caches it; it returns null if the scene has
        /// none.
        /// </summary>
        public static ChatPresenter Instance
        {
            get
            {
                if (!instance)
                {
                    instance = FindObjectOfType<ChatPresenter>();
                }
                return instance;
            }
        }

        /// <summary>
        /// One of Main Game, Seriusan or Hint; Update uses it to decide what Escape opens or
        /// closes.
        /// </summary>
        public string currentState = "Main Game";
        private Vector3 _previousMousePosition;
        /// <summary>
        /// Largest pixel distance on each axis between press and release for a tap to count.
        /// </summary>
        private float _mouseDownRange = 20f;

        /// <summary>
        /// Index of the loaded story, used for the played flag, a rewarded replay and the hint
        /// view.
        /// </summary>
        private int _chronologyIndex;

        private void Start()
        {
            Application.targetFrameRate = 30;

            // Makes sure the played counter exists before Win or UseChronology reads it.
            if (!ES2.Exists(countPlayedKey))
            {
                ES2.Save(0, countPlayedKey);
            }

            isVideoAds = false;
            Persistence.ResetValue();
            gameOverView.Hide();

            // The subscription ends when this object is disabled.
            chatView.ChatBtn.OnClickAsObservable().TakeUntilDisable(gameObject).Subscribe(_ => ChatBtnClick());

            UseChronology();
        }

        private void Update()
        {
            // Stores the press point so ChatBtnClick can tell a tap from a drag.
            if (Input.GetMouseButtonDown(0) && isAbleClick)
            {
                _previousMousePosition = Input.mousePosition;
            }

            if (isAbleBack && Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape opens the Seriusan view during play and returns to play from Seriusan or
                // Hint; any other state ignores it.
                if (currentState == "Main Game")
                {
                    currentState = "Seriusan";
                    seriusanView.Show("Main Menu");
                }
                else if (currentState == "Seriusan")
                {
                    currentState = "Main Game";
                    seriusanView.Hide();
                }
                else if (currentState == "Hint")
                {
                    currentState = "Main Game";
                    hintView.Hide();
                }
            }
        }

        private void ChatBtnClick()
        {
            if (isAbleClick)
            {
                var currentPos = Input.mousePosition;
                // Accepts a release within 20 pixels of the press on both axes. For example, a
                // press at (100,200) and release at (115,190) advances, while a release at
                // (125,200) does not.
                if (currentPos.x < _previousMousePosition.x + _mouseDownRange
                    && currentPos.x > _previousMousePosition.x - _mouseDownRange
                    && currentPos.y < _previousMousePosition.y + _mouseDownRange
                    && currentPos.y > _previousMousePosition.y - _mouseDownRange)
                {
                    ChatClick();
                }
            }
        }

        /// <summary>
        /// Only normal play (replayId 9999) records progress. It marks the current story as played,
        /// and the counter grows only on the story's first win.
        /// </summary>
        private void Win()
        {
            // 9999 marks normal play; any other replayId is a replay of a chosen story and records
            // nothing.
            if (ReplayMenuPresenter.replayId == 9999)
            {
                int tempCountPlayed = 0;
                if (ES2.Exists(countPlayedKey))
                {
                    tempCountPlayed = ES2.Load<int>(countPlayedKey);
                }

                // The counter rises only if the flag is missing or false. For example, with count
                // 3 and story 5 unplayed it saves 4, and winning story 5 again leaves it at 4.
                if (!(ES2.Exists(playedKey + _chronologyIndex) && ES2.Load<bool>(playedKey + _chronologyIndex)))
                {
                    ES2.Save(tempCountPlayed + 1, countPlayedKey);
                }
                ES2.Save(true, playedKey + _chronologyIndex);
            }
        }

        public void ChatClick()
        {
            // Order matters: NewChat updates isEnd and the status that NewDelayText then reads.
            NewChat();
            NewDelayText();
        }

        private void NewChat()
        {
            if (isQuote)
            {
                isQuote = false;
                quoteView.Hide();
            }

            // End markers are checked before any lookup because they name no entry in the
            // chronology.
            if (chronologyCurrentID == "endlose")
            {
                // A loss costs a nyawa only in normal play.
                if (ReplayMenuPresenter.replayId == 9999)
                {
                    Persistence.nyawa.Value -= 1;
                }
                gameOverView.ShowLose();
                isEnd = true;
            }
            else if (chronologyCurrentID == "endwin")
            {

                gameOverView.ShowWin();
                Win();
                isEnd = true;
            }
            else
            {

                // Each branch reads the entry's fields before target, since assigning
                // chronologyCurrentID changes what GetData returns.
                string currentStatus = GetData("type");

                switch (currentStatus)
                {
                    case "text":
                        chatView.ChatText(GetData("subject"), GetData("text"));
                        expressionView.ChangeExpression(GetData("subject"), GetData("expression"));
                        chronologyCurrentID = GetData("target");
                        break;
                    // The ID is not advanced here; ChooseOption sets it from optionTarget once a
                    // choice is made, and tapping stays off until then.
                    case "option":
                        chatView.ChatOption(GetData("subject"), GetArrayData("optionText"));
                        expressionView.ChangeExpression(GetData("subject"), GetData("expression"));
                        isAbleClick = false;
                        break;
                    // The target is read now so the win or lose sound plays with the quote; the
                    // next tap then reaches an end branch.
                    case "quote":
                        isQuote = true;
                        quoteView.Show(GetData("text"));
                        chronologyCurrentID = GetData("target");
                        if (chronologyCurrentID == "endlose")
                        {
                            AudioManager.Instance.PlaySfx("Lose");
                        }
                        else if (chronologyCurrentID == "endwin")
                        {
                            AudioManager.Instance.PlaySfx("Win");
                        }
                        break;
                    case "narator":
                        chatView.ChatNarator(GetData("text"));
                        chronologyCurrentID = GetData("target");
                        break;
                }
                // Stored even for an unrecognised type, which shows nothing but still plays the
                // bubble sound.
                chronologyCurrentStatus = currentStatus;
                AudioManager.Instance.PlaySfx("Bubble");
            }
        }

        private void NewDelayText()
        {
            // At an end the pending prompt is cancelled and hidden.
            if (isEnd)
            {
                delayTextView.StopDelayText();
            }
            else
            {
                delayTextView.NewDelayText(chronologyCurrentStatus);
            }
        }

        private string GetData(string type)
        {
            // Reads one field of the current entry; for example, ID 00 and type text read
            // chronology["chronology00"]["text"].
            return chronology["chronology" + chronologyCurrentID][type].ToString();
        }

        private string[] GetArrayData(string type)
        {
            List<string> temp = new List<string>();
            // Copies each element of a JSON array field of the current entry as a string, in
            // order.
            for (int i = 0; i < chronology["chronology" + chronologyCurrentID][type].Count; i++)
            {
                temp.Add(chronology["chronology" + chronologyCurrentID][type][i].ToString());
            }
            return temp.ToArray();
        }

        private void UseChronologyDummy()
        {
            isEnd = false;
            // Loads a fixed bundled chronology instead of a stored one and starts it at entry 00
            // the same way UseChronology does.
            TextAsset dummyChronology = Resources.Load<TextAsset>("Chronologies/chronology-0000");
            chronology = JsonMapper.ToObject(dummyChronology.text);

            backgroundView.Initialize(chronology["background"].ToString());
            byTextView.ChangeValue(chronology["made_by"].ToString());

            expressionView.ChangeExpression("men", chronology["startExpression"][0].ToString());
            expressionView.ChangeExpression("women", chronology["startExpression"][1].ToString());
            Debug.Log(chronology["id"].ToString());
            chronologyCurrentID = "00"; // Chat id awal = 00

            NewChat();

            NewDelayText();
        }

        /// <summary>
        /// With repeat, the loaded chronology restarts at entry 00 and no counters are touched;
        /// otherwise a story is chosen and loaded from ES2.
        /// </summary>
        private void UseChronology(bool repeat = false)
        {
            isEnd = false;

            int countPlayed = 0;
            if (!repeat)
            {
                if (ES2.Exists(countPlayedKey))
                {
                    countPlayed = ES2.Load<int>(countPlayedKey);
                }

                int countSaved = 0;
                if (ES2.Exists(countSavedKey))
                {
                    countSaved = ES2.Load<int>(countSavedKey);
                }

                // Normal play needs at least one unwon story, meaning the played count is below
                // the saved count; replays always go ahead.
                if (countPlayed < countSaved || ReplayMenuPresenter.replayId != 9999)
                {
                    int index = 0;
                    // After a rewarded video the same story is reloaded, and the flag is cleared
                    // so this happens only once.
                    if (isVideoAds)
                    {
                        isVideoAds = false;
                        index = _chronologyIndex;
                    }
                    else
                    {
                        if (ReplayMenuPresenter.replayId == 9999)
                        {
                            // Draws indexes from 0 to countSaved minus 1 until one lacks a true
                            // played flag. The loop ends only if such an index exists, and normal
                            // play reaches it only when countPlayed is below countSaved.
                            do
                            {
                                index = Random.Range(0, countSaved);
                                Debug.Log(index);
                            } while (ES2.Exists(playedKey + index) && ES2.Load<bool>(playedKey + index));
                        }
                        else
                        {
                            // Replays use replayId directly as the story index.
                            index = ReplayMenuPresenter.replayId;
                        }
                    }

                    var idConverted = Utility.idConvert(index);
                    chronology = JsonMapper.ToObject(ES2.Load<string>(savedKey + idConverted));
                    backgroundView.Initialize(chronology["background"].ToString());
                    byTextView.ChangeValue(chronology["made_by"].ToString());

                    // Kept for Win's played flag, rewarded replays and the hint view.
                    _chronologyIndex = index;
                    Debug.Log("Chronology baru");

                    expressionView.ChangeExpression("men", chronology["startExpression"][0].ToString());
                    expressionView.ChangeExpression("women", chronology["startExpression"][1].ToString());
                    Debug.Log(chronology["id"].ToString());
                    chronologyCurrentID = "00"; // Chat id awal = 00

                    NewChat();

                    NewDelayText();
                }
                else
                {
                    // No unwon story remains, so a fixed background and the all-played view are
                    // shown and no story starts.
                    backgroundView.Initialize("Cloudy day");
                    allPlayedView.Show();
                    Debug.Log("All chronologies have been played");
                }
            }
            else
            {
                Debug.Log("Chronology ulang");

                expressionView.ChangeExpression("men", chronology["startExpression"][0].ToString());
                expressionView.ChangeExpression("women", chronology["startExpression"][1].ToString());
                Debug.Log(chronology["id"].ToString());
                chronologyCurrentID = "00"; // Chat id awal = 00
                NewChat();
                NewDelayText();
            }
        }

        /// <summary>
        /// Handles the option at index. The optionText, optionExpression, score and optionTarget
        /// arrays must be parallel and each hold that index.
        /// </summary>
        public void ChooseOption(int index)
        {
            // Reads every array at the chosen index from the current option entry before
            // chronologyCurrentID is replaced below.
            chatView.ChatText(GetData("subject"), GetArrayData("optionText")[index]);
            expressionView.ChangeExpression(GetData("subject"), GetArrayData("optionExpression")[index]);

            if (ReplayMenuPresenter.replayId == 9999)
            {
                // The score is parsed as an int and added to both peka and duit, only in normal
                // play; a score of "5" adds 5 to each.
                Persistence.peka.Value += int.Parse(GetArrayData("score")[index]);
                Persistence.duit.Value += int.Parse(GetArrayData("score")[index]);
            }

            // Forces the tap prompt, since the next entry is only shown on the next tap.
            chronologyCurrentStatus = "text";
            chronologyCurrentID = GetArrayData("optionTarget")[index];
            chatView.DestroyOption();
            NewDelayText();

            // Turns tapping back on after the option entry turned it off.
            isAbleClick = true;

            // Play SFX
            AudioManager.Instance.PlaySfx("Bubble");
        }

        /// <summary>
        /// Clears the chat, hides the game-over view, loads a story as repeat says, then reloads
        /// the rewarded video if none is ready.
        /// </summary>
        public void Restart(bool repeat = false)
        {
            chatView.Clear();
            gameOverView.Hide();
            UseChronology(repeat);

            if (!RewardedVideo.Instance.IsLoaded)
            {
                RewardedVideo.Instance.Reload();
            }
        }

        public void UdahanClick()
        {
            currentState = "Seriusan";
            seriusanView.Show("Main Menu");
        }

        #region rate
        public void BolehClick()
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.selingkuhsimulator");
        }
        #endregion

        #region ads
        /// <summary>
        /// The video was closed without a reward, so the lose screen is rebuilt with its ad.
        /// </summary>
        public void RewardVideoClosed()
        {
            gameOverView.Hide();
            gameOverView.ShowLose(true);
        }

        /// <summary>
        /// isVideoAds makes the next Restart reload this story and leaves the hint button off the
        /// rebuilt lose screen; the Hint state lets Escape close the hint.
        /// </summary>
        public void RewardVideoRewarded()
        {
            gameOverView.Hide();
            isVideoAds = true;
            gameOverView.ShowLose(false);

            currentState = "Hint";
            GameoverAds.Instance.ShowAd();
            hintView.Show(_chronologyIndex);
            StartCoroutine(hideAdManual());
        }

        /// <summary>
        /// Waits 0.3 seconds after ShowAd, then hides the game-over ad.
        /// </summary>
        System.Collections.IEnumerator hideAdManual()
        {
            yield return new WaitForSeconds(0.3f);
            GameoverAds.Instance.HideAd();
        }
        #endregion
    }
}
