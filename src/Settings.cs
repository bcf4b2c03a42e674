/*
 * Keeps the tutorial-finished flag as the PlayerPrefs int 1; the check is false when the key is
 * absent or holds another value.
 */
using UnityEngine;

public static class Settings
{
    const string KeyHasFinishedTutorial = "KeyHasFinishedTutorial";
    const int HasFinished = 1;

    public static bool HasFinishedTutorial()
    {
        return PlayerPrefs.HasKey(KeyHasFinishedTutorial) && PlayerPrefs.GetInt(KeyHasFinishedTutorial) == HasFinished;
    }

    public static void SetFinishedTutorial()
    {
        PlayerPrefs.SetInt(KeyHasFinishedTutorial, HasFinished);
    }
}
