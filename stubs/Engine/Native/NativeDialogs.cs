// Stands in for the dialogs and the preloader of the iOS/Android native plug-in. Nothing is drawn: each
// dialog prints what it shows and stays in the scene as an object named after it, with one tappable child
// per button (named by its label), over the game: while one is open it takes the touches and the back key.
// The button the player taps (the back key: its cancel, a message's one button or a rate popup's "remind
// later") is printed, dispatched as "complete" with its answer, and the dialog goes away.
using System;
using System.Collections.Generic;
using UnityEngine;

public class NativePopUp : EventDispatcher
{
    // The plug-in's answer codes (AndroidDialogResult / IOSDialogResult in the game's tree).
    internal const int Rated = 2;
    internal const int Remind = 3;
    internal const int Declined = 4;

    private static readonly List<NativePopUp> _open = new List<NativePopUp>();
    private string _title;
    private string[] _buttons;
    private object[] _answers;
    private int _cancel;

    static NativePopUp()
    {
        Input.TakenByDialog = TakeInput;
    }

    internal static T Show<T>(string title, string message, object[] answers, int cancel, params string[] buttons) where T : NativePopUp
    {
        Console.WriteLine("[Dialog] " + title + ": " + message + " [" + string.Join("] [", buttons) + "]");
        T popUp = new GameObject(typeof(T).Name).AddComponent<T>();
        popUp._title = title;
        popUp._buttons = buttons;
        popUp._answers = answers;
        popUp._cancel = cancel;
        for (int i = 0; i < buttons.Length; i++)
        {
            GameObject button = new GameObject(buttons[i]);
            button.transform.parent = popUp.transform;
            button.transform.localPosition = new Vector3((i - (buttons.Length - 1) / 2f) * 240f, -100f, 0f);
            button.AddComponent<BoxCollider>().size = new Vector3(220f, 60f, 1f);
        }
        _open.Add(popUp);
        return popUp;
    }

    // The newest dialog answers a release over one of its buttons, or the back key with its cancel.
    private static bool TakeInput()
    {
        if (_open.Count == 0)
        {
            return false;
        }
        NativePopUp top = _open[_open.Count - 1];
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            top.Answer(top._cancel);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            for (int i = 0; i < top._buttons.Length; i++)
            {
                Bounds box = top.transform.GetChild(i).GetComponent<Collider>().bounds;
                if (point.x >= box.min.x && point.x <= box.max.x && point.y >= box.min.y && point.y <= box.max.y)
                {
                    top.Answer(i);
                    break;
                }
            }
        }
        return true;
    }

    private void Answer(int button)
    {
        _open.Remove(this);
        AnswerNextFrame(() =>
        {
            Console.WriteLine("[Dialog] " + _title + ": " + _buttons[button]);
            Answered(_answers[button]);
            dispatch("complete", _answers[button]);
            Destroy(gameObject);
        });
    }

    // What the device does itself on an answer, before the game hears it.
    protected virtual void Answered(object answer)
    {
    }

    private void OnDestroy()
    {
        _open.Remove(this);
    }
}

public class AndroidMessage : NativePopUp
{
    public static AndroidMessage Create(string title, string message)
    {
        return Create(title, message, "Ok");
    }

    public static AndroidMessage Create(string title, string message, string ok)
    {
        return Show<AndroidMessage>(title, message, new object[] { null }, 0, ok);
    }
}

public class IOSMessage : NativePopUp
{
    public static IOSMessage Create(string title, string message, string ok)
    {
        return Show<IOSMessage>(title, message, new object[] { null }, 0, ok);
    }
}

public class AndroidRateUsPopUp : NativePopUp
{
    private string _url;

    public static AndroidRateUsPopUp Create(string title, string message, string url, string yes, string later, string no)
    {
        AndroidRateUsPopUp popUp = Show<AndroidRateUsPopUp>(title, message + " (" + url + ")", new object[] { Rated, Remind, Declined }, 1, yes, later, no);
        popUp._url = url;
        return popUp;
    }

    // The plug-in opens the rate address itself.
    protected override void Answered(object answer)
    {
        if ((int)answer == Rated)
        {
            Application.OpenURL(_url);
        }
    }
}

public class IOSRateUsPopUp : NativePopUp
{
    public static IOSRateUsPopUp Create(string title, string message, string rate, string remind, string declined)
    {
        return Show<IOSRateUsPopUp>(title, message, new object[] { Rated, Remind, Declined }, 1, rate, remind, declined);
    }
}

public static class IOSNative
{
    // The plain alert: nothing listens for its answer.
    public static void showMessage(string title, string message)
    {
        Console.WriteLine("[Dialog] " + title + ": " + message + " [Ok]");
    }
}

public static class AndroidNativeUtility
{
    public static void ShowPreloader(string title, string message)
    {
        Console.WriteLine("[Preloader] " + title + ": " + message);
    }

    public static void HidePreloader()
    {
        Console.WriteLine("[Preloader] hidden");
    }
}
