using PathologicalGames;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 启动: builds the scene the scripts expect (the GameManager, the cameras, the arena, the pools
/// and the event system), then enters the title screen.
/// </summary>
public static class GameStart
{
    [RuntimeInitializeOnLoadMethod]
    static void OnGameStart()
    {
        GameManager.Instance = GameObjectManager.CreateGameObject("GameManager", null).GetComponent<GameManager>();
        GameManager.Instance.VivoSDK = new VivoSDK();
        GameObjectManager.CreateGameObject("UICamera", null);
        GameObjectManager.CreateGameObject("CameraRig", null);
        GameObjectManager.CreateGameObject("FightLand", null);
        PoolManager.Pools.Create("Collection");
        PoolManager.Pools.Create("Monster");
        new GameObject("EventSystem").AddComponent<EventSystem>();
        ApplicationStatusManager.EnterStatus<LoginStatus>(false);
    }
}
