// Scene data of 01.Intro, 02.Menu, 03.Loading and the movie scenes (00.Prologue, 13.Epilogue).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Intro(Build b)
    {
        GameObject intro = b.Obj("Intro");
        intro.AddComponent<IntroController>();
        b.Clip(intro, "enable", 3f, "CallbackShowLoading");
    }

    static void Menu(Build b)
    {
        b.Sounds();
        GameObject menu = b.Obj("Menu");
        menu.AddComponent<MenuController>();
        b.Clip(menu, "enable", 1f, "CallbackSoundPop");
        ReviewController review = b.Window<ReviewController>("ReviewWindow");
        review.gameObject.SetActive(true);
        // The story list: a button and a lock for each of the 18 stories.
        b.lengths["Btn_Story"] = b.lengths["GO_Lock"] = 18;
        StoryListController stories = b.Window<StoryListController>("StoryListWindow");
        b.shared["GO_StoryListWindow"] = stories.gameObject;
        b.Wire();
        b.Button("MenuController.OnClickAdsList", menu.GetComponent<MenuController>().GO_AdsButton);
        for (int n = 0; n < 18; n++) b.Button("StoryListController.OnClickStory " + n, stories.Btn_Story[n].gameObject);
    }

    static void Loading(Build b)
    {
        b.Obj("Loading").AddComponent<LoadingController>();
    }

    static void Movie(Build b)
    {
        b.Sounds();
        b.lengths["GO_Illur"] = 5;
        MoiveController movie = b.Obj("Movie").AddComponent<MoiveController>();
        b.Clip(movie.gameObject, "enable", 2f, "CallbackTitle");
        // The title: its image on GO_Title, the typed text in it (hiding GO_Title hides both).
        movie.GO_Title = b.Obj("GO_Title", movie.gameObject);
        movie.Img_Title = movie.GO_Title.AddComponent<Image>();
        movie.Txt_Title = b.Obj("Txt_Title", movie.GO_Title).AddComponent<Text>();
        b.shared["GO_SettingWindow"] = Settings(b).gameObject;
        b.Wire();
        foreach (GameObject illur in movie.GO_Illur) illur.SetActive(false);
        movie.GO_SettingButton.SetActive(false);
        b.Button("MoiveController.OnClickSettings", movie.GO_SettingButton);
    }

    // The settings window of the game and movie scenes; its share button's NativeShare sits outside the window,
    // which is hidden before the share starts (a coroutine needs an active object).
    static SettingController Settings(Build b)
    {
        SettingController settings = b.Window<SettingController>("SettingWindow");
        settings.NS_Share = b.Obj("Share").AddComponent<NativeShare>();
        settings.S_MusicVolume = b.Obj("S_MusicVolume", settings.gameObject).AddComponent<Slider>();
        settings.S_SoundVolume = b.Obj("S_SoundVolume", settings.gameObject).AddComponent<Slider>();
        settings.S_MusicVolume.onValueChanged = settings.Slider_MusicVolume;
        settings.S_SoundVolume.onValueChanged = settings.Slider_SoundVolume;
        return settings;
    }
}
