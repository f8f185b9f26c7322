// Builds the scenes as the engine would and plays them at 10 frames a second.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

var menu = MenuScene();
// Start only runs inside Engine.Step, and the tests expect Menu's Start to sync the sliders and
// the saved settings.
Engine.Step(0.1f);
// The tests expect 0 to open the settings with the saved values and 1 to save the sliders, so only
// Music changes, to 0.3.
menu.OnSetting(0);
menu.SliderMusic.value = 0.3f;
menu.OnSetting(1);
Console.WriteLine("Saved: " + string.Join(", ", new[] { "Sensitive", "SoundFX", "Music" }.Select(PlayerPrefs.GetFloat)));
menu.OnStartGame();
// The finished load destroys every object, the menu included, which ends the loop on the fourth
// step.
while (menu.gameObject.activeInHierarchy)
{
    Engine.Step(0.1f);
    // The tests expect 12.02 width units per load percent, e.g. 300.5 at 25.
    Console.WriteLine($"Bar {menu.ImageLoad.rectTransform.sizeDelta.x:0.#}, Ladon clones {Engine.objects.Count(o => o.name == "Ladon(Clone)")}");
}

var (momo, gameplay) = PrologScene();
Make("Key").AddComponent<Item>().CollectItem();
Console.WriteLine("Items: " + string.Join(", ", Item.collectedItems.Select(i => i.itemName)));
// Momo leaves the hierarchy only when the game-over load destroys it, so this loop covers the
// whole chase.
for (int frame = 1; momo.gameObject.activeInHierarchy; frame++)
{
    Engine.Step(0.1f);
    if (frame % 10 == 0)
        Console.WriteLine($"{Vector3.Distance(momo.headBone.position, momo.player.position):0.00} away, {momo.GetComponent<Animation>().clip.name}, " + string.Join(", ", Engine.objects.Where(o => o.name is "GameOver" or "HUD" or "Loading").Select(o => $"{o.name} {o.activeSelf}")));
}
// The load destroyed the Key too, and the tests expect destroyed items to leave the list.
Console.WriteLine($"Items listed: {Item.collectedItems.Count}");
Make("Link").AddComponent<OpenInternetLink>().OpenLink("https://example.com");

public partial class Program
{
    /// <summary>
    /// The parent is set before SetActive so the active check sees the hierarchy; with active
    /// false, components added later stay unawoken until the object is shown.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, Vector3 position = default)
    {
        var o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.transform.localPosition = position;
        o.SetActive(active);
        return o;
    }

    static Slider MakeSlider(GameObject parent, float value)
    {
        var slider = Make("Slider", parent).AddComponent<Slider>();
        slider.value = value;
        return slider;
    }

    public static Menu MenuScene()
    {
        // The canvas is active, so Menu's Awake runs here, before any field below is set.
        var menu = Make("Canvas").AddComponent<Menu>();
        menu.MenuObject = Make("Menu", menu.gameObject);
        menu.SettingParent = Make("Settings", menu.gameObject, false);
        menu.SliderSensitive = MakeSlider(menu.SettingParent, 0.5f);
        menu.SliderSoundFX = MakeSlider(menu.SettingParent, 0.8f);
        menu.SliderMusic = MakeSlider(menu.SettingParent, 0.6f);
        menu.LoadObject = Make("Load", menu.gameObject, false);
        menu.ImageLoad = Make("Bar", menu.LoadObject).AddComponent<Image>();
        // Clones of this plain object are counted by name as Ladon(Clone).
        menu.PrefabLadon = Make("Ladon");
        return menu;
    }

    public static (MomoController, Gameplay) PrologScene()
    {
        var player = Make("Player", position: new Vector3(1, 1.5f, 1.5f));
        // The chase test reads this hand as the player's GetChild(0).
        Make("Hand", player).AddComponent<HandTremor>();
        var blur = Make("Camera", player).AddComponent<BlurOptimized>();
        blur.enabled = false;

        var root = Make("Momo");
        var anim = root.AddComponent<Animation>();
        foreach (var clip in new[] { "momo|idle", "momo|walk" }) anim.AddClip(new AnimationClip { name = clip }, clip);
        anim.clip = anim.GetClip("momo|idle");
        root.AddComponent<AudioSource>();
        var momo = root.AddComponent<MomoController>();
        momo.rootBone = root.transform;
        momo.neckBone = Make("Neck", root, position: new Vector3(0, 1.2f, 0)).transform;
        // Neck 1.2 plus head 0.3 puts the head at (0, 1.5, 0), about 1.80 from the player: √(1 + 0
        // + 2.25).
        momo.headBone = Make("Head", momo.neckBone.gameObject, position: new Vector3(0, 0.3f, 0)).transform;
        momo.player = player.transform;
        momo.seenSound = new AudioClip { name = "seen" };
        momo.gameoverSound = new AudioClip { name = "gameover" };

        var gameplay = Make("Canvas").AddComponent<Gameplay>();
        Make("HUD", gameplay.gameObject);
        // Hidden, so the loader's Start and its timer wait until Gameplay.GameOver shows it.
        gameplay.gameOverScreen = Make("GameOver", gameplay.gameObject, false);
        var loader = gameplay.gameOverScreen.AddComponent<DelaySceneLoader>();
        (loader.sceneName, loader.delay) = ("Menu", 1.6f);
        loader.loadingScreen = Make("Loading", gameplay.gameOverScreen, false);
        var loading = loader.loadingScreen.AddComponent<LoadSceneAsync>();
        (loading.loader, loading.cameraBlur) = (loader, blur);
        loading.ImageLoad = Make("Bar", loader.loadingScreen).AddComponent<Image>();
        return (momo, gameplay);
    }
}
