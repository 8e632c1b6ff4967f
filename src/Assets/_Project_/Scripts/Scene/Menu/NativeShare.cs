/*
 * Builds a share subject and message in the system language, adds a store link chosen by market
 * and language, and opens the Android share chooser with that text when asked. Start must run
 * before OnClickShare, because Share reads the text that Start prepares.
 */
using System.Collections;
using UnityEngine;

public class NativeShare : MonoBehaviour {
    private Singleton S_Singleton;
    public SoundsController SC_Sounds;

    private string sSubject;
    private string sText;
    private string sUrl;

	// Use this for initialization
	void Start () {
        S_Singleton = Singleton.instance;

        // The language enum's name is compared as a string; any language other than Korean or
        // Japanese gets the English texts.
        string sLanguage = Application.systemLanguage.ToString();

        if (sLanguage.Equals("Korean"))
        {
            sSubject = "공유하기";
            sText = "\"나의모모\"";
        }
        else if (sLanguage.Equals("Japanese"))
        {
            sSubject = "共有";
            sText = "\"私のモモ\"";
        }
        else
        {
            sSubject = "Share";
            sText = "\"My Momo\"";
        }

        // Market value 0 gets one link for every language; every other market value gets a
        // regional link picked by language.
        if ((int)S_Singleton.GetMarket() == 0)
        {
            sUrl = "https://goo.gl/pudpJP";
        }
        else if (sLanguage.Equals("Korean"))
        {
            sUrl = "https://itunes.apple.com/kr/app/id1330548419";
        }
        else if (sLanguage.Equals("Japanese"))
        {
            sUrl = "https://itunes.apple.com/jp/app/id1330548419";
        }
        else
        {
            sUrl = "https://itunes.apple.com/app/id1330548419";
        }

        // The final message is the quoted title, a space, then the link.
        sText = sText + " " + sUrl;
    }

    private void OnDestroy()
    {
        S_Singleton = null;
        SC_Sounds = null;
    }

    public void OnClickShare()
    {
        StartCoroutine("Share");
    }

    private IEnumerator Share()
    {
        SC_Sounds.PlayClick();
        // Waits 0.1 s of scaled time after the click sound before building the intent.
        yield return new WaitForSeconds(0.1f);

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        // Builds a plain-text send intent through JNI; each Call returns the intent again, and
        // that return value is ignored here.
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), sText);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // Wrapping the intent in a chooser makes Android show an app picker titled with the
        // subject, which the current Unity activity then launches.
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, sSubject);
        currentActivity.Call("startActivity", jChooser);    // 공유하기 UI 출력
    }
}
