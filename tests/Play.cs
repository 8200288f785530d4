// Test helper: starts the game afresh on the engine stand-in, as host/ does, on a save folder.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>Forgets every object and singleton, then starts the game; a null folder is a new one.</summary>
    public static string Start(string saveFolder = null)
    {
        saveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "maze-test-" + Guid.NewGuid().ToString("N"));
        Engine.Reset();
        UnityEngine.Random.InitState(1);
        foreach (Type t in typeof(BaseConfigs).Assembly.GetTypes().Concat(typeof(iTween).Assembly.GetTypes()))
            foreach (FieldInfo f in StaticFields(t))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        iTween.tweens.Clear();
        SdksManager.events.Clear();
        UnityEngine.Debug.lines.Clear();
        PurchaseManager.Instance.paid = false;
        Program.Start(saveFolder);
        return saveFolder;
    }

    static FieldInfo[] StaticFields(Type t)
    {
        if (t.BaseType != null && t.BaseType.IsGenericType && (t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>) || t.BaseType.GetGenericTypeDefinition() == typeof(MonoSingleton<>)))
            return t.BaseType.GetFields(BindingFlags.Static | BindingFlags.NonPublic);
        if (t == typeof(AdManager) || t == typeof(SdksManager)) return t.GetFields(BindingFlags.Static | BindingFlags.Public).Where(f => f.Name != "events").ToArray();
        return new FieldInfo[0];
    }

    public static void Do(params string[] commands)
    {
        foreach (string c in commands) Program.Command(c);
    }

    public const string Levels = "Canvas/LevelModelPanel/LevelView/LevelScroll/Viewport/Content/";
    public const string StartPanel = "Canvas/LevelModelPanel/LevelStartPanel/LevelModelView/";
    public const string PowerUps = "Canvas/ShopPanel/BG/PowerUpsScroll/Viewport/Content/";

    /// <summary>From LoadScene: opens the menu, starts the level in this slot and closes its first panels.</summary>
    public static void Level(int slot)
    {
        if (Engine.sceneName == "LoadScene") Do("click Canvas/Btn_start");
        Do("click " + Levels + slot, "click " + StartPanel + "Btn_startGame", "tap");
        if (Active("Canvas/LevelGivePanel")) Do("click Canvas/LevelGivePanel/BG/Btn_exit");
    }

    /// <summary>Plays level 1 through (right, down, left) and goes home to the menu.</summary>
    public static void WinLevel1()
    {
        Level(1);
        Do("key D", "key S", "key A", "click Canvas/EndPanel/BG_success/Btn_home");
    }

    /// <summary>From LoadScene: opens the menu with levels 1 to 5 passed and level 6 (slot 7) the newest.</summary>
    public static void UpToLevel6()
    {
        Do("click Canvas/Btn_start");
        for (int level = 1; level <= 5; level++) Saves.GetLevelStarData(level).isPass = 1;
        Saves.playerConfigsData.newLevel = 6;
        Saves.playerConfigsData.isNew = 1;
        Do("key Escape", "click Canvas/Btn_start");
    }

    /// <summary>Replaces level 1's map with these rows (cells as in LevelMap.xml), then plays it.</summary>
    public static void PlayMap(params string[] rows)
    {
        Singleton<ReadXml>.GetInstance().m_LevelMapDataInfo[1].itemList = rows.Select(r => r.Split(' ').Select(int.Parse).ToArray()).ToArray();
        Level(1);
    }

    /// <summary>A private field of one of the game's objects.</summary>
    public static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o); }

    public static PlayerCtrl Player { get { return Singleton<BaseConfigs>.GetInstance().player_gameObject.GetComponent<PlayerCtrl>(); } }
    public static int Item(int id) { return Saves.GetItemsPropData(id).number; }
    public static bool Logged(string line) { return UnityEngine.Debug.lines.Contains(line); }

    public static string Text(string path) { return Program.Find(path).GetComponent<Text>().text; }
    public static bool Active(string path) { return Program.Find(path).activeInHierarchy; }
    public static LoadSaveXML Saves { get { return Singleton<LoadSaveXML>.GetInstance(); } }
}
