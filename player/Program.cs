// Stand-in for the Unity player (the host): the start program that boots the game and runs its frames.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// The start program: the engine host's part. It boots the game at the main menu, then reads
/// commands (see Commands) from standard input, one a line, running frames after each, until
/// `quit`, the end of input, or Application.Quit.
///
///   dotnet run --project player [--data PATH]
///
/// --data PATH sets where Application.persistentDataPath points (default: ./PlayerData).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string dataPath = Path.Combine(Environment.CurrentDirectory, "PlayerData");
        for (int i = 0; i < args.Length; ++i)
        {
            if ((args[i] == "--data" || args[i] == "-d") && i + 1 < args.Length)
            {
                dataPath = args[++i];
            }
            else if (args[i] == "--help" || args[i] == "-h")
            {
                Console.WriteLine("usage: Player [--data PATH]   then commands on standard input:");
                Console.WriteLine("  ui OBJECT[#N] METHOD [ARG] | type OBJECT[#N] TEXT | set OBJECT[#N] VALUE");
                Console.WriteLine("  point X Z | click [X Z] | hover OBJECT[#N] | hover - | key ACTION [X Y] [SECONDS]");
                Console.WriteLine("  wait SECONDS | show [OBJECT[#N]] | quit");
                return 0;
            }
            else
            {
                Console.Error.WriteLine("unknown option " + args[i] + " (usage: Player [--data PATH])");
                return 2;
            }
        }

        Game.Boot(Path.GetFullPath(dataPath));

        TextWriter output = Console.Out;
        string line;
        while (!Commands.Ended && (line = Console.In.ReadLine()) != null)
        {
            if (!Commands.Run(line, output))
            {
                break;
            }
        }
        output.Flush();
        return 0;
    }
}

/// <summary>
/// The game's start, in one place for the program and the tests: a fresh session, both scenes
/// registered, the main menu loaded.
/// </summary>
public static class Game
{
    public const int MainMenuIndex = 0;
    public const int FarmIndex = 1;

    private static bool booted;

    /// <summary>
    /// Resets the engine and the game's session state (as a new process would have it), points
    /// persistentDataPath at dataPath, registers scene 0 (main menu) and scene 1 (farm; its builder
    /// registers the farm prefabs), loads scene 0 and runs its first frame (Awake, OnEnable, Start).
    /// </summary>
    public static void Boot(string dataPath)
    {
        EngineHost.Reset();
        if (booted)
        {
            // a process starts with these; a second boot puts them back
            ResetSessionState();
        }
        booted = true;
        Commands.Reset();
        if (dataPath != null)
        {
            Directory.CreateDirectory(dataPath);
            EngineHost.PersistentDataPath = dataPath;
        }
        RegisterScenes();
        EngineHost.LoadSceneNow(MainMenuIndex);
        // The first frame: Start runs (the menu hides its slot panel) before any input.
        EngineHost.Frame();
    }

    /// <summary>
    /// Scene builders by build index, as SceneController loads them.
    /// </summary>
    public static void RegisterScenes()
    {
        EngineHost.RegisterScene(MainMenuIndex, MainMenuScene.Build);
        EngineHost.RegisterScene(FarmIndex, FarmScene.Build);
    }

    /// <summary>
    /// Puts every static field of the game's classes back to its value at process start: fields
    /// go to their defaults, then each class's static initializer runs again. So a second Boot in
    /// one process (tests) starts a session like a new run: StartupLoader loads data and settings
    /// again, the save slot infos, inventory, flags and singletons are those of a fresh start.
    /// </summary>
    public static void ResetSessionState()
    {
        Assembly game = typeof(MainMenuController).Assembly;
        Type[] types;
        try
        {
            types = game.GetTypes();
        }
        catch (ReflectionTypeLoadException e)
        {
            types = e.Types;
        }
        const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        foreach (Type type in types)
        {
            if (type == null || type.ContainsGenericParameters || type.IsDefined(typeof(CompilerGeneratedAttribute), false))
            {
                continue;
            }
            foreach (FieldInfo field in type.GetFields(flags))
            {
                if (field.IsLiteral || field.IsInitOnly)
                {
                    continue;
                }
                try
                {
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
                catch (Exception)
                {
                    // a field that cannot be written keeps its value
                }
            }
            if (type.TypeInitializer != null)
            {
                try
                {
                    type.TypeInitializer.Invoke(null, null);
                }
                catch (Exception)
                {
                    // a failing initializer leaves the defaults
                }
            }
        }
    }
}
