/*
 * Shows a privacy policy panel until the player closes it once, and remembers that in a
 * PlayerPrefs flag so that later Awake calls close the panel at once. Show checks connectivity
 * with a request to google.com and then downloads the policy text, showing a fixed message if
 * either step fails. ParseData splits the text into paragraphs, instantiates one Text for each
 * under contentRect and keeps only the first four active. Update then treats currentMin and
 * currentMax as a sliding window of visible paragraphs: when the content is scrolled to a limit,
 * it swaps one paragraph in, one out, and shifts the content. Close raises onClosed, stores the
 * flag, detaches the EventSystem and destroys the panel.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MIVEFEN.Other.Info
{
public class PrivacyPolicy : MonoBehaviour
    {
        /// <summary>
        /// Raised with true from Close, before the flag is saved and the panel is destroyed.
        /// </summary>
        public static event Action<bool> onClosed;
        /// <summary>
        /// Raised with true at the start of every Show call, even when the saved flag then closes
        /// the panel straight away.
        /// </summary>
        public static event Action<bool> onShow;

        [Header("Version 1.2.2")] [Header("Privacy policy plugin By Example Studio")] [Space(30)]

        public bool persistent;

        private readonly string textWelcome =
            "We use device identifiers to personalise content and ads, to provide social media features and to analyse our traffic. We also share such identifiers and other information from your device with our social media, advertising and analytics  partners. <color=blue>See details.</color>";

        private readonly string textErrorConnection = "No internet connection.";
        private readonly string textErrorUnexpected = "Unexpected error occurred.";


        private readonly string url = "http://policy.example/privacy_policy.txt";
        /// <summary>
        /// PlayerPrefs key. GetInt returns 0 for a missing key, so CheckPrefs stays false until
        /// SetPrefs stores 1 there.
        /// </summary>
        private readonly string playerPrefsMarker = "smigielko";
        private float sumHeight;


        public Text initialTextObject;
        public Text errorTextObject;
        public Button startButton;
        private bool doneGenerating;

        public Scrollbar progressBar; //progress bar
        public RectTransform contentRect;
        public StoppableScroll stoppableScroll;
        public GameObject paragraphPrefab;

        public Scrollbar scroll;

        public GameObject eventSystem;

        public Vector2 scrollRectSize; //temp variable
        public Vector2 scrollrectPosition; //temp variable

        private RectTransform[] paragraphsObjs;

        /// <summary>
        /// Height of each paragraph, read right after its layout is forced. Update uses these
        /// heights to offset the content when paragraphs are swapped.
        /// </summary>
        public float[] sizes;

        /// <summary>
        /// Indices of the first and last active paragraph. Update moves both by one together, so
        /// the window keeps whatever size these start with.
        /// </summary>
        public int currentMin;
        public int currentMax;

        private void Awake()
        {
            if (persistent)
                DontDestroyOnLoad(gameObject);
            // If the policy was already accepted, the panel closes before anything is shown, which
            // also raises onClosed.
            if (CheckPrefs()) Close();
        }

        public void Close()
        {
            if (onClosed != null)
                onClosed(true);
            SetPrefs();

            // If no EventSystem was assigned, a child one is looked up. It is moved to the scene
            // root because destroying this object would also destroy its children.
            if (eventSystem == null)
            {
                var currentEventSystem = transform.GetComponentInChildren<EventSystem>();
                if (currentEventSystem != null)
                    eventSystem = currentEventSystem.gameObject;
            }

            if (eventSystem != null)
                eventSystem.transform.SetParent(null);
            Destroy(gameObject);
        }

        public void Show()
        {
            if (onShow != null)
                onShow(true);

            if (CheckPrefs())
            {
                Close();
                return;
            }

            startButton.gameObject.SetActive(false);
            // Any error from the connectivity request counts as offline and shows the connection
            // message instead of downloading.
            StartCoroutine(CheckConnection((bool connection) =>
            {
                if (connection)
                {
                    DownloadData();
                }
                else
                {
                    errorTextObject.gameObject.SetActive(true);
                    initialTextObject.gameObject.SetActive(false);
                    errorTextObject.text = textErrorConnection;
                }
            }));
        }

        private bool CheckPrefs()
        {
            if (PlayerPrefs.GetInt(playerPrefsMarker) != 0) return true;
            return false;
        }

        private void SetPrefs()
        {
            PlayerPrefs.SetInt(playerPrefsMarker, 1);
            PlayerPrefs.Save();
        }


        private IEnumerator CheckConnection(Action<bool> callback)
        {
            var www = new WWW("http://google.com");
            yield return www;

            if (www.error != null)
                callback(false);
            else
                callback(true);
            www.Dispose();
        }


        private void DownloadData()
        {
            StartCoroutine(Download((string data, bool error) =>
            {
                if (!error)
                {
                    ParseData(data);
                    scroll.gameObject.SetActive(true);
                }
                else
                {
                    errorTextObject.gameObject.SetActive(true);
                    initialTextObject.gameObject.SetActive(false);
                    errorTextObject.text = textErrorUnexpected;
                }
            }));
        }

        private IEnumerator Download(Action<string, bool> callback)
        {
            var www = new WWW(url);
            progressBar.gameObject.SetActive(true);
            startButton.gameObject.SetActive(false);
            initialTextObject.gameObject.SetActive(false);
            while (!www.isDone)
            {
                // The bar's size follows download progress, clamped to 0..1, until the request
                // finishes.
                progressBar.size = Mathf.Clamp01(www.progress);
                yield return null;
            }

            progressBar.gameObject.SetActive(false);
            // On failure the callback gets the error text with true. DownloadData ignores that
            // text and shows the generic unexpected-error message.
            if (!string.IsNullOrEmpty(www.error))
                callback(www.error, true);
            else
                callback(www.text, false);
            www.Dispose();
        }


        private void ParseData(string dataToParse)
        {
            // Paragraphs are split only on a blank line with CRLF endings, so text with LF-only
            // endings becomes one paragraph. StringSplitOptions.None keeps empty pieces, so a
            // trailing separator adds an empty paragraph.
            var data = dataToParse.Split(new[] {"\r\n\r\n"}, StringSplitOptions.None);

            paragraphsObjs = new RectTransform[data.Length];
            sizes = new float[data.Length];
            contentRect.gameObject.SetActive(true);
            for (var i = 0; i < data.Length; i++)
            {
                var o = Instantiate(paragraphPrefab);
                var p = o.GetComponent<Text>();
                p.text = data[i];
                o.transform.SetParent(contentRect, false);
                // Layout is forced after parenting so that the paragraph's sizeDelta height is
                // current when it is read below.
                Canvas.ForceUpdateCanvases();
                paragraphsObjs[i] = o.GetComponent<RectTransform>();
                sizes[i] = o.GetComponent<RectTransform>().sizeDelta.y;
                sumHeight += sizes[i];
                // Indices above 3 start inactive, which leaves paragraphs 0 to 3 visible.
                if (i > 3)
                    o.SetActive(false);
            }

            Canvas.ForceUpdateCanvases();
            var temp = contentRect.anchoredPosition;
            // After the layout is forced, the content is moved down by half its height; for
            // example, content 800 units tall lowers anchoredPosition.y by 400. The limits in
            // Update are measured against the same half height.
            temp.y -= contentRect.sizeDelta.y / 2;
            contentRect.anchoredPosition = temp;

            doneGenerating = true;
        }

        private void Update()
        {
            // There is nothing to manage until ParseData has built the paragraphs.
            if (!doneGenerating)
                return;


            scrollRectSize = contentRect.sizeDelta;
            scrollrectPosition = contentRect.anchoredPosition;


            // Scroll limits are half the content height either way; reaching one moves the visible
            // window by one paragraph.
            //Order of this lines count!
            if (scrollrectPosition.y >= scrollRectSize.y / 2) //1 row max
                if (currentMax < paragraphsObjs.Length - 1)
                {
                    //max
                    currentMax++;

                    // At the upper limit, with paragraphs still to come, the next paragraph is
                    // shown and the first visible one is hidden.
                    paragraphsObjs[currentMax].transform.gameObject.SetActive(true);
                    paragraphsObjs[currentMin].transform.gameObject.SetActive(false);
                    Canvas.ForceUpdateCanvases();
                    var temp = contentRect.anchoredPosition;
                    // The content moves down by half the new paragraph, plus 20, plus half the
                    // hidden one; heights of 100 and 60 give 50 + 20 + 30 = 100. currentMin is
                    // incremented only afterwards, so sizes[currentMin] here is the paragraph
                    // being hidden.
                    temp.y -= sizes[currentMax] / 2 + 20 + sizes[currentMin] / 2;
                    currentMin++;
                    contentRect.anchoredPosition = temp;
                    // The running drag ends at its next OnDrag, so the user starts a fresh drag
                    // after the content jumps.
                    stoppableScroll.StopDrag();
                }

            // The lower limit is compared after flooring both sides. This mirrors the step above
            // and runs only while paragraphs exist before currentMin.
            if (Mathf.FloorToInt(scrollrectPosition.y) <= Mathf.FloorToInt(-(scrollRectSize.y / 2))) //-1 row max
                if (currentMin > 0)
                {
                    //min
                    currentMin--;

                    // currentMin was already decremented, so sizes[currentMin] is the paragraph
                    // being shown again and sizes[currentMax] is the one being hidden before
                    // currentMax drops.
                    paragraphsObjs[currentMax].transform.gameObject.SetActive(false);
                    paragraphsObjs[currentMin].transform.gameObject.SetActive(true);
                    Canvas.ForceUpdateCanvases();
                    var temp = contentRect.anchoredPosition;
                    temp.y += sizes[currentMax] / 2 + 20 + sizes[currentMin] / 2;
                    currentMax--;
                    contentRect.anchoredPosition = temp;
                    stoppableScroll.StopDrag();
                }
        }
    }
}
