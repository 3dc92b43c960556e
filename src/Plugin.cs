/*
 * Patches RunManager.SetRunLevel with Harmony so that its private levels list is swapped, for that
 * call only, for a copy without the desert level, then put back. The prefix builds the filtered
 * copy and passes the original list to the postfix and finalizer through Harmony's __state. Both
 * restore it, and the finalizer also covers a throwing call. Awake applies the patch and OnDestroy
 * removes it.
 */
using System;
using HarmonyLib;
using BepInEx;
using BepInEx.Logging;
using System.Collections.Generic;

namespace NoSunstoneValley
{
    [BepInPlugin("SelbeFen.NoSunstoneValley", "No Sunstone Valley", "0.1.0")]
    public class Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// Static so the static patch methods can log; it is set in Awake before patching.
        /// </summary>
        private static ManualLogSource Log;
        private Harmony harmony;
        private void Awake()
        {
            Log = Logger;
            harmony = new Harmony("SelbeFen.NoSunstoneValley");
            harmony.PatchAll(typeof(Selection));
            Logger.LogInfo("Sunstone Valley Resort excluded from random run-level selection (host). Current scene and saves are not changed.");
        }
        private void OnDestroy() { if (harmony != null) harmony.UnpatchSelf(); }

        [HarmonyPatch(typeof(RunManager), "SetRunLevel")]
        private static class Selection
        {
            private static bool Blocked(Level level)
            {
                // Either the asset name or the narrative name matching, ignoring case, blocks a
                // level; null entries are never blocked and stay in the copy.
                return level != null &&
                    (string.Equals(level.name, "Level - Desert", StringComparison.OrdinalIgnoreCase) ||
                     string.Equals(level.NarrativeName, "Sunstone Valley Resort", StringComparison.OrdinalIgnoreCase));
            }
            [HarmonyPrefix]
            private static void Prefix(ref List<Level> ___levels, out List<Level> __state)
            {
                __state = null;
                if (___levels == null) return;
                List<Level> filtered = new List<Level>(___levels.Count);
                int removed = 0;
                foreach (Level level in ___levels)
                {
                    if (Blocked(level)) removed++; else filtered.Add(level);
                }
                // With nothing removed, __state stays null, so the postfix and finalizer leave the
                // field alone.
                if (removed == 0) return;
                // For example, a catalogue holding only the desert level and nulls leaves no
                // non-null alternative, so the original list is used unchanged.
                bool hasAlternative = false;
                foreach (Level level in filtered)
                {
                    if (level != null) { hasAlternative = true; break; }
                }
                if (!hasAlternative)
                {
                    Log.LogWarning("No alternative levels available; original selection retained.");
                    return;
                }
                // The ref assignment replaces the instance's field; the original list object
                // itself is never modified.
                __state = ___levels;
                ___levels = filtered;
                Log.LogInfo("Excluded Sunstone Valley Resort from this selection; original level catalogue will be restored afterwards.");
            }
            [HarmonyPostfix]
            private static void Postfix(ref List<Level> ___levels, List<Level> __state)
            {
                if (__state != null) ___levels = __state;
            }
            [HarmonyFinalizer]
            private static Exception Finalizer(Exception __exception, ref List<Level> ___levels, List<Level> __state)
            {
                if (__state != null) ___levels = __state;
                // Returning the exception lets it propagate unchanged.
                return __exception;
            }
        }
    }
}
