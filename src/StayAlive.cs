/*
 * Singleton that calls the base DontDestroyOnLoad in Awake. When exclusiveToThisScene is set, it
 * also passes the name of the scene active at Awake to SetExclusiveScene.
 */
using Core;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StayAlive : Singleton<StayAlive>
{
    [SerializeField]
    private bool exclusiveToThisScene;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad();

        if (exclusiveToThisScene)
        {
            SetExclusiveScene(SceneManager.GetActiveScene().name);
        }
    }
}
