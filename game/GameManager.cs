using UnityEngine;

/// <summary>
/// Sits on the level's object and holds how the level ended.
/// </summary>
public class GameManager : MonoBehaviour
{
    public bool gameover;
    public bool levelCompleted;

    public void GameOver()
    {
        gameover = true;
    }

    public void LevelCompleted()
    {
        levelCompleted = true;
    }
}
