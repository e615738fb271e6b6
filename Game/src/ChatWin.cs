/*
 * Runs the chat window. Start binds the emoji picker, message list, input field and send button,
 * then slides the container in from x = -500. Messages live in the controller's talkList.
 * SetContent hands their count to the looping scroll rect, and OnShow fills each recycled row from
 * that list. Sending goes to the server through the avatar's entity call. Clicking the mask slides
 * the panel back out and destroys the window.
 */
using UnityEngine;
using UI.Controller;
using UnityEngine.UI;
using System;
using System.Linq;
using DG;
using DG.Tweening;
using SLua;
public class ChatWin : WinMonoBase
{
	private UI.Controller.ControllerBase controller;

	private ChatWinController ctrl;
	private Transform root;
	private Button closeBtn;
	private ButtonListener mask;
	private Avatar avatar;

	private GridCellMgr emojiGridMgr;
	private ButtonListener emojiBtn;
	private GameObject emojiPanel;

	private string wName = "ChatWin";

	private ButtonListener sendBtn;

	private LoopVerticalScrollRect loopRect;

	private Transform grid;
	private ButtonListener maskBtn;

	private InputField inputText;

	private ITweenPosition iTweenPos;
	/// <summary>
	/// True while the slide-in or slide-out tween runs; OnClickMask ignores clicks then, so a
	/// second tween cannot start on top of the first.
	/// </summary>
	private bool isAnimated;

	public ChatWin (string sname) : base (sname)
	{
	}

	void CloseWin (GameObject go, int i, string s)
	{
		UIManager.DestroyWin (wName, false);
	}

	void OnClickEmojiBtn (GameObject go, int i, string s)
	{
		// "[笑哈哈]"
		Debug.LogError ("emoji id = " + i);
		// The id here is the 1-based number bound in OnShowItem, so clicking the cell showing
		// Input/3 reads EmojiConfig row "3" and appends that name in square brackets to the input.
		string emojiName = (string)Utils.Singleton<SluaConfigMgr>.Instance ().GetLuaTableValue ("EmojiConfig", i.ToString (), "name");
		inputText.text += ("[" + emojiName + "]");
	}

	public void OnShowItem (GameObject go, int i, int realidx)
	{
		Image icon = go.transform.Find ("img").GetComponent<Image> ();
		// Grid cells are 0-based but sprite names and config keys start at 1: cell 0 loads Input/1
		// and binds click id 1.
		i = i + 1;
		Sprite spr = Resources.Load<Sprite>("Input/"+i);
		icon.sprite = spr;
		icon.transform.GetComponent<ButtonListener> ().BindClick (OnClickEmojiBtn,i);
	}

	public void OnClickEmojiPanel (GameObject go, int i, string s)
	{
		emojiPanel.SetActive (!emojiPanel.activeSelf);
	}

	void OnMoveUpdate (GameObject go)
	{
		if (go == null || go.transform == null) {
			return;
		}
		// Destroys the window as soon as the container reaches x = -500, the slide-out target set
		// in OnClickMask, without waiting for the finish callback.
		if (go.transform.localPosition.x <= -500) {
			UIManager.DestroyWin (wName, false);
			isAnimated = false;
		}
	}

	void OnMoveEnd (GameObject go)
	{
		UIManager.DestroyWin (wName, false);
		isAnimated = false;
	}

	void OnMoveInEnd (GameObject go) {
		isAnimated = false;
	}

	void OnClickMask (GameObject go, int i, string s)
	{
		if (isAnimated) {
			return;
		}
		if (iTweenPos == null || iTweenPos.transform == null) {
			return;
		}
		iTweenPos.from = new Vector3 (0, 0, 0);
		iTweenPos.to = new Vector3 (-500, 0, 0);
		// One ITweenPosition drives both slides, so its endpoints and callbacks are overwritten
		// here to move from 0 to -500 and close the window.
		iTweenPos.SetOnUpdate (OnMoveUpdate);
		iTweenPos.onFinished = OnMoveEnd;
		iTweenPos.PlayDefinedCurve ();
		isAnimated = true;
	}

