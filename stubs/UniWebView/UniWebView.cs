// Stand-in for the UniWebView plug-in's web view component. No browser: Load, Show, Hide and
// EvaluatingJavaScript print a line (object name, then the URL or script); Load reports
// OnLoadComplete a frame later. The host hands in a page's messages (Message) and the back button (Back).
using System;
using System.Collections;
using System.IO;
using UnityEngine;

#pragma warning disable 0067

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate void EvalJavaScriptFinishedDelegate(UniWebView webView, string result);
    public delegate bool WebViewShouldCloseDelegate(UniWebView webView);
    public delegate UniWebViewEdgeInsets InsetsForScreenOreitationDelegate(UniWebView webView, UniWebViewOrientation orientation);

    public event LoadCompleteDelegate OnLoadComplete;
    public event ReceivedMessageDelegate OnReceivedMessage;
    public event EvalJavaScriptFinishedDelegate OnEvalJavaScriptFinished;
    public event WebViewShouldCloseDelegate OnWebViewShouldClose;
    public event InsetsForScreenOreitationDelegate InsetsForScreenOreitation;

    public string url;

    void Say(string what, string text)
    {
        Console.WriteLine(gameObject.name + " " + what + " " + text);
    }

    public void Load()
    {
        Say("Load", url);
        StartCoroutine(Loaded(url));
    }

    public void Show() { Say("Show", url); }

    public void Hide() { Say("Hide", url); }

    public void EvaluatingJavaScript(string javaScript) { Say("EvaluatingJavaScript", javaScript); }

    /// <summary>Success when the page can be read: a file:// URL's file exists, another URL answers.</summary>
    IEnumerator Loaded(string pageUrl)
    {
        string error = null;
        if (pageUrl.StartsWith("file://"))
        {
            yield return null;
            string path = pageUrl.Split('?', '#')[0].Substring(7);
            if (!File.Exists(path)) error = "file not found: " + path;
        }
        else
        {
            WWW www = new WWW(pageUrl);
            yield return www;
            error = www.error;
        }
        if (OnLoadComplete != null) OnLoadComplete(this, error == null, error);
    }

    /// <summary>Host: the page in objectName's web view sends url (uniwebview://path?k=v&amp;...).</summary>
    public static void Message(string objectName, string url)
    {
        UniWebView view = Find(objectName);
        if (view != null && view.OnReceivedMessage != null) view.OnReceivedMessage(view, new UniWebViewMessage(url));
    }

    /// <summary>Host: the back button; the view closes when OnWebViewShouldClose agrees.</summary>
    public static void Back(string objectName)
    {
        UniWebView view = Find(objectName);
        if (view != null && (view.OnWebViewShouldClose == null || view.OnWebViewShouldClose(view)))
        {
            view.Hide();
            Destroy(view);
        }
    }

    static UniWebView Find(string objectName)
    {
        GameObject go = GameObject.Find(objectName);
        UniWebView view = go == null ? null : go.GetComponent<UniWebView>();
        if (view == null) Console.WriteLine(objectName + " has no web view");
        return view;
    }
}
