using UnityEngine;

/// <summary>
/// Play modes: the level reached in the rifle and assault series, kept in PlayerPrefs.
/// </summary>
public class PlayModes : MonoBehaviour
{
    /// <summary>
    /// Seeds both series at level 1 where nothing is saved yet; saved levels are kept.
    /// </summary>
    public void Load()
    {
        if (!PlayerPrefs.HasKey("CurrentRifleLevel"))
            PlayerPrefs.SetInt("CurrentRifleLevel", 1);
        if (!PlayerPrefs.HasKey("CurrentShotgunLevel"))
            PlayerPrefs.SetInt("CurrentShotgunLevel", 1);
    }
}
