// Stands in for the framework's audio player: nothing is heard; it records the music playing and
// the recent sound effects, and keeps the volumes.
using System.Collections.Generic;

public static class AudioPlayManager
{
    public static float MusicVolume = 1;
    public static float SFXVolume = 1;
    public static string CurrentMusic;
    public static readonly List<string> RecentSFX = new List<string>();

    public static void Reset()
    {
        MusicVolume = 1;
        SFXVolume = 1;
        CurrentMusic = null;
        RecentSFX.Clear();
    }

    public static void PlayMusic2D(string name, int channel)
    {
        CurrentMusic = name;
    }

    public static void PlaySFX2D(string name, float volumeScale = 1)
    {
        RecentSFX.Add(name);
        if (RecentSFX.Count > 20)
        {
            RecentSFX.RemoveAt(0);
        }
    }
}
