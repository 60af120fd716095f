/// <summary>
/// 游戏事件：开始、结束、暂停、继续和清理场景，由各脚本订阅。
/// </summary>
public static class GameEventManager
{
    public delegate void GameEvent();

    public static event GameEvent GameStart, GameOver, GameResume, GamePause, ClearScene;

    public static void TriggerGameStart()
    {
        if (GameStart != null) GameStart();
    }

    public static void TriggerGameOver()
    {
        if (GameOver != null) GameOver();
    }

    public static void TriggerGamePause()
    {
        if (GamePause != null) GamePause();
    }

    public static void TriggerResumeGame()
    {
        if (GameResume != null) GameResume();
    }

    public static void TriggerClearScene()
    {
        if (ClearScene != null) ClearScene();
    }
}
