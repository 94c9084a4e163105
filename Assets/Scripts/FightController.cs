using UnityEngine;

/// <summary>
/// The battle scene: what the player had before the fight, the heroes in it and its camera.
/// </summary>
public class FightController : MonoBehaviour
{
    public static FightController Instance;
    public static Camera CurrentCamera;

    public Camera FightCamera;
    public int gold;
    public int CurrentRushEnemyCount;
    public int PlayerHeroesCount;
    public bool HeroesPaused;

    void Awake()
    {
        Instance = this;
        CurrentCamera = FightCamera;
    }

    public void PauseHeroes(bool pause)
    {
        HeroesPaused = pause;
    }
}
