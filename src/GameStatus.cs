using UnityEngine;

/// <summary>
/// 游戏状态: builds the world of the chosen save slot, then shows the loading screen.
/// </summary>
public class GameStatus : IApplicationStatus
{
    public override void OnEnterStatus()
    {
        GameManager game = GameManager.Instance;
        MapManager.Init();
        // LoginStatus has already cleared the last game; clearing again here would reload the slot
        // names from disk and lose the slot that ArchiveWindow just added. The parents and pools
        // come first: loading the slot puts its saved buildings, items and nodes under them.
        game.StartGame();
        game.LoadInitData();
        game.CreatePlayer();
        // A slot with no saved land is a new game: it starts on the first land of the map table.
        if (game.MapData.LandDatas.Count == 0)
        {
            MapManager.CreateLand(Vector3.zero, Vector2.zero, MapManager.Direction.Origin, 0);
        }
        // Nothing saves the airship, its respawn point and the tombstone, so each start places them.
        game.CreateFeiChuan(new Vector3(3.5f, 0, 1.5f));
        UIManager.CloseUIWindow<LoginWindow>(false);
        UIManager.OpenUIWindow<LoadingWindow>();
    }
}
