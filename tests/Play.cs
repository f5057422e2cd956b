using System.IO;
using System.Linq;
using System.Reflection;
using RS;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a game as a fresh launch, with its own prefs file holding the saved level.
/// </summary>
public static class Play
{
    public static void Start(string game, int savedLevel = 0)
    {
        UnityEngine.PlayerPrefs.path = Path.GetTempFileName();
        RS.UI.LEVEL = savedLevel;
        GameManager.deathCount = 0;
        typeof(GameManager).GetField("isFirstLoading", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
        Program.Start(game);
    }

    public static void Run(params string[] commands) => commands.ToList().ForEach(Program.Run);

    public static T Find<T>() => Object.FindObjectOfType<T>();

    public static Block[] Floor => Object.FindObjectsOfType<Block>().Where(b => b.walkable).ToArray();
}
