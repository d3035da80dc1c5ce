/*
 * Creates the objects of the GamePlay and Main levels and advances time. Load and Wait both end in
 * Build, which picks a builder by Application.loadedLevelName, so a level that a script loads
 * mid-frame is built right after that frame. The builders make named objects with Add and wire
 * them into the behaviours' public fields. They take templates from Engine.Prefab, which stay out
 * of the scene until instantiated.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// The game's two scenes as Unity's editor wires them, built when their level is loaded.
public static class Scenes
{
    public static void Load(string level)
    {
        Application.LoadLevel(level);
        Build();
    }

    // Runs frames of 0.1 s, and builds each level that a frame loads.
    public static void Wait(float seconds)
    {
        // Math.Round gives the frame count, so Wait(1.5f) runs 15 frames and Wait(0.2f) runs two.
        for (int i = 0; i < Math.Round(seconds * 10); i++)
        {
            Engine.Frame(0.1f);
            // A script that called Application.LoadLevel during the frame has destroyed every
            // object, so building here gives the new level its objects before the next frame.
            if (Application.isLoadingLevel) Build();
        }
    }

    static void Build()
    {
        // The flag is cleared first so a later Wait does not rebuild the same level; a level name
        // other than these two builds nothing.
        Application.isLoadingLevel = false;
        if (Application.loadedLevelName == "GamePlay") BuildGamePlay();
        else if (Application.loadedLevelName == "Main") BuildMain();
    }

    static void BuildGamePlay()
    {
        GameObject canvas = new GameObject("Canvas");
        GamePlayController c = Add<GamePlayController>("GamePlayController", null);
        c.gameObject.AddComponent<NavMeshAgent>();
        c.gameObject.AddComponent<AudioSource>();
        c.click = new AudioClip { name = "click" };
        c.Musics = Add<AudioSource>("Music", null);
        c.CanvasObj = canvas;
        c.ControllerObj = new GameObject("Controller");
        AddTexts(c, canvas);
        c.blacky = Add<Image>("blacky", canvas);
        c.PopObj = PopUpPrefab();
        c.LoadingObj = Engine.Prefab("Loading");
        c.LoadingObj.AddComponent<Loading>();
        c.pauseMenu = Engine.Prefab("PauseMenu");
        c.DeerObj = Engine.Prefab("Deer");
        c.BearObj = Engine.Prefab("Bear");
        c.RabitObj = Engine.Prefab("Rabit");
        c.BoarObj = Engine.Prefab("Boar");
        Add<GoogleAnalyticsV4>("GAv4", null);
        Add<AllAds>("AllAds", null);
    }

    static void BuildMain()
    {
        GameController c = Add<GameController>("GameController", null);
        c.CurrentMenuName = "LevelSelection";
        c.popup = PopUpPrefab();
        c.gameUp = Engine.Prefab("GameUp");
        // GameUp goes onto the template, which is out of the scene, so it wakes only in copies
        // made by Instantiate.
        GameUp up = c.gameUp.AddComponent<GameUp>();
        AddTexts(up, c.gameUp);
        up.xpBar = Add<Image>("xpBar", c.gameUp);
        up.CollectButtton = new GameObject("CollectButtton");
        up.CollectButtton.transform.SetParent(c.gameUp.transform, false);
        up.LvLParticles = Add<ParticleSystem>("LvLParticles", c.gameUp);
        Add<Camera>("DeerModelCam", null).gameObject.tag = "CameraAnimal";
        Add<GoogleAnalyticsV4>("GAv4", null);
    }

    static GameObject PopUpPrefab()
    {
        GameObject popup = Engine.Prefab("PopUp");
        AddTexts(popup.AddComponent<PopUp>(), popup);
        return popup;
    }

    // Each public Text field of the behaviour gets a Text of its own name under the parent.
    static void AddTexts(MonoBehaviour behaviour, GameObject parent)
    {
        // GetFields returns only public fields, and the type must be exactly Text: PopUp's
        // TitleTxt, MessageTxt and ButtonTxt each get a child of that name.
        foreach (var field in behaviour.GetType().GetFields())
            if (field.FieldType == typeof(Text)) field.SetValue(behaviour, Add<Text>(field.Name, parent));
    }

    static T Add<T>(string name, GameObject parent) where T : Component, new()
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        return g.AddComponent<T>();
    }
}
