/*
 * Plays the example scenes in 0.1 s engine steps and checks objects, saved settings and console
 * output. xUnit builds a new instance per test, so each test starts by finishing a load that
 * destroys what the last one left; Time.time and PlayerPrefs carry over.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is shared: one class, each test from an emptied scene.
public class Tests
{
    StringWriter output = new();

    public Tests()
    {
        // Four steps of 0.25 finish this load; output is captured only afterwards, so its own
        // message is left out.
        var load = SceneManager.LoadSceneAsync("Empty");
        while (!load.isDone) Engine.Step(0.1f);
        Console.SetOut(output);
    }

    static void Frames(int count) { for (int i = 0; i < count; i++) Engine.Step(0.1f); }

    /// <summary>
    /// Counts occurrences: splitting "a x b x" on "x" gives three parts, so 2.
    /// </summary>
    int Printed(string text) => output.ToString().Split(text).Length - 1;

    static (float, float, float) Saved() => (PlayerPrefs.GetFloat("Sensitive"), PlayerPrefs.GetFloat("SoundFX"), PlayerPrefs.GetFloat("Music"));

    static (float, float, float) Values(Menu menu) => (menu.SliderSensitive.value, menu.SliderSoundFX.value, menu.SliderMusic.value);

    [Fact]
    public void ItemIsListedOnceUntilDestroyed()
    {
        var item = new GameObject("Key").AddComponent<Item>();
        item.CollectItem();
        item.CollectItem();
        Assert.Equal(new[] { item }, Item.collectedItems);
        Assert.False(item.gameObject.activeSelf);
        UnityEngine.Object.Destroy(item.gameObject);
        Assert.Empty(Item.collectedItems);
    }

    [Fact]
    public void MenuSettingsAreSavedAndRestored()
    {
        PlayerPrefs.SetInt("FirstGame", 0);
        var menu = Program.MenuScene();
        Frames(1);
        Assert.Equal((0.5f, 0.8f, 0.6f), Saved());

        menu.SliderSensitive.value = menu.SliderSoundFX.value = menu.SliderMusic.value = 0.3f;
        menu.OnSetting(0);
        // OnSetting(0) is expected to drop the unsaved 0.3 edits and reload the saved values.
        Assert.Equal((true, false, Saved()), (menu.SettingParent.activeSelf, menu.MenuObject.activeSelf, Values(menu)));

        menu.SliderSensitive.value = menu.SliderSoundFX.value = menu.SliderMusic.value = 0.3f;
        menu.OnSetting(1);
        Assert.Equal((false, true, (0.3f, 0.3f, 0.3f)), (menu.SettingParent.activeSelf, menu.MenuObject.activeSelf, Saved()));

        menu = Program.MenuScene();
        Frames(1);
        Assert.Equal(Saved(), Values(menu));
    }

    [Fact]
    public void MenuStartLoadsPrologBehindTheBar()
    {
        var menu = Program.MenuScene();
        menu.OnStartGame();
        Assert.True(menu.LoadObject.activeSelf);
        foreach (var (percent, clones) in new[] { (0, 0), (25, 1), (50, 1) })
        {
            Frames(1);
            // Expected widths are 0, 300.5 and 601, and the fourth step completes the load at 0.25
            // per step.
            Assert.Equal(12.02f * percent, menu.ImageLoad.rectTransform.sizeDelta.x);
            Assert.Equal(clones, Engine.objects.Count(o => o.name == "Ladon(Clone)"));
        }
        Frames(1);
        Assert.Equal(1, Printed("Loaded scene Prolog"));
    }

    [Fact]
    public void MomoWatchesWalksAtThePlayerAndEndsTheGame()
    {
        var (momo, gameplay) = Program.PrologScene();
        var anim = momo.GetComponent<Animation>();
        var start = momo.player.position;
        float Distance() => Vector3.Distance(momo.headBone.position, start);
        // At (0, 1.5, -5), 5 units from the head, three frames must leave Momo idle and print
        // nothing.
        momo.player.position = new Vector3(0, 1.5f, -5);
        anim.clip = null;
        Frames(3);
        Assert.Equal(("momo|idle", ""), (anim.clip.name, output.ToString()));

        momo.player.position = start;
        Frames(3);
        // Back in view, Momo should play the seen sound once, turn its head and shake the player's
        // hand.
        Assert.Equal(1, Printed("plays seen"));
        Assert.NotEqual(Quaternion.identity, momo.headBone.localRotation);
        Assert.NotEqual(Quaternion.identity, momo.player.GetChild(0).localRotation);

        // 49 more frames bring the run to 5.5 s; by 7.5 s Momo should be walking and closer.
        Frames(49);
        float seen = Distance();
        Frames(20);
        Assert.True(anim.clip.name == "momo|walk" && Distance() < seen);
        // Up to 5 s more for the game-over screen, which must come within minimalDistance.
        for (int i = 0; i < 50 && !gameplay.gameOverScreen.activeSelf; i++) Frames(1);
        Assert.True(gameplay.gameOverScreen.activeSelf && Distance() < momo.minimalDistance);
        Frames(30);
        Assert.Equal(1, Printed("plays gameover"));
    }

    [Fact]
    public void LoadingScreenLoadsTheLoadersScene()
    {
        var (momo, gameplay) = Program.PrologScene();
        var loader = gameplay.gameOverScreen.GetComponent<DelaySceneLoader>();
        var loading = loader.loadingScreen.GetComponent<LoadSceneAsync>();
        Gameplay.GameOver();
        Frames(1);
        float shown = Time.time;
        for (int i = 0; i < 20 && !loader.loadingScreen.activeSelf; i++) Frames(1);
        // Start, on the step after GameOver, sets the timer, so shown is its start; summed 0.1
        // steps may pass 1.6 s a step late, hence the range 1.55 to 1.75.
        Assert.InRange(Time.time - shown, loader.delay - 0.05f, loader.delay + 0.15f);
        Assert.True(loading.cameraBlur.enabled && gameplay.gameObject.activeSelf && momo.player.gameObject.activeSelf);
        // Child 0 of the canvas is the HUD, expected hidden while loading.
        Assert.False(gameplay.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(0.1f, loading.ImageLoad.rectTransform.localScale.x);
        // Four more steps complete the expected load of the loader's scene.
        Frames(4);
        Assert.Equal(1, Printed("Loaded scene Menu"));
    }

    [Fact]
    public void OpenLinkOpensIt()
    {
        new GameObject("Link").AddComponent<OpenInternetLink>().OpenLink("https://example.com");
        Assert.Equal("Opening https://example.com", output.ToString().Trim());
    }
}
