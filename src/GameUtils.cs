public class GameUtils
{
    /// <summary>
    /// score of the current run
    /// </summary>
    public static int SCORE;
}
