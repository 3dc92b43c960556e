// Plain stand-in for the Unity game: its levels and the run manager that picks the run's level.
using System;
using System.Collections.Generic;

public class Level
{
    public string name;
    public string NarrativeName;
}

public class RunManager
{
    public List<Level> levels = new List<Level>();
    public Level levelCurrent;
    public void SetRunLevel()
    {
        levelCurrent = levels[Random.Shared.Next(levels.Count)];
    }
}
