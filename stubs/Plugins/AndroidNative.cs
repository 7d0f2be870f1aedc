// Stand-in for Stan's Assets Android Native Plugin (dialogs, message, G+ share result): nothing is shown; the last dialog/message is kept so a test can answer it.
using System;
using UnityEngine;

public enum AndroidDialogResult
{
	POSITIVE,
	NEGATIVE,
}

public class AndroidDialog
{
	public static AndroidDialog last;

	public event Action<AndroidDialogResult> ActionComplete;

	public string title, message, yes, no;

	public static AndroidDialog Create(string title, string message, string yes, string no)
	{
		Debug.Log("AndroidDialog: " + title + " | " + message + " [" + yes + "/" + no + "]");
		last = new AndroidDialog { title = title, message = message, yes = yes, no = no };
		return last;
	}

	// Test/host only: the player picks an answer.
	public void TestAnswer(AndroidDialogResult result)
	{
		ActionComplete?.Invoke(result);
	}
}

public class AndroidMessage
{
	public static AndroidMessage last;

	public event Action OnComplete;

	public string title, message, ok;

	public static AndroidMessage Create(string title, string message, string ok)
	{
		Debug.Log("AndroidMessage: " + title + " | " + message + " [" + ok + "]");
		last = new AndroidMessage { title = title, message = message, ok = ok };
		return last;
	}

	// Test/host only: the player closes the message.
	public void TestClose()
	{
		OnComplete?.Invoke();
	}
}

public class AN_PlusShareResult
{
	public readonly bool isShared;

	public AN_PlusShareResult(bool isShared)
	{
		this.isShared = isShared;
	}
}
