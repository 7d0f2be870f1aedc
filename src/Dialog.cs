using System;
using UnityEngine;

public class Dialog : MonoBehaviour
{
    /// <summary>
    /// Starts as a no-op so it can be invoked without a null check; each Create resets it to a
    /// no-op, so callers set their handler after Create returns.
    /// </summary>
    public Action<bool> OnComplete = delegate(bool a)
    {
    };

    public Dialog() {
    }

    private static Dialog instance = null;

    public static Dialog GetInstance() {
        // The object cast compares the raw reference and bypasses UnityEngine.Object's overloaded
        // equality, so the instance is built once, on the first call.
        if ((object)instance == null)
            instance = new Dialog();
        return instance;
    }

    public static Dialog Create(string title, string message, string yes, string no)
    {
        // Every Create shares this instance, so a second Create before the first dialog ends
        // replaces the pending handler.
        Dialog dialog = Dialog.GetInstance();
        GUIController.instance.OpenPanelDialog(title, message, yes, no);
        dialog.OnComplete = delegate(bool a)
        {
		            return;        };
        return dialog;
    }

    public static Dialog Create(string title, string message)
    {
        Dialog dialog = Dialog.GetInstance();
        // The empty string is passed as the second button label.
        GUIController.instance.OpenPanelDialog(title, message, "OK", string.Empty);
        dialog.OnComplete = delegate(bool a)
        {
		            return;        };
        return dialog;
    }

    public void OnDialogDone()
    {
        // Calls the shared instance's handler rather than this object's, after the panel closes,
        // so a handler may open a follow-up dialog.
        GUIController.instance.ClosePanelDialog();
        instance.OnComplete(true);
    }

    public void OnDialogCancel()
    {
        GUIController.instance.ClosePanelDialog();
        // Passes false to the handler, where OnDialogDone passes true.
        instance.OnComplete(false);
    }
}
