/*
 * Runs one round of a word-joining puzzle: a level file of MAX comma-separated pairs is split into
 * left and right halves, which are shuffled separately and laid out in two columns, while the
 * joined words sit in three result rows above. Update turns a press on one half and a drag onto a
 * free half in the other column into a line, and CheckResult then tests the joined text against
 * the level's words. The number of matched pairs, lrColorIndex, also selects the line renderer in
 * use, so each match keeps its line and the next drag draws with the next renderer. A one-second
 * countdown, popups scaled in with DOTween, level progress saved through Common and interstitial
 * pacing wrap around this loop.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using DG.Tweening.Core;

public class GameScene : MonoBehaviour 
{

	public GameObject frameResultPrefab;
	public GameObject frameLeftPrefab;
	public GameObject frameRightPrefab;
	public GameObject framePressedPrefab;
	public GameObject frameAlertPrefab;
	public GameObject frameBgPrefab;
	public GameObject frameGSSPrefab;
	public GameObject frameGOPrefab;

	public GameObject nodeLeftPrefab;
	public GameObject nodeRightPrefab;
	public GameObject nodePressedPrefab;
	public GameObject lrGroup;
	/// <summary>
	/// One renderer per child of lrGroup, indexed by lrColorIndex; Start colors renderer i from
	/// Common.lrColors[i], so that array needs at least as many entries as lrGroup has children.
	/// </summary>
	LineRenderer[] lineRenderers;
	public TextAsset textAsset;

	/// <summary>
	/// Rows 0–2 hold result frames and rows 3 to ROW-1 hold playable halves, so pair slot j always
	/// lives in grid row j + 3.
	/// </summary>
	Vector2[,] gPosArr;
	GameObject[,] instArr;

	/// <summary>
	/// Counts matched pairs and selects the renderer for the current drag; reaching MAX ends the
	/// round.
	/// </summary>
	int lrColorIndex;
	/// <summary>
	/// Set to true for each half already used in a match, indexed by slot 0..MAX-1; presses and
	/// drop targets on marked halves are ignored.
	/// </summary>
	bool[] leftContact;
	bool[] rightContact;
	WInfo[] wInfos;

	bool isLeft;
	int ROW = 9;
	int COL = 2;
	int count;
	/// <summary>
	/// Slot where the current drag started, or -1 when no drag is active.
	/// </summary>
	int firstIndex = -1;
	int lastTouchIndex = -1;
	float gSC = 1f;
	Vector2 firstPos;
	Rect[] rightRects;
	Rect[] leftRects;
	Vector2 centerPos;
	/// <summary>
	/// Grid rows (not slots) of the halves currently shown pressed, or -1; CheckResult and
	/// ResetSprite read them.
	/// </summary>
	int lastLeftRow = -1;
	int lastRightRow = -1;
	int MAX = 6;
	float lineWidth = 1f;
	int MAX_TIME = 40;
	int timeCount;
	bool gameEnded = false;
	bool touchAllowed = true;
	GameObject currBgInst;
	GameObject currFrameInst;
	public static GameScene Inst;

	void Awake()
	{
		// Orthographic size is half the view height in world units, so Screen.height / 100 / 2
		// makes one world unit span 100 screen pixels.
		Application.targetFrameRate = 60;
		Camera.main.orthographicSize = Screen.height / 100f / 2;
		if (Inst == null)
		{
			Inst = this;
		}
		else if(Inst != this)
		{
			Destroy(gameObject);
		}
	}
	void Start () 
	{
		centerPos = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2f, Screen.height / 2f));

		leftContact = new bool[MAX];
		rightContact = new bool[MAX];
		for (int i = 0; i < MAX; i++)
		{
			leftContact[i] = false;
			rightContact[i] = false;
		}

		wInfos = new WInfo[MAX];
		// The saved level is zero-based: it names the resource file directly and is shown one
		// higher. The file must hold exactly MAX lines, because FillInfo writes one WInfo per line
		// into an array of MAX and the loops below read all MAX.
		int currLevel = Common.GetInt(Common.KEY_CURR_LEVEL);
		List<string> lst = GetLevelInfo ("Data/level_" + currLevel);
		GameFace.Inst.SetLevel(currLevel + 1);
		FillInfo (wInfos, lst);
		for (int i = 0; i < wInfos.Length; i++) {
			Debug.Log (wInfos [i].lastW);
		}

		rightRects = new Rect[MAX];
		leftRects = new Rect[MAX];

		//data initilize
		gPosArr = GetPos (ROW, COL, ref gSC);
		instArr = new GameObject[ROW, COL];

		//0->>2
		int lstIndex = 0;
		// Each result row shows two joined words, so the three rows take wInfos 0..5 in order,
		// with lstIndex stepping by two per row.
		for (int i = 0; i < 3; i++) {
			instArr[i, 0] = InstGO (frameResultPrefab, gPosArr[i, 0], gSC);
			instArr[i, 1] = InstGO (frameResultPrefab, gPosArr[i, 1], gSC); 

			//set txt for child
			SetTxtForChild (instArr [i, 0], wInfos[lstIndex].lastW);
			SetTxtForChild (instArr [i, 1], wInfos[lstIndex + 1].lastW);
			lstIndex += 2;
		}
		//frame left & right
		for (int i = 3; i < ROW; i++) {
			instArr[i, 0] = InstGO (frameLeftPrefab, gPosArr[i, 0], gSC);
			instArr[i, 1] = InstGO (frameRightPrefab, gPosArr[i, 1], gSC);

			// The names let Update's raycast recover side and slot; the rects are the drop areas
			// for TouchNodeLeft and TouchNodeRight.
			int j = i - 3;
			//set name
			SetContactName (instArr [i, 0], "node_left_" + j);
			SetContactName (instArr [i, 1], "node_right_" + j);

			//set txt
			SetTxt (instArr [i, 0], wInfos[j].leftW);
			SetTxt (instArr [i, 1], wInfos[j ].rightW);

			//set Rect
			leftRects[j] = GetRect (instArr [i, 0]);
			rightRects[j] = GetRect (instArr [i, 1]);
		}
		
		//line renderer
		lineWidth = 0.2f * (Screen.width / 750f);
		lineRenderers = new LineRenderer[lrGroup.transform.childCount];
		for (int i = 0; i < lrGroup.transform.childCount; i++) {
			lineRenderers[i] = lrGroup.transform.GetChild(i).GetComponent<LineRenderer> ();
			lineRenderers [i].startWidth = lineWidth;
			lineRenderers [i].endWidth = lineWidth;
			lineRenderers [i].startColor = Common.lrColors [i];
			lineRenderers [i].endColor = Common.lrColors [i];
			// Lines sort above the cells but below the result text, which SetTxtForChild places at
			// 3 * CELL_ZORDER.
			lineRenderers[i].sortingOrder = 2 * Common.CELL_ZORDER;
		}

		timeCount = MAX_TIME;
		StartCoroutine (CountDown (1f));

		//Ads
		Common.ShowBanner();
		AdsPrepare();

	}
	void AdsPrepare()
	{
		// Ads are created only while the persisted interstitial counter is 0, which ShowAds
		// restores right after it shows one.
		if(Common.GetInt(Common.KEY_ADS_SHOW_COUNT) == 0)
		{
			Common.CreateAds();
		}
	}
	/// <summary>
	/// Decrements timeCount after each wait until gameEnded is set. At zero the display shows 0,
	/// and GameOver starts only if pairs remain; GameOver guards against repeated starts itself.
	/// </summary>
	IEnumerator CountDown(float waitTime)
	{
		while (!gameEnded)
		{
			yield return new WaitForSeconds(waitTime);
			timeCount--;
         
			if(timeCount <= 0)
			{
				GameFace.Inst.TimeUpdate(0);
				if(lrColorIndex < MAX)
				{
					StartCoroutine(GameOver(0.2f));
				}
			}else{
				GameFace.Inst.TimeUpdate(timeCount);
			}
		}
	}
	/// <summary>
	/// Builds level files from textAsset, one "left,right" pair per line. After shuffling, it
	/// greedily gathers groups of MAX in which no left half joined to another chosen pair's right
	/// half forms any source word. Each full group becomes Assets/Resources/Data/level_N.txt; it
	/// stops at the first group that cannot be filled, or after 600 rounds.
	/// </summary>
	void SaveLevels()
	{
		List<string> allLst = new List<string>();
		List<string> lst = ReadAllLines(textAsset);

		for (int i = 0; i < lst.Count; i++) {
			string[] s = lst [i].Split (',');
			allLst.Add (s [0] + s [1]);
		}

		ShuffleLst (lst);

		bool b = true;
		int levelIndex = 0;
		int runCount = 0;
		while(b)
		{
			List<string> outLst = new List<string> ();
			int count = 0;
			bool isStop = false;
			while (!isStop) {
				// An accepted pair is removed, so the same index then points at the next pair;
				// count advances only past rejected pairs.
				string[] s = lst [count].Split (',');
				bool isAllow = true;
				for (int i = 0; i < outLst.Count; i++) {
					string[] ss = outLst [i].Split (',');
					// Example: with "A,B" already chosen, candidate "C,D" is rejected if "CB" or
					// "AD" appears in allLst.
					string str0 = s [0] + ss [1];
					string str1 = ss [0] + s [1];
					if (IsInLst (str0, allLst) || IsInLst (str1, allLst)) {
						isAllow = false;
						break;
					}
				}
				if (isAllow) {
					outLst.Add (lst [count]);
					lst.RemoveAt (count);
				} else {
					count++;
				}

				// Stops when the group is full or every remaining pair has been rejected.
				if (outLst.Count == MAX || lst.Count == count) {
					isStop = true;
				}
			}
			if (outLst.Count == MAX) {
				StreamWriter sw = new StreamWriter ("Assets/Resources/Data/level_"+ levelIndex + ".txt", false);
				for (int j = 0; j < outLst.Count; j++) {
					// The last line gets no newline, because the readers split on '\n' and a
					// trailing one would add an empty line with no second field for FillInfo.
					if (j < outLst.Count - 1) {
						sw.WriteLine (outLst [j]);
					} else {
						sw.Write (outLst [j]);
					}
				}
				sw.Close ();
				levelIndex++;
			}else{
				b = false;
			}
			runCount++;
			if(runCount > 600)
			{
				Debug.Log("Breaked.");
				break;
			}
		}
	}
	bool IsInLst(string s, List<string> lst)
	{
		bool b = false;
		for (int i = 0; i < lst.Count; i++) {
			if (s == lst [i]) {
				b = true;
				break;
			}
		}
		return b;
	}
	void SetTxtForChild(GameObject inst, string _s)
	{
		// ShowTxt later finds this cell by matching child 0's text and activates child 0 to reveal
		// the word.
		inst.transform.GetChild(0).transform.GetComponentInChildren<TMPro.TextMeshPro>().text = _s;
		inst.transform.GetChild(0).GetComponentInChildren<TMPro.TextMeshPro>().sortingOrder = 3 * Common.CELL_ZORDER;
	}
	/// <summary>
	/// Left and right halves are shuffled independently, so slot i usually holds unrelated halves.
	/// Each WInfo gets slot i's shuffled left half, its shuffled right half and the i-th unshuffled
	/// joined word.
	/// </summary>
	void FillInfo(WInfo[] _wInfo, List<string> lst)
	{
		List<string> mergeLst = new List<string> ();
		List<string> leftLst = new List<string> ();
		List<string> rightLst = new List<string> ();
		for (int i = 0; i < lst.Count; i++) {
			string[] s = lst [i].Split (',');
			leftLst.Add (s [0]);
			rightLst.Add (s [1]);

			mergeLst.Add (s[0] + s [1]);
		}

		ShuffleLst (leftLst);
		ShuffleLst (rightLst);

		for (int i = 0; i < lst.Count; i++) {
			_wInfo[i] = new WInfo (leftLst [i], rightLst [i], mergeLst [i]);
		}
	}
	/// <summary>
	/// Makes about three quarters of Count random swaps: with 6 items, i runs from 0 to 4, giving
	/// five swaps. The two indices may coincide, and the order can come out unchanged; an empty
	/// list does nothing.
	/// </summary>
	void ShuffleLst(List<string> lst)
	{
		//打乱List序列
		for(int i = 0; i < lst.Count * 0.75f; i++){
			int index0 = RndInt (0, lst.Count);
			int index1 = RndInt (0, lst.Count);
			string tmp = lst [index0];
			lst [index0] = lst [index1];
			lst [index1] = tmp;
		}
	}
	int RndInt(int start, int end)
	{
		return Random.Range (start, end);
	}
	void SetContactName(GameObject inst, string _name)
	{
		TxtContact txtScr = inst.GetComponent<TxtContact> ();
		txtScr.SetContactName (_name);
	}
	void SetTxt(GameObject inst, string _txt)
	{
		TxtContact txtScr = inst.GetComponent<TxtContact> ();
		txtScr.SetTxt (_txt);
	}
	Rect GetRect(GameObject inst)
	{
		TxtContact txtScr = inst.GetComponent<TxtContact> ();
		return txtScr.GetRect ();
	}
	/// <summary>
	/// A press starts a drag only on an unused half. While dragging, every third frame redraws the
	/// line to the pointer and tests the opposite column; entering an unused half snaps the line to
	/// its node, locks input and checks the pair. Releasing earlier clears the line and the pressed
	/// sprite.
	/// </summary>
	void Update () 
	{
		if(touchAllowed)
		{

			if (Input.GetMouseButtonDown (0)) {
				
				RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
				if (hit) {
					// Collider names must follow node_<side>_<slot>, the format passed to
					// SetContactName; any other name breaks the index or the parse.
					string[] s = hit.transform.name.Split ('_');
					int index = int.Parse (s [2]);
					if (s[1] == "left") {
						if (!leftContact [index]) {
							firstIndex = index;
							isLeft = true;
							firstPos = instArr [firstIndex + 3, 0].GetComponent<TxtContact> ().GetPos ();
							SetPressSprite (firstIndex + 3, true);
							lastLeftRow = firstIndex + 3;
							Common.ClickSound ();
						}
					} else {
						if (!rightContact [index]) {
							firstIndex = index;
							isLeft = false;
							firstPos = instArr [firstIndex + 3, 1].GetComponent<TxtContact> ().GetPos ();
							SetPressSprite (firstIndex + 3, false);
							lastRightRow = firstIndex + 3;
							Common.ClickSound ();
						}
					}
				} 
			}
			if (firstIndex > -1) {
				count++;
				if (count >= 3) {
					Vector2 pos1 = Camera.main.ScreenToWorldPoint (Input.mousePosition);
					DrawLR (firstPos, pos1);
					count = 0;
					if (isLeft) {
						// The rects are tested against the raw screen-space mouse position, so
						// TxtContact's rects must be in screen pixels.
						int index = TouchNodeRight (Input.mousePosition);
						if (index > -1) {
							Common.ClickSound ();
							SetPressSprite (index + 3, false);
                            
							// The end point is the target frame's node (child 0), so a finished
							// line runs node to node rather than to the pointer.
							Vector2 pos = instArr [index + 3, 1].transform.GetChild (0).transform.position;
							DrawLR (firstPos, pos);
							// With touchAllowed false, Update skips everything, including the
							// mouse-up branch; the popup coroutines later clear the drag state.
							touchAllowed = false;
							lastRightRow = index + 3;
							CheckResult ();
						}
					} else {
						int index = TouchNodeLeft (Input.mousePosition);
						if (index > -1) {
							Common.ClickSound ();
							SetPressSprite (index + 3, true);
							Vector2 pos = instArr [index + 3, 0].transform.GetChild (0).transform.position;
							DrawLR (firstPos, pos);
							touchAllowed = false;
							lastLeftRow = index + 3;
							CheckResult ();
						}
					}

				}

				if (Input.GetMouseButtonUp (0)) {
					count = 0;
					firstIndex = -1;
					ResetLR ();
					ResetSprite();
				}
			}
		}
	}
	/// <summary>
	/// Joins the text under child 1 of the pressed left frame and then the pressed right frame,
	/// always in that order whichever side the drag began on. A hit marks both slots used, fades
	/// the line to alpha 170 and advances lrColorIndex so the line stays; a miss shows the wrong
	/// popup.
	/// </summary>
	void CheckResult()
	{
		string s0 = instArr [lastLeftRow, 0].transform.GetChild (1).transform.GetComponentInChildren<TMPro.TextMeshPro>().text;
		string s1 = instArr [lastRightRow, 1].transform.GetChild (1).transform.GetComponentInChildren<TMPro.TextMeshPro>().text;
		string s2 = s0 + s1;
		int index = -1;
		// Any of the level's words counts as a match, so the slots play no part, only the text.
		for (int i = 0; i < wInfos.Length; i++) { 
			if (s2 == wInfos [i].lastW) {
				index = i;
				break;
			}
		}

		if (index > -1) {
			leftContact [lastLeftRow - 3] = true;
			rightContact [lastRightRow - 3] = true;

			//line color transparency
			Color32 color0 = Common.lrColors [lrColorIndex];
			color0.a = 170;
			lineRenderers [lrColorIndex].startColor = color0;
			lineRenderers [lrColorIndex].endColor = color0;

			lrColorIndex++;
			// On the last match, gameEnded stops the countdown and keeps ResetPars from reopening
			// input; the word is revealed and the completion panel appears after 1.5 s.
			if (lrColorIndex == MAX) {				
				Debug.Log ("Game Finished.");
				gameEnded = true;
				StartCoroutine (ShowTxt (1.5f, s2));
				StartCoroutine (FrameSS (1.5f));
			}else{
				StartCoroutine (Success (0.5f, s2));
			}
		} else {
			StartCoroutine (Reset (0.5f, s2));
		}
	}
	/// <summary>
	/// Raises the max reached level only when the level just played is the highest reached. It
	/// moves the current level on unless it is the last (MAX_LEVEL - 1, zero-based), so the last
	/// level stays current on replay.
	/// </summary>
	IEnumerator FrameSS(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);

		InstFullBg (70);
		GameObject frameSSInst = InstGOWithWidth (frameGSSPrefab, centerPos, 0.05f * Screen.width, 80);
		float sc = (0.9f * Screen.width) / frameSSInst.GetComponent<SpriteRenderer> ().sprite.rect.width;
		float t = 0.3f;

        int currLevel = Common.GetInt(Common.KEY_CURR_LEVEL);
        int maxReachLevel = Common.GetInt(Common.KEY_MAX_REACH_LEVEL);
        if(currLevel == maxReachLevel)
        {
            Common.SetInt(Common.KEY_MAX_REACH_LEVEL, maxReachLevel + 1);
        }
        if (currLevel < Common.MAX_LEVEL - 1) {
            Common.SetInt(Common.KEY_CURR_LEVEL, currLevel + 1);
		}
        GameSS scr = frameSSInst.GetComponent<GameSS> ();
        // currLevel was read before saving, so this shows the finished level, one-based.
        scr.SetTxtLevel("LEVEL " + (currLevel + 1).ToString());
		string allStr = string.Empty;
		// All MAX words are separated by ", " with no trailing separator.
		for (int i = 0; i < MAX; i++) {
			if (i < MAX - 1) {
				allStr = allStr + wInfos [i].lastW + ", ";
			} else {
				allStr += wInfos [i].lastW;
			}
		}
		scr.SetTxtLst (allStr);

		Common.AlertSound ();
		frameSSInst.transform.DOScale (sc, t).SetEase (Ease.OutBack).OnComplete (delegate() {
		});
		StartCoroutine(ShowAds(0.5f));
		Common.HideBanner();
	}
	/// <summary>
	/// Shows the correct-match popup: a background at order 70 and an alert at 80 growing to 85% of
	/// screen width. Once the grow ends, NewTurn and ShowTxt both wait 1.5 s.
	/// </summary>
	IEnumerator Success(float waitTime, string _str)
	{
		yield return new WaitForSeconds (waitTime);
		GameObject bgInst = InstFullBg (70);
		GameObject instAlert = InstGOWithWidth (frameAlertPrefab, centerPos, 0.05f * Screen.width, 80);
		Alert alertScr = instAlert.GetComponent<Alert> ();
		alertScr.SetTMProTxt (_str);
		alertScr.SetRightMark (true);
		float sc = (0.85f * Screen.width) / instAlert.GetComponent<SpriteRenderer> ().sprite.rect.width;

		float t = 0.2f;
		Common.AlertSound ();

		instAlert.transform.DOScale (sc, t).SetEase(Ease.OutBack).OnComplete (delegate() {
			StartCoroutine(NewTurn (1.5f, bgInst, instAlert));
			StartCoroutine(ShowTxt(1.5f, _str));
		});
	}

	/// <summary>
	/// Searches the three result rows, left cell before right, and reveals only the first cell
	/// whose text equals the word.
	/// </summary>
	IEnumerator ShowTxt(float waitTime, string _str)
	{
		yield return new WaitForSeconds (waitTime);
		for (int i = 0; i < 3; i++) {
			string s0 = instArr [i, 0].transform.GetChild (0).transform.GetComponentInChildren<TMPro.TextMeshPro>().text;
			string s1 = instArr [i, 1].transform.GetChild (0).transform.GetComponentInChildren<TMPro.TextMeshPro>().text;
			if (_str == s0) {
				instArr [i, 0].transform.GetChild (0).gameObject.SetActive (true);
				break;
			}
			if (_str == s1) {
				instArr [i, 1].transform.GetChild (0).gameObject.SetActive (true);
				break;
			}
		}
	}

	/// <summary>
	/// Neither ResetLR nor ResetSprite runs here, so the matched line and pressed frames remain;
	/// ResetPars sets the row indexes to -1 so they are never reverted.
	/// </summary>
	IEnumerator NewTurn(float waitTime, GameObject _bgGo, GameObject _go)
	{
		yield return new WaitForSeconds (waitTime);
		ResetPars ();
		Common.AlertDisappearSound ();
		Destroy (_bgGo);
		ZoomOut (_go, 0.3f);
	}
	/// <summary>
	/// Shrinks the object back to 5% of screen width, the size popups start at, then destroys it
	/// when the tween completes.
	/// </summary>
	void ZoomOut(GameObject _go, float time)
	{		
		float sc = (0.05f * Screen.width) / _go.GetComponent<SpriteRenderer> ().sprite.rect.width;
		_go.transform.DOScale (sc, time).SetEase(Ease.InBack).OnComplete (delegate() {
			Destroy (_go);
		});
	}
	/// <summary>
	/// Stretches the background over the screen, scaling each axis by screen pixels over sprite
	/// pixels.
	/// </summary>
	GameObject InstFullBg(int zOrder)
	{
		GameObject bg = Instantiate (frameBgPrefab, centerPos, Quaternion.identity);
		bg.GetComponent<SpriteRenderer>().sortingOrder = zOrder;
		float sc0 = Screen.width / bg.GetComponent<SpriteRenderer> ().sprite.rect.width;
		float sc1 = Screen.height / bg.GetComponent<SpriteRenderer> ().sprite.rect.height;
		bg.transform.localScale = new Vector2 (sc0, sc1);
		return bg;
	}
	/// <summary>
	/// Unlike Success, the sound plays after the grow, and Disappear then clears the line, restores
	/// the sprites and reopens input.
	/// </summary>
	IEnumerator Reset(float waitTime, string _str)
	{
		yield return new WaitForSeconds (waitTime);
		GameObject bgInst = InstFullBg (70);
		GameObject instAlert = InstGOWithWidth (frameAlertPrefab, centerPos, 0.05f * Screen.width, 80);
		Alert alertScr = instAlert.GetComponent<Alert> ();
		alertScr.SetTMProTxt (_str);
		alertScr.SetWrongMark (true);
		float sc = (0.85f * Screen.width) / instAlert.GetComponent<SpriteRenderer> ().sprite.rect.width;
		float t = 0.2f;
		instAlert.transform.DOScale (sc, t).SetEase(Ease.OutBack).OnComplete (delegate() {
			Common.AlertSound ();
			StartCoroutine (Disappear (1.5f, bgInst, instAlert));
		});
	}
	/// <summary>
	/// ResetSprite has to run before ResetPars, because ResetPars sets the row indexes that
	/// ResetSprite uses to find frames to -1.
	/// </summary>
	IEnumerator Disappear(float waitTime, GameObject _bgGo, GameObject _go)
	{
		yield return new WaitForSeconds (waitTime);
		ResetLR ();
		ResetSprite ();
		ResetPars ();
		Common.AlertDisappearSound ();
		Destroy (_bgGo);
		ZoomOut (_go, 0.3f);
	}
	void ResetPars()
	{
		lastLeftRow = -1;
		lastRightRow = -1;
		count = 0;
		firstIndex = -1;
		isLeft = false;
		// Input reopens only while the round is still running.
		touchAllowed = !gameEnded;
	}
	/// <summary>
	/// Each public handler closes the given panel and acts after 0.4 s, just after the 0.3 s
	/// ZoomOut ends.
	/// </summary>
	public void ShowLevels(GameObject _go)
	{
		Common.AlertDisappearSound ();
		ZoomOut (_go, 0.3f);
		StartCoroutine (ShowLevels (0.4f));
	}
	IEnumerator ShowLevels(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		GameFace.Inst.SetCanvasActive (true);
	}
	public void BackHome(GameObject _go)
	{
		Common.AlertDisappearSound ();
		ZoomOut (_go, 0.3f);
		StartCoroutine (BackHome (0.4f));
	}
	IEnumerator BackHome(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		SceneManager.LoadScene ("StartScene");
	}
	public void Retry(GameObject _go)
	{
		ZoomOut (_go, 0.3f);
		StartCoroutine (Retry (0.4f));
	}
	IEnumerator Retry(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		NewGame ();
	}

	/// <summary>
	/// The gameEnded check stops a second run, and also a run for a round finished during the wait.
	/// The panel and background are kept so RewardSuccess can remove them.
	/// </summary>
	IEnumerator GameOver(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		if (!gameEnded) {
			gameEnded = true;
			touchAllowed = false;
			GameObject bgInst = InstFullBg (70);
			GameObject frameGOInst = InstGOWithWidth (frameGOPrefab, centerPos, 0.05f * Screen.width, 80);
            frameGOInst.GetComponent<GameOver>().SetTxtLevel("LEVEL " + (Common.GetInt(Common.KEY_CURR_LEVEL) + 1));
            float sc = (0.9f * Screen.width) / frameGOInst.GetComponent<SpriteRenderer> ().sprite.rect.width;
			float t = 0.3f;
			Common.AlertSound ();
			frameGOInst.transform.DOScale (sc, t).SetEase (Ease.OutBack);

			currBgInst = bgInst;
			currFrameInst = frameGOInst;
			//ADs
			StartCoroutine(ShowAds(0.3f));
			Common.HideBanner();
		}
	}

	#region touch
	/// <summary>
	/// index is a grid row (slot + 3); ResetSprite restores the frame and node sprites from the
	/// left and right prefabs.
	/// </summary>
	void SetPressSprite(int index, bool _isLeft)
	{
		if (_isLeft) {
			//left
			instArr [index, 0].GetComponent<SpriteRenderer>().sprite = framePressedPrefab.GetComponent<SpriteRenderer> ().sprite;
			//set circle
			instArr [index, 0].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = nodePressedPrefab.GetComponent<SpriteRenderer> ().sprite;
		} else {
			//right
			instArr [index, 1].GetComponent<SpriteRenderer> ().sprite = framePressedPrefab.GetComponent<SpriteRenderer> ().sprite;
			//set circle
			instArr [index, 1].transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = nodePressedPrefab.GetComponent<SpriteRenderer> ().sprite;
		}
	}
	/// <summary>
	/// Returns the first unused slot whose rect contains pos, or -1; used slots are skipped even
	/// when they contain pos.
	/// </summary>
	int TouchNodeRight(Vector2 pos)
	{
		int index = -1;
		for (int i = 0; i < MAX; i++) {
			if (rightRects [i].Contains(pos)) {
				if(!rightContact[i])
				{
					index = i;
					break;
				}
			}
		}
		return index;
	}
	int TouchNodeLeft(Vector2 pos)
	{
		int index = -1;
		for (int i = 0; i < MAX; i++) {
			if (leftRects [i].Contains(pos)) {
				if (!leftContact [i]) {
					index = i;
					break;
				}
			}
		}
		return index;
	}
	/// <summary>
	/// DrawLR and ResetLR both act only on renderer lrColorIndex, so lines of earlier matches are
	/// untouched.
	/// </summary>
	void DrawLR(Vector2 pos0, Vector2 pos1)
	{
		lineRenderers[lrColorIndex].positionCount = 2;
		lineRenderers [lrColorIndex].SetPosition (0, pos0);
		lineRenderers [lrColorIndex].SetPosition (1, pos1);
	}
	void ResetLR()
	{
		lineRenderers[lrColorIndex].positionCount = 0;
	}
	/// <summary>
	/// Only rows recorded as pressed are restored, each then set to -1, so a repeat call does
	/// nothing.
	/// </summary>
	void ResetSprite()
	{
		if (lastLeftRow > -1) {
			//left
			instArr [lastLeftRow, 0].GetComponent<SpriteRenderer>().sprite = frameLeftPrefab.GetComponent<SpriteRenderer> ().sprite;
			//set circle
			instArr [lastLeftRow, 0].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = nodeLeftPrefab.GetComponent<SpriteRenderer> ().sprite;

			lastLeftRow = -1;
		}
		if (lastRightRow > -1) {
			//right
			instArr [lastRightRow, 1].GetComponent<SpriteRenderer>().sprite = frameRightPrefab.GetComponent<SpriteRenderer> ().sprite;
			//set circle
			instArr [lastRightRow, 1].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = nodeRightPrefab.GetComponent<SpriteRenderer> ().sprite;

			lastRightRow = -1;
		}
	}
	#endregion

	#region initialize
	/// <summary>
	/// Lays rows out in screen pixels, then converts to world. Width targets 40% of the screen; if
	/// ROW rows exceed 85% of cy, the scale shrinks so a row is cy/(ROW+1.5) tall. Example: a
	/// 750x1334 screen and a 300x100 sprite give oriSC 1, a total of 900 &gt; 884.4, a row height
	/// of 99.1 and a gap of (1040.5 − 891.9)/8 ≈ 18.6.
	/// </summary>
	Vector2[,] GetPos(int row, int col, ref float sc)
	{
		Vector2[,] posArr = new Vector2[row, col];
		//center y
		float cy = 0.78f * Screen.height;
		//width & height
		float widthT = frameLeftPrefab.GetComponent<SpriteRenderer> ().sprite.rect.width;
		float heightT = frameLeftPrefab.GetComponent<SpriteRenderer> ().sprite.rect.height;
		//orignal scale
		float wOnScreen = 0.4f * Screen.width;
		float oriSC = wOnScreen / widthT;

		//total height
		float totalH = heightT * oriSC * row;
		if (totalH > 0.85f * cy) {
			float _h = cy / (row + 1.5f);
			float _sc = _h / heightT;
			sc = _sc;
		} else {
			sc = oriSC;
		}
		//width & height
		float width = sc * widthT;
		float height = sc * heightT;
		//active height
		float h = (cy - row * height) / (row - 1);

		float offsetY = 0.9f * Screen.height - height / 2;
		float offsetX = 0.06f * Screen.width;
		// The margin drops to 1.2% when three frame widths exceed the screen; in the example, 3 ×
		// 297.3 > 750, so offsetX is 9.
		if (Screen.width < 3 * width) {
			offsetX = 0.012f * Screen.width;
		}
		for (int i = 0; i < row; i++) {
			float x0 = offsetX + width / 2;
			float x1 = Screen.width - offsetX - width / 2;	
			posArr [i, 0] = Camera.main.ScreenToWorldPoint (new Vector2 (x0, offsetY));
			posArr [i, 1] = Camera.main.ScreenToWorldPoint (new Vector2 (x1, offsetY));
			offsetY -= (height + h);
		}
		return posArr;
	}
	GameObject InstGO(GameObject _go, Vector2 pos, float sc)
	{
		GameObject inst = Instantiate (_go, pos, Quaternion.identity);
		inst.transform.localScale = new Vector2 (sc, sc);
		return inst;
	}
	/// <summary>
	/// dw in screen pixels over the sprite's pixel width gives the starting scale; popups start at
	/// 5% of screen width and are tweened up.
	/// </summary>
	GameObject InstGOWithWidth(GameObject _go, Vector2 pos, float dw, int zOrder)
	{
		GameObject inst = Instantiate (_go, pos, Quaternion.identity);
		inst.GetComponent<SpriteRenderer> ().sortingOrder = zOrder;
		float sc = dw / inst.GetComponent<SpriteRenderer> ().sprite.rect.width;
		inst.transform.localScale = new Vector2 (sc, sc);
		return inst;
	}
	/// <summary>
	/// Splitting on '\n' and stripping '\r' handles both LF and CRLF files; a trailing newline
	/// still yields an empty final entry.
	/// </summary>
	List<string> ReadAllLines(TextAsset textFile)
	{
		List<string> lst = new List<string> ();
		string[] tmpLst = textFile.text.Split (new char[] { '\n' });
		for (var i = 0; i < tmpLst.Length; i++)
		{
			tmpLst [i] = tmpLst [i].Replace ("\n", string.Empty).Replace ("\r", string.Empty);
			lst.Add (tmpLst [i]);
		}
		return lst;
	}
	/// <summary>
	/// Uses the same splitting, loading from a Resources path given without extension, such as
	/// Data/level_0.
	/// </summary>
	List<string> GetLevelInfo(string fileName)
    {
		List<string> lst = new List<string> ();
		TextAsset textAsset = Resources.Load (fileName) as TextAsset;
		string[] tmpLst = textAsset.text.Split (new char[] { '\n' });
		for (var i = 0; i < tmpLst.Length; i++)
		{
			tmpLst [i] = tmpLst [i].Replace ("\n", string.Empty).Replace ("\r", string.Empty);
			lst.Add (tmpLst [i]);
		}
		return lst;
	}
	#endregion

	#region NewGame
	public void NewGame()
	{
		
		SceneManager.LoadScene ("GameScene");
	}

	#endregion

	#region Redward System
	/// <summary>
	/// After a rewarded grant, removes the game-over overlay and resumes play with extra time.
	/// </summary>
	public void RewardSuccess()
	{		
		ExtraTime (Common.EXTRA_TIME);
		if (currBgInst != null) {
			Destroy (currBgInst);
		}
		if (currFrameInst != null) {
			ZoomOut (currFrameInst, 0.3f);
		}
	}
    public void ExtraTime(int sec)
    {
		// timeCount is set to sec, not increased.
		timeCount = sec;
		gameEnded = false;
		touchAllowed = true;
		Common.ShowBanner();
		AdsPrepare();
		StartCoroutine (CountDown (1f));
    }

    #endregion


    #region Interstitial
    /// <summary>
    /// Every second call shows an interstitial: a stored 1 becomes 2, the ad shows and 0 is stored.
    /// </summary>
    IEnumerator ShowAds(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        int adsShowCount = Common.GetInt(Common.KEY_ADS_SHOW_COUNT);
        adsShowCount++;
        if (adsShowCount == 2)
        {
            Common.ShowAds();
            adsShowCount = 0;
		}
		Common.SetInt (Common.KEY_ADS_SHOW_COUNT, adsShowCount);
    }
    #endregion
}
