/*
 * Keeps the chat history, merges each server message into it, refreshes the open chat window and
 * forwards the message as a SendBulletScreen event.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Concurrent;

public class ChatWinController : WinController
{
	public ChatWin chatWin;
	public int time;
	public KBEngine.TALK_INFO_LIST talkList = new KBEngine.TALK_INFO_LIST();

	public ChatWinController (string uiName) : base (uiName)
	{
	}

	public void SC_sendTalkResponse(KBEngine.TALK_INFO arg1)
	{
		Debug.LogError("SC_sendTalkResponse:" + arg1.content);
		int isExist = 0;
		// An entry with the same time is replaced rather than added: with times [10, 20], an
		// incoming 20 overwrites the second entry, while 15 is appended and sorted to [10, 15,
		// 20].
		for (int i = 0; i < talkList.values.Count; i++) 
		{
			if(arg1.time == talkList.values[i].time)
			{
				isExist++;
				talkList.values[i] = arg1;
			}
		}
		if (isExist == 0) {
			talkList.values.Add(arg1);
		}
		talkList.values = talkList.values.OrderBy (m => m.time).ToList();

		if (chatWin != null) {
			chatWin.UpdateContent ();
		}

		KBEngine.Event.fireOut ("SendBulletScreen", new object[]{
			arg1
		});
	}



}
