/*
 * A lazily created singleton that builds a new GameCtrl object for each normal game and keeps the
 * latest one so the UI can reach it.
 */
using UnityEngine;

public class GameManager
{
    private static GameManager instance;

    private GameCtrl curGameCtrl;

    public static GameManager GetInstance()
    {
        if (instance == null)
        {
            instance = new GameManager();
        }
        return instance;
    }

    public void EnterNormalGame()
    {
        // Each call makes a new object and replaces the reference.
        curGameCtrl = new GameObject("GameCtrl").AddComponent<GameCtrl>();
        curGameCtrl.Init();

    }


    public GameCtrl GetCurGameCtrl()
    {
        return curGameCtrl;
    }
}
