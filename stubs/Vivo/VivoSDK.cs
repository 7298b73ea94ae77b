// Stands in for the Vivo ad SDK wrapper: no ad is ever available. A rewarded video ends unwatched
// unless a test sets VideosWatched; then it grants what the game's callers show for the mode.
public class VivoSDK
{
    public static bool VideosWatched;

    public void ShowProb()
    {
    }

    public void VivoNativeLoadAd()
    {
    }

    public void VivoVideoLoadAd()
    {
        GameManager game = GameManager.Instance;
        switch (game.ADVideoMode)
        {
            case ADVideoMode.Revive:
                // A watched revive uses one of the day's revives, as a watched gold video uses one of its.
                if (VideosWatched) game.DeathRecordData.SetReviveNum(game.DeathRecordData.ReviveNum - 1);
                GlobalEvent.DispatchEvent(VideosWatched ? UIEventType.AdRevive : UIEventType.AdVideoClose);
                break;
            case ADVideoMode.Gold when VideosWatched:
                // VideoWindow's offer: 50 + (10 - GoldNum) * 25 gold and 10 + (10 - GoldNum) * 5 diamonds.
                int goldNum = game.DeathRecordData.GoldNum;
                game.PlayerData.Gold += 50 + (10 - goldNum) * 25;
                game.PlayerData.Diamond += 10 + (10 - goldNum) * 5;
                game.DeathRecordData.SetGoldNum(goldNum - 1);
                break;
            case ADVideoMode.Box when VideosWatched:
                // As ItemTips does for a box whose time is up.
                UIManager.OpenUIWindow<RewardWindow>();
                break;
        }
    }
}
