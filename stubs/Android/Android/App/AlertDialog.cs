// Stands in for Mono.Android's Android.App.AlertDialog: a dialog shown is plain data for the host
// to read (AlertDialog.Showing: title, message, button); host entry: Click(which) presses a button,
// which calls its handler and dismisses the dialog.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.App
{
    public class AlertDialog : Java.Lang.Object
    {
        private static readonly List<AlertDialog> Shown = new List<AlertDialog>();
        private EventHandler<DialogClickEventArgs> _negativeHandler;

        private AlertDialog()
        {
        }

        public static IReadOnlyList<AlertDialog> Showing
        {
            get
            {
                lock (Shown)
                {
                    return Shown.ToArray();
                }
            }
        }

        public string Title { get; private set; }

        public string Message { get; private set; }

        public string NegativeButtonText { get; private set; }

        public void Dismiss()
        {
            lock (Shown)
            {
                Shown.Remove(this);
            }
        }

        public void Click(DialogButtonType which)
        {
            Dismiss();
            if (which == DialogButtonType.Negative)
            {
                _negativeHandler?.Invoke(this, new DialogClickEventArgs((int)which));
            }
        }

        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog _dialog = new AlertDialog();

            public Builder(Context context)
            {
            }

            public Builder SetTitle(string title)
            {
                _dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                _dialog.Message = message;
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.NegativeButtonText = text;
                _dialog._negativeHandler = handler;
                return this;
            }

            /// <summary>
            /// Each call adds the builder's single dialog to Showing again and returns that same
            /// object, so a second Show lists it twice; on Android every show() builds and shows a
            /// new dialog.
            /// </summary>
            public AlertDialog Show()
            {
                lock (Shown)
                {
                    Shown.Add(_dialog);
                }

                return _dialog;
            }
        }
    }
}

namespace Android.Content
{
    public enum DialogButtonType
    {
        Neutral = -3,
        Negative = -2,
        Positive = -1
    }
}
