// Stands in for the dialogs and the preloader of the iOS/Android native plug-in. Nothing is drawn: each
// prints what it shows; a dialog is an object named after it until the next frame, when it answers with
// its cancel (a message's one button, a rate popup's "remind later"), dispatches "complete" with that
// answer, prints it and goes away.
using System;
using UnityEngine;

public class NativePopUp : EventDispatcher
{
    // The plug-in's answer codes (AndroidDialogResult / IOSDialogResult in the game's tree): 3 is REMIND.
    internal const int Remind = 3;

    internal static T Show<T>(string title, string message, string answer, object result, params string[] buttons) where T : NativePopUp
    {
        Console.WriteLine("[Dialog] " + title + ": " + message + " [" + string.Join("] [", buttons) + "]");
        T popUp = new GameObject(typeof(T).Name).AddComponent<T>();
        popUp.AnswerNextFrame(() =>
        {
            Console.WriteLine("[Dialog] " + title + ": " + answer);
            popUp.dispatch("complete", result);
            Destroy(popUp.gameObject);
        });
        return popUp;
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
        return Show<AndroidMessage>(title, message, ok, null, ok);
    }
}

public class IOSMessage : NativePopUp
{
    public static IOSMessage Create(string title, string message, string ok)
    {
        return Show<IOSMessage>(title, message, ok, null, ok);
    }
}

public class AndroidRateUsPopUp : NativePopUp
{
    public static AndroidRateUsPopUp Create(string title, string message, string url, string yes, string later, string no)
    {
        return Show<AndroidRateUsPopUp>(title, message + " (" + url + ")", later, Remind, yes, later, no);
    }
}

public class IOSRateUsPopUp : NativePopUp
{
    public static IOSRateUsPopUp Create(string title, string message, string rate, string remind, string declined)
    {
        return Show<IOSRateUsPopUp>(title, message, remind, Remind, rate, remind, declined);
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
