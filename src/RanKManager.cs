using UnityEngine;

/// <summary>
/// On the rank panel: shows the saved best score.
/// </summary>
public class RanKManager : MonoBehaviour
{
    private static RanKManager instance;

    public static RanKManager GetInstance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    public void ChangeRankPanel()
    {
        GetComponent<tk2dTextMesh>().text = "" + SSWPrefs.GetInt("BestScore");
    }
}
