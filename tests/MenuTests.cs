/*
 * Checks the menu and stage-one scene scripts by loading a scene by index, finding its components
 * and driving them through public methods or key presses. Each test then asserts on UI state,
 * PlayerPrefs and the static Application, AudioListener and Time values. The URL and quit counters
 * on Application are read before acting and compared as deltas, so no test depends on their
 * starting values.
 */
using System.Net.NetworkInformation;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void Stage2UnlocksAfterAPurchaseAndBackspaceLocksIt()
    {
        Load(Menu);
        var stages = Find<StageManager>();
        // At load the stage-2 button is expected to be locked, with the locked sprite and the
        // price label showing.
        Assert.False(stages.stage02Button.interactable);
        Assert.Same(stages.locked, stages.lockDisplay.sprite);
        Assert.True(stages.priceTxt.activeSelf);

        // Unlock writes the saved flag at once, but the button turns interactable only after a
        // delay. Seconds(1.9f) runs 114 frames and Seconds(0.2f) runs 12 more at 60 per second, so
        // the switch must fall between those two points, about two seconds in.
        stages.Unlock();
        Assert.Equal(1, PlayerPrefs.GetInt("Stage02Unlocked", 0));
        Seconds(1.9f);
        Assert.False(stages.stage02Button.interactable);
        Seconds(0.2f);
        Assert.True(stages.stage02Button.interactable);
        Assert.Same(stages.unLocked, stages.lockDisplay.sprite);
        // The unlock button is hidden by fading its CanvasGroup to alpha 0, while the open button
        // and the unlocked text are switched on.
        Assert.Equal(0f, stages.unlockLevelBtn.GetComponent<CanvasGroup>().alpha);
        Assert.True(stages.openLevelBtn.gameObject.activeSelf);
        Assert.True(stages.unlockedTxt.activeSelf);

        Press(KeyCode.Backspace);
        Assert.False(stages.stage02Button.interactable);
        // The default of 1 passed to GetInt shows the key is written as 0 rather than deleted.
        Assert.Equal(0, PlayerPrefs.GetInt("Stage02Unlocked", 1));
    }

    [Fact]
    public void PurchaseFailureShowsItsReason()
    {
        Load(Menu);
        var fail = Find<PurchaseFail>();
        // Each failure reason must produce exactly this text; the loop reuses one handler, so each
        // call has to overwrite the previous message.
        var messages = new (PurchaseFailureReason, string)[]
        {
            (PurchaseFailureReason.PurchasingUnavailable, "The system purchasing feature is unavailable!"),
            (PurchaseFailureReason.ExistingPurchasePending, "Existing purchase pending!"),
            (PurchaseFailureReason.ProductUnavailable, "The product is not available to purchase on the store!"),
            (PurchaseFailureReason.SignatureInvalid, "Signature validation of the purchase's receipt failed!"),
            (PurchaseFailureReason.UserCancelled, "The user opted to cancel rather than proceed with the purchase!"),
            (PurchaseFailureReason.PaymentDeclined, "There was a problem with the payment!"),
            (PurchaseFailureReason.DuplicateTransaction, "Duplicate Transaction!"),
            (PurchaseFailureReason.Unknown, "Purchase failed. Unknown!")
        };
        foreach ((PurchaseFailureReason reason, string message) in messages)
        {
            // The product is a blank instance; only the reason is checked.
            fail.OnPurchaseFail(new Product(), reason);
            Assert.Equal(message, fail.failText.text);
        }
        // A value outside the enum matches no case and must clear the label, replacing the Unknown
        // message left by the loop.
        fail.OnPurchaseFail(new Product(), (PurchaseFailureReason)99);
        Assert.Equal("", fail.failText.text);
    }

    [Fact]
    public void LinksOpenByNameAndQuitAsksToQuit()
    {
        Load(Menu);
        int opened = Application.openedURLs.Count, quits = Application.quitCalls;
        Find<OpenLinks>().Open("Privacy");
        // An unknown link name opens nothing, so only one URL is added across the two calls.
        Find<OpenLinks>().Open("Nowhere");
        Assert.Equal(opened + 1, Application.openedURLs.Count);
        Assert.Equal("https://example.com/privacy", Application.openedURLs[^1]);

        Find<Quit>().QuitGame();
        Load(Stage1);
        // Quitting from the menu and from the stage's Settings each count as one quit call.
        Settings.Instance.Quit();
        Assert.Equal(quits + 2, Application.quitCalls);
    }

    [Fact]
    public void CancelPausesThenOffersToQuitThenQuits()
    {
        Load(Stage1);
        Settings settings = Settings.Instance;
        int quits = Application.quitCalls;

        // The first Escape pauses: time stops, audio pauses and the pause menu replaces the
        // gameplay menu.
        Press(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioListener.pause);
        Assert.True(settings.pauseMenu.activeSelf);
        Assert.False(settings.gamePlayMenu.activeSelf);

        // The second Escape swaps the pause menu for the quit prompt but does not quit yet; only
        // the third Escape does.
        Press(KeyCode.Escape);
        Assert.True(settings.quitGameMenu.activeSelf);
        Assert.False(settings.pauseMenu.activeSelf);
        Assert.Equal(quits, Application.quitCalls);

        Press(KeyCode.Escape);
        Assert.Equal(quits + 1, Application.quitCalls);

        // Resume restores normal time, unpauses audio and clears the static pause flag, even from
        // the quit prompt.
        settings.Resume();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause);
        Assert.False(Settings.GameIsPaused);
    }

    [Fact]
    public void QualityStepsWithinTheLevelsAndIsSaved()
    {
        // The saved level is seeded before loading, because Settings reads it when the scene
        // starts; level 4 is labelled "Very High".
        PlayerPrefs.SetInt("QualityLevel", 4);
        Load(Stage1);
        Settings settings = Settings.Instance;
        Assert.Equal("Very High", settings.qualityLabel.text);

        // Two increases from 4 stop at 5, so the top level is clamped and 5 is saved.
        settings.IncreaseQualityLevel();
        settings.IncreaseQualityLevel();
        Assert.Equal("Ultra", settings.qualityLabel.text);
        Assert.Equal(5, PlayerPrefs.GetInt("QualityLevel", 0));

        // Seven decreases from 5 stop at 0. The default of 9 in the read proves that 0 was
        // actually written.
        for (int i = 0; i < 7; i++)
            settings.DecreaseQualityLevel();
        Assert.Equal("Very Low", settings.qualityLabel.text);
        Assert.Equal(0, PlayerPrefs.GetInt("QualityLevel", 9));
    }

    [Fact]
    public void MuteTogglesTheVolumeAndTheIcon()
    {
        Load(Stage1);
        var icon = new GameObject("MuteButton").AddComponent<Image>();
        // MuteAudio swaps the sprite on the Image it is given. The first call sets the volume to 0
        // with muteOn, and the second restores 1 with muteOff.
        Settings.Instance.MuteAudio(icon);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Same(Settings.Instance.muteOn, icon.sprite);
        Settings.Instance.MuteAudio(icon);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Same(Settings.Instance.muteOff, icon.sprite);
    }

    [Fact]
    public void ShareSendsAPlainTextIntent()
    {
        Load(Stage1);
        Settings.Instance.Share();

        // The test reads the calls recorded on the current activity. The last one must be
        // startActivity with the intent. The intent's first four calls carry the SEND action, the
        // text/plain type, then the subject and the body from Settings, in that order.
        var activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        Assert.Equal("startActivity", activity.calls[^1].method);
        var intent = (AndroidJavaObject)activity.calls[^1].args[0];
        Assert.Equal(new object[] { "android.intent.action.SEND" }, intent.calls[0].args);
        Assert.Equal(new object[] { "text/plain" }, intent.calls[1].args);
        Assert.Equal(new object[] { "android.intent.extra.SUBJECT", Settings.Instance.subject }, intent.calls[2].args);
        Assert.Equal(new object[] { "android.intent.extra.TEXT", Settings.Instance.body }, intent.calls[3].args);
    }

    [Fact]
    public void InternetInfoFollowsTheMachinesNetwork()
    {
        Load(Stage1);
        Settings.Instance.CheckInternetConn();
        // The expected value comes from the host's own network state, so the test holds online or
        // offline: the info text is active exactly when a network is available.
        Assert.Equal(NetworkInterface.GetIsNetworkAvailable(), Settings.Instance.connectedInfoTxt.gameObject.activeSelf);
    }

    [Fact]
    public void SoundsPlayByNameAndTheManagerSurvivesALoad()
    {
        Load(Menu);
        AudioManager menuAudio = AudioManager.Instance;
        menuAudio.Play("Music");
        // An unknown sound name is ignored without throwing.
        menuAudio.Play("Nothing");
        Assert.True(Playing("Music"));
        // The first sound in the manager's array loops and the second does not.
        Assert.True(menuAudio.sounds[0].source.loop);
        Assert.False(menuAudio.sounds[1].source.loop);
        menuAudio.Stop("Music");
        Assert.False(Playing("Music"));

        Load(Stage1);
        // The menu's AudioManager is still the Instance and alive after the stage loads. The
        // stage's Settings reference tests false through UnityEngine.Object's bool conversion, so
        // the stage's own manager is gone.
        Assert.Same(menuAudio, AudioManager.Instance);
        Assert.True(menuAudio);
        Assert.False(Settings.Instance.audioManager);
    }

    [Fact]
    public void SettingsPlaysASoundThroughItsManager()
    {
        Load(Stage1);
        // PlayAudio goes through the surviving manager and starts only the named sound.
        Settings.Instance.PlayAudio("Click");
        Assert.True(Playing("Click"));
        Assert.False(Playing("Crash"));
    }
}
