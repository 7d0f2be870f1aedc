using System;
using UnityEngine;

namespace AlleTro
{
    public class Dialog
    {
        public Action<bool> OnComplete = (a) => { };
        
        public static Dialog Create(string title, string message, string yes, string no)
        {
            var dialog = new Dialog();
#if UNITY_ANDROID
            var d = AndroidDialog.Create(title, message, yes, no);
            d.ActionComplete += dialog.OnDialogComplete;
#endif
            return dialog;
        }

        public void OnDialogComplete(AndroidDialogResult result)
        {
            if (result == AndroidDialogResult.POSITIVE)
            {
                OnComplete(true);
                return;
            }
            OnComplete(false);
        }
    }
    
    public class Message
    {
        public Action OnComplete = () => { };
        
        public static Message Create(string title, string content)
        {
            var msg = new Message();
#if UNITY_ANDROID
            var d = AndroidMessage.Create(title, content, "Ok");
            d.OnComplete += msg.OnMessageComplete;
#endif
            return msg;
        }

        public void OnMessageComplete()
        {
            OnComplete();
        }
    }
}
