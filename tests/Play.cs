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

    public static string Text(string path) { return Program.Find(path).GetComponent<Text>().text; }
    public static bool Active(string path) { return Program.Find(path).activeInHierarchy; }
    public static LoadSaveXML Saves { get { return Singleton<LoadSaveXML>.GetInstance(); } }
}
