// Does the engine's and the scenes' part: builds the game objects, wires the scripts' public fields as
// the scenes would, and plays frames at 10 frames a second.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Program
{
    const float Frame = 0.1f;

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.SetActive(active);
        return o;
    }

    static Slider MakeSlider(string name, GameObject parent, float value)
    {
        var slider = Make(name, parent).AddComponent<Slider>();
        slider.value = value;
        return slider;
    }

    public static Menu MenuScene()
    {
        var canvas = Make("Canvas");
        var menu = canvas.AddComponent<Menu>();
        menu.MenuObject = Make("MenuObject", canvas);
        menu.SettingParent = Make("Settings", canvas, false);
        menu.SliderSensitive = MakeSlider("Sensitive", menu.SettingParent, 0.5f);
        menu.SliderSoundFX = MakeSlider("SoundFX", menu.SettingParent, 0.8f);
        menu.SliderMusic = MakeSlider("Music", menu.SettingParent, 0.6f);
        menu.LoadObject = Make("LoadObject", canvas, false);
        menu.ImageLoad = Make("LoadBar", menu.LoadObject).AddComponent<Image>();
        menu.PrefabLadon = Make("Ladon");
        return menu;
    }

    public static (MomoController, Gameplay) PrologScene()
    {
        var player = Make("Player");
        player.transform.position = new Vector3(0, 1.5f, -1.8f);
        Make("Hand", player).AddComponent<HandTremor>();
        var blur = Make("Camera", player).AddComponent<BlurOptimized>();
        blur.enabled = false;

        var root = Make("Momo");
        var anim = root.AddComponent<Animation>();
        anim.clip = new AnimationClip { name = "momo|idle" };
        anim.AddClip(anim.clip, "momo|idle");
        anim.AddClip(new AnimationClip { name = "momo|walk" }, "momo|walk");
        root.AddComponent<AudioSource>();
        var momo = root.AddComponent<MomoController>();
        momo.rootBone = root.transform;
        momo.neckBone = Make("Neck", root).transform;
        momo.neckBone.localPosition = new Vector3(0, 1.2f, 0);
        momo.headBone = Make("Head", momo.neckBone.gameObject).transform;
        momo.headBone.localPosition = new Vector3(0, 0.3f, 0);
        momo.player = player.transform;
        momo.seenSound = new AudioClip { name = "seen" };
        momo.gameoverSound = new AudioClip { name = "gameover" };

        var canvas = Make("Canvas");
        var gameplay = canvas.AddComponent<Gameplay>();
        Make("HUD", canvas);
        gameplay.gameOverScreen = Make("GameOverScreen", canvas, false);
        var loader = gameplay.gameOverScreen.AddComponent<DelaySceneLoader>();
        loader.sceneName = "Menu";
        loader.delay = 1;
        loader.loadingScreen = Make("LoadingScreen", gameplay.gameOverScreen, false);
        var loading = loader.loadingScreen.AddComponent<LoadSceneAsync>();
        loading.loader = loader;
        loading.ImageLoad = Make("LoadBar", loader.loadingScreen).AddComponent<Image>();
        loading.cameraBlur = blur;
        return (momo, gameplay);
    }

    static void Main()
    {
        var menu = MenuScene();
        Engine.Step(Frame);
        menu.OnSetting(0);
        menu.SliderMusic.value = 0.3f;
        menu.OnSetting(1);
        Console.WriteLine($"Saved: sensitivity {PlayerPrefs.GetFloat("Sensitive")}, sound {PlayerPrefs.GetFloat("SoundFX")}, music {PlayerPrefs.GetFloat("Music")}");
        menu.OnStartGame();
        while (menu.gameObject.activeInHierarchy)
        {
            Engine.Step(Frame);
            Console.WriteLine($"Load bar width {menu.ImageLoad.rectTransform.sizeDelta.x:0.##}, Ladon clones in the scene {Engine.objects.Count(o => o.name == "Ladon(Clone)")}");
        }

        var (momo, gameplay) = PrologScene();
        var key = Make("Key").AddComponent<Item>();
        key.itemName = "key";
        key.CollectItem();
        Console.WriteLine("Items: " + string.Join(", ", Item.collectedItems.Select(i => i.itemName)));
        var hud = gameplay.transform.GetChild(0).gameObject;
        var loadingScreen = gameplay.gameOverScreen.GetComponent<DelaySceneLoader>().loadingScreen;
        for (int frame = 0; momo.gameObject.activeInHierarchy; frame++)
        {
            Engine.Step(Frame);
            if (frame % 10 == 0)
                Console.WriteLine($"{Time.time:0.0}s: head {Vector3.Distance(momo.headBone.position, momo.player.position):0.00} from the player, clip {momo.GetComponent<Animation>().clip.name}, game over {gameplay.gameOverScreen.activeSelf}, HUD {hud.activeSelf}, loading {loadingScreen.activeSelf}");
        }
        Console.WriteLine($"Items still listed: {Item.collectedItems.Count}");

        Make("Link").AddComponent<OpenInternetLink>().OpenLink("https://example.com");
    }
}
