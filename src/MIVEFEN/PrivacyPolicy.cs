/*
 * Shows a privacy policy screen until it has been closed once on the device. If a PlayerPrefs
 * marker is already set, the object closes itself in Awake. Otherwise Show fetches the policy over
 * WWW and splits it into paragraph objects under a scroll content rect. If the request fails, it
 * falls back to a bundled PrivacyPolicy text resource and shows an error line. Close raises
 * onClosed, sets the marker, unparents the event system and destroys this object; pressing Escape
 * also calls Close. The static onShow and onClosed events let other scripts react to the screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MIVEFEN
{

	namespace Other
	{
		namespace Info
		{
			public class PrivacyPolicy : MonoBehaviour
			{
				/// <summary>
				/// These inspector decorations belong to the persistent field below; when that
				/// field is true, Awake keeps the object across scene loads.
				/// </summary>
				[Header("Privacy policy plugin By Sample Studio")]

				[Header("Version 1.2.4")]
				[Header("made in Unity 4.7.2f1")]
				[Space(30)]
				public bool persistent;
				private bool doneGenerating;
				public Text initialTextObject;
				public Text errorTextObject;
				public Button startButton;
				public Scrollbar progressBar;
				public RectTransform contentRect;
				public StoppableScroll stoppableScroll;
				public GameObject paragraphPrefab;
				public Scrollbar scroll;
				/// <summary>
				/// Sum of the sizeDelta heights added by ParseData, e.g. paragraphs of 120 and 80
				/// give 200.
				/// </summary>
				private float sumHeight;

				public GameObject eventSystem;
				public Vector2 scrollRectSize;
				public Vector2 scrollrectPosition;
				private RectTransform[] paragraphsObjs;

				private string textErrorConnection = "No internet connection.";
				private string textErrorUnexpected = "Unexpected error occurred.";

				public float[] sizes;
				public int currentMin;
				public int currentMax;

				private string url = "http://content.example/privacy_policy.txt";

				/// <summary>
				/// PlayerPrefs key whose nonzero int records that the policy was closed; its text
				/// is used as it stands.
				/// </summary>
				private string playerPrefsMarker = "smigielko";

				public static event Action<bool> onClosed;
				public static event Action<bool> onShow;


				private void  Awake ()
				{
					if (persistent) {
						DontDestroyOnLoad (gameObject);
					}

 
					// Skips the screen when the marker is set, but still goes through Close so
					// onClosed fires and waiting listeners are released.
					if (CheckPrefs ()) {
						Close ();
						return;
					}
				}

				public void Close ()
				{
					if (onClosed != null) {
						onClosed (true);
					}

					SetPrefs ();
					if (eventSystem == null) {
						EventSystem system = gameObject.transform.GetComponentInChildren<EventSystem> ();

						if (system != null) {
							eventSystem = system.gameObject;
						}
					}

					if (eventSystem == null) {
						Debug.Log ("[PrivacyPolicy] Cannot get eventSystem!");
					} else {
						// Unparenting to the scene root keeps the event system alive when this
						// object is destroyed just below.
						eventSystem.transform.SetParent (null);
					}
					Destroy (gameObject);
				}


				public void Show ()
				{
					if (onShow != null) {
						onShow (true);
					}
					// onShow has already fired by this point, so listeners see a show event even
					// when the marker makes Show close at once.
					if (CheckPrefs ()) {
						Close ();
						return;
					}

					startButton.gameObject.SetActive (false);

					// This first request only tests reachability. On success DownloadData requests
					// the same URL again, so a reachable server is fetched twice.
					StartCoroutine (CheckConnection (delegate (bool connection) {
						if (connection) {
							DownloadData ();
						} else {
							errorTextObject.gameObject.SetActive (true);
							initialTextObject.gameObject.SetActive (false);

							// Offline fallback: the bundled resource is parsed and shown along
							// with the connection error text. If the resource is missing,
							// data.text throws.
							TextAsset data = (TextAsset)Resources.Load ("PrivacyPolicy");
							string textFile = data.text;

							ParseData (textFile);
							scroll.gameObject.SetActive (true);
							errorTextObject.text = textErrorConnection;
							Debug.Log ("[PrivacyPolicy] : Error: " + textErrorConnection);
						}
					}));
				}


				private bool CheckPrefs ()
				{
					// PlayerPrefs.GetInt returns 0 for an absent key, so only a stored nonzero
					// value counts as already closed.
					if (PlayerPrefs.GetInt (playerPrefsMarker) != 0)
						return true;

					return false;
				}


				private void SetPrefs ()
				{
					PlayerPrefs.SetInt (playerPrefsMarker, 1);
					// Saved straight away so the marker reaches disk without waiting for the
					// application to quit.
					PlayerPrefs.Save ();
				}

				IEnumerator CheckConnection (Action<bool> callback)
				{
					WWW www = new WWW (url);
					yield return www; 
					// Any WWW error counts as no connection, and the downloaded body is discarded
					// either way.
					if (www.error != null) {
						callback (false);
					} else {
						callback (true);
					}
					www.Dispose ();
				}

				private void DownloadData ()
				{
					StartCoroutine (Download (delegate(string data, bool error) {
						if (!error) {
							ParseData (data);
							scroll.gameObject.SetActive (true);
						} else {
							errorTextObject.gameObject.SetActive (true);
							initialTextObject.gameObject.SetActive (false);

							TextAsset dataText = (TextAsset)Resources.Load ("PrivacyPolicy");
							string textFile = dataText.text;

							ParseData (textFile);
							scroll.gameObject.SetActive (true);
							errorTextObject.text = textErrorUnexpected;
							Debug.Log ("[PrivacyPolicy] : Error: " + textErrorUnexpected);
						}
					}));
				}

				private IEnumerator Download (Action<string, bool> callback)
				{
					WWW www = new WWW (url);

					progressBar.gameObject.SetActive (true);
					startButton.gameObject.SetActive (false);
					initialTextObject.gameObject.SetActive (false);
					// Polls once per frame and clamps progress to 0..1 for the scrollbar size, so
					// a progress of 0.4 fills 40% of the bar.
					while (!www.isDone) {
						progressBar.size = (Mathf.Clamp01 (www.progress));
						yield return null;
					}

					progressBar.gameObject.SetActive (false);

					// On error, the error text is passed as the data with the flag set;
					// DownloadData ignores that text and loads the bundled copy instead.
					if (!string.IsNullOrEmpty (www.error)) {
						Debug.LogError ("[PrivacyPolicy] : error : " + www.error);
						callback (www.error, true);
					} else {
						callback (www.text, false);
					}
					www.Dispose ();

				}

				private void ParseData (string dataToParse)
				{
					Debug.Log (dataToParse.Length);

					// Paragraphs split only on a blank line with Windows line endings:
					// "A\r\n\r\nB" gives two paragraphs, while "A\n\nB" stays one.
					string[] paragraphsStrings = dataToParse.Split (new string[] { "\r\n\r\n" }, StringSplitOptions.None);


					paragraphsObjs = new RectTransform[paragraphsStrings.Length];
					Debug.LogError (paragraphsObjs.Length);
					sizes = new float[paragraphsStrings.Length];

					contentRect.gameObject.SetActive (true);

					for (int i = 0; i < paragraphsStrings.Length; i++) {
						GameObject parObj = Instantiate (paragraphPrefab);
						Text text = parObj.GetComponent<Text> ();
						text.text = paragraphsStrings [i];

						parObj.transform.SetParent (contentRect, false);
						// Forcing a canvas update after parenting gives layout components a chance
						// to size the new Text before its height is read below.
						Canvas.ForceUpdateCanvases ();

						paragraphsObjs [i] = parObj.GetComponent<RectTransform> ();
						if (paragraphsObjs [i] == null)
							Debug.Log ("null" + i);
						sizes [i] = parObj.GetComponent<RectTransform> ().sizeDelta.y;
						sumHeight += sizes [i];
					}
					Canvas.ForceUpdateCanvases ();
					Vector2 fixscroll = contentRect.anchoredPosition;

					// Moves the content down by half its height, so a content rect 2000 units tall
					// at y 0 moves to y -1000.
					fixscroll.y -= contentRect.sizeDelta.y / 2;

					contentRect.anchoredPosition = fixscroll;

					doneGenerating = true;
				}

				private void Update ()
				{
					if (Input.GetKeyDown (KeyCode.Escape)) {
						Close ();
					}

				}
			}
		}
	}
}
