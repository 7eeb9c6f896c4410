using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using StockExchange;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh run of the game: the static state of the game and the engine as at start, its own
/// data folder, a fixed seed and the example's scenes. The steps are the example's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string data = Path.Combine(Path.GetTempPath(), "stock-tests", Guid.NewGuid().ToString());
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter Output = new StringWriter();

    protected GameTest()
    {
        Restart();
        Console.SetOut(Output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        if (Directory.Exists(data))
            Directory.Delete(data, true);
    }

    /// <summary>As a new start of the program: the static state is as at start; the saved data stays.</summary>
    protected void Restart()
    {
        foreach (Type type in typeof(Player).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes()))
        {
            if (type.ContainsGenericParameters || type.Name.StartsWith("<"))
                continue;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            // The runtime runs a static constructor only once; a call of its own runs it again.
            if (type.TypeInitializer != null)
            {
                DynamicMethod init = new DynamicMethod("init", null, Type.EmptyTypes, type.Module, true);
                ILGenerator il = init.GetILGenerator();
                il.Emit(OpCodes.Call, type.TypeInitializer);
                il.Emit(OpCodes.Ret);
                init.Invoke(null, null);
            }
        }
        Application.persistentDataPath = data;
        UnityEngine.Random.InitState(7);
        Scenes.Register();
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
    }

    protected static T Find<T>(string path) => Program.Find(path).GetComponent<T>();

    protected static string TextAt(string path) => Program.Find(path)?.GetComponent<Text>().text;

    protected static bool Shown(string path) => Program.Find(path) != null;

    /// <summary>A later start: the loading screen goes to the lobby.</summary>
    protected static void Lobby()
    {
        Settings.isFirstStartup = false;
        DataSaver.SaveSettings();
        SceneManager.LoadScene("Loading");
        Do("wait 8");
    }

    /// <summary>A single-player game, started, with round 1 at the player's seat.</summary>
    protected static void Started()
    {
        Lobby();
        Do("click SinglePlayer", "click StartGame");
    }

    protected static GameManager Manager => GameManager.singleton;
    protected static Player Me => GameManager.LocalPlayer;
    protected static Company Co(string name) => CompanyListHandler.FindCompanyByName(name);
}