	void AutoBind ()
	{
		emojiGridMgr = root.Find ("Container/bg/emojipanel/Scroll/Content").GetComponent<GridCellMgr> ();		
		emojiGridMgr.Init (60, OnShowItem);

		emojiBtn = root.Find ("Container/bg/emojipanelbtn").GetComponent<ButtonListener> ();
		emojiBtn.BindClick (OnClickEmojiPanel);

		emojiPanel = root.Find ("Container/bg/emojipanel").gameObject;
		emojiPanel.SetActive (false);

		maskBtn = root.Find ("mask").GetComponent<ButtonListener> ();
		iTweenPos = root.Find ("Container").GetComponent<ITweenPosition> ();
		maskBtn.BindClick (OnClickMask, 0, "");


		loopRect = root.Find ("Container/bg/Scroll").GetComponent<LoopVerticalScrollRect>();

		inputText = root.Find ("Container/bg/Input").GetComponent<InputField> ();
		sendBtn = root.Find ("Container/bg/sendbtn").GetComponent<ButtonListener> ();

		sendBtn.BindClick (OnClickSendBtn);
		SetContent ();

		// The slide-in starts at x = -500, where the slide-out ends, and OnMoveInEnd clears
		// isAnimated when it finishes.
		iTweenPos.from = new Vector3 (-500, 0, 0);
		iTweenPos.to = new Vector3 (0, 0, 0);
		iTweenPos.onFinished = OnMoveInEnd;
		iTweenPos.PlayDefinedCurve ();
		isAnimated = true;
	}

	void OnClickSendBtn (GameObject go, int i, string s)
	{
		if (inputText.text != "") {
			avatar.baseEntityCall.CS_onClientTalk (inputText.text);
			inputText.text = "";
		}
	}

	public void OnShow(Transform t, int idx)
	{
		Debug.LogError("OnShow=="+idx);
		// The row index comes from the RenderItem on the recycled row, not from idx, and indexes
		// talkList directly, so it must stay below the count given to SetTotalCount.
		int index= RenderItem.Get(t.gameObject).Index;
		KBEngine.TALK_INFO msg = ctrl.talkList.values[index];

		Transform other = t.Find("Other");
		Transform mine = t.Find("Mine");

		// Messages whose flag equals the player's dbid use the Mine layout and all others use
		// Other; every row holds both halves, so each reuse hides one and shows the other.
		if(msg.flag == avatar.dbid.Num)
		{
			other.transform.gameObject.SetActive(false);
			mine.transform.gameObject.SetActive(true);

			Debug.LogError ("我方对话");
			t.Find("Mine/name").GetComponent<Text> ().text = msg.name;
			t.Find("Mine/content").GetComponent<Text> ().text = msg.content;
			Image icon = t.Find("Mine/headbg/icon").GetComponent<Image>();
			Sprite spr = Resources.Load<Sprite>("headicon/"+msg.headId);
			icon.sprite = spr;
		}
		else
		{
			Debug.LogError ("其他对话");
			other.transform.gameObject.SetActive(true);
			mine.transform.gameObject.SetActive(false);
			t.Find("Other/name").GetComponent<Text> ().text = msg.name;
			t.Find("Other/content").GetComponent<Text> ().text = msg.content;
			Image icon = t.Find("Other/headbg/icon").GetComponent<Image>();
			Sprite spr = Resources.Load<Sprite>("headicon/"+msg.headId);
			icon.sprite = spr;
		}
	}

	public void UpdateContent()
	{
		SetContent ();
	}

	void SetContent()
	{
		// Returns quietly when the scroll rect is not bound or was destroyed, since the controller
		// calls UpdateContent whenever a message arrives while chatWin is set.
		if (loopRect == null || loopRect.transform == null) {
			return;
		}
		loopRect.onShow = OnShow;
		// The list is sorted ascending by time, so refilling from the end keeps the newest
		// messages in view.
		loopRect.SetTotalCount(ctrl.talkList.values.Count);
		loopRect.LoopRefillCellsFromEnd ();
	}

	void InstallEvent ()
	{

	}

	void UnInstallEvent ()
	{

	}

	private void InitSetting ()
	{
		controller = UIManager.GetWinController ("ChatWin");
		ctrl = (ChatWinController)controller;
		ctrl.chatWin = this;
		root = controller.winObject.transform;
		avatar = (Avatar)KBEngine.KBEngineApp.app.player ();
	}

	public override void Start ()
	{
		InitSetting ();
		AutoBind ();
		InstallEvent ();
	}

	public override void OnDestroy ()
	{
		UnInstallEvent ();
	}

	public override void OnEnable ()
	{
	}

	public override void OnDisable ()
	{
	}

}
