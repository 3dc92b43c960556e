// Plays the host: creates the plug-in, loads it, picks, unloads it and picks again.
using System;
using HarmonyLib;
using NoSunstoneValley;

Plugin plugin = new Plugin();
RunManager manager = new RunManager();
foreach (string arg in args)
{
    string[] names = arg.Split('|', 2);
    manager.levels.Add(arg == "" ? null : new Level { name = names[0], NarrativeName = names.Length > 1 ? names[1] : null });
}
foreach (string method in new[] { "Awake", "OnDestroy" })
{
    AccessTools.Method(typeof(Plugin), method).Invoke(plugin, null);
    for (int i = 0; i < 5; i++)
    {
        manager.SetRunLevel();
        Console.WriteLine("Picked: " + (manager.levelCurrent?.name ?? "(null)"));
    }
}
