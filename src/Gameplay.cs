/*
 * Remembers the last awoken instance so static GameOver can show that instance's game-over screen.
 */
using UnityEngine;

public class Gameplay : MonoBehaviour
{
    public GameObject gameOverScreen;

    private static Gameplay instance;

    void Awake()
    {
        instance = this;
    }

    public static void GameOver()
    {
        instance.gameOverScreen.SetActive(true);
    }
}
