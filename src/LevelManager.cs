using UnityEngine;

/// <summary>
/// The mini-game's level: its score and the coins won in the round.
/// </summary>
public class LevelManager : MonoBehaviour {

    public static LevelManager THIS;
    public static int GlobalScore;
    public int CoinsWonREAL;

    void Awake()
    {
        THIS = this;
    }
}
