/*
 * Runs the title menu: three tk2d buttons share one click handler that dispatches on the button's
 * GameObject name, and the UI camera is shown on enable and hidden on disable. The rank panel is
 * parked off-screen at y=10, bounces into view at y=0 when a best score exists, and is sent back
 * up by a held left mouse button.
 */
using UnityEngine;

public class TitleSceneManager : MonoBehaviour
{
    public Transform rankPanel;
    public tk2dUIItem volumeBt;
    public tk2dUIItem startBt;
    public tk2dUIItem rankBt;
    public tk2dCamera uiCamera;

	private void OnEnable()
    {
        this.volumeBt.OnClickUIItem += this.BtOnClick;
        this.startBt.OnClickUIItem += this.BtOnClick;
        this.rankBt.OnClickUIItem += this.BtOnClick;


        if (!uiCamera.gameObject.activeSelf)
        {
            uiCamera.gameObject.SetActive(true);
        }

        GameControllor.instance.PlayBgMusic("title");
    }

    private void OnDisable()
    {
        this.volumeBt.OnClickUIItem -= this.BtOnClick;
        this.startBt.OnClickUIItem -= this.BtOnClick;
        this.rankBt.OnClickUIItem -= this.BtOnClick;

        if (rankPanel != null)
        {
            iTween.Stop(this.rankPanel.gameObject);
        }

        this.rankPanel.position = new Vector3(0, 10, 0);
        uiCamera.gameObject.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }



        if (Input.GetMouseButton(0))
        {
            // This is an exact compare, so only a panel that has finished its tween to y=0 is
            // dismissed; a press while it is still moving has no effect.
            if (this.rankPanel.position.y == 0)
            {
                this.rankPanel.position = new Vector3(0, 10, 0);
            }
        }
    }


    private void BtOnClick(tk2dUIItem bt)
    {
        // Dispatch depends on these exact object names, so a renamed button stops responding
        // without any error.
        if (bt.name == "StartBt")
        {
            GameControllor.instance.PlayBtMusic();
            this.transform.parent.GetComponent<AppManager>().ChangeScene("MainScene");
        }

        if (bt.name == "VolumBt")
        {
            GameControllor.instance.PlayBtMusic();
            GameControllor.instance.SoundSwitch();
        }

        if (bt.name == "RankBt")
        {
            SSWPrefs.Init("YOUR_PREFS_KEY");
            // With no saved best score, the panel stays hidden.
            if (SSWPrefs.HasKey("BestScore"))
            {
                RanKManager.GetInstance.ChangeRankPanel();
                iTween.MoveTo(this.rankPanel.gameObject, iTween.Hash("position", new Vector3(0, 0, -1),
                                                                    "delay", 0.5f,
                                                                    "time", 0.6f,
                                                                    "easetype", iTween.EaseType.easeOutBounce));
            }
        }
    }
}
