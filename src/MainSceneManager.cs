/*
 * Runs the main scene around the hero: during a run it scrolls the camera and the hero right at
 * speed and shows GameUtils.SCORE, and it swaps the pause panel and pause button on pause and
 * resume. OnEnable wires one click handler to four buttons, hides the UI camera and manager, shows
 * the guide and starts the main music; OnDisable undoes that, cancels SpeedUp and clears the run
 * flags. GameStart schedules SpeedUp every 30 seconds, which raises speed until it reaches 5.
 */
using UnityEngine;

public class MainSceneManager : MonoBehaviour
{

    /// <summary>
    /// background of main scene (always the first scene)
    /// </summary>
    public Transform mainBg;
    /// <summary>
    /// this panel will auto display when game pause
    /// </summary>
    public Transform pausePanel;
    public Transform guide;
    /// <summary>
    /// clouds play
    /// </summary>
    public Transform[] clouds;

    public tk2dCamera uiCamera;
    public tk2dUIManager uiManager;
    /// <summary>
    /// pause game
    /// </summary>
    public tk2dUIItem pauseBt;
    /// <summary>
    /// back tot titl scene
    /// </summary>
    public tk2dUIItem backToTileBt;
    /// <summary>
    /// resum game
    /// </summary>
    public tk2dUIItem resumeBt;
    /// <summary>
    /// mute the music;
    /// </summary>
    public tk2dUIItem mainVolBt;
    /// <summary>
    /// Rewritten every frame of a run from GameUtils.SCORE.
    /// </summary>
    public tk2dTextMesh score;
    /// <summary>
    /// camerpos speed
    /// </summary>
    public float speed;
    /// <summary>
    /// pos of camera
    /// </summary>
    public Vector3 cameraPos;
    public Camera camera;

    /// <summary>
    /// hero
    /// </summary>
    private Transform hero;
  
    /// <summary>
    /// are game start;
    /// </summary>
    private bool isGameStart;
    /// <summary>
    /// is game paused;
    /// </summary>
    private bool isPause;
    /// <summary>
    /// width of screen
    /// </summary>
    private float screenWidth;
    void OnEnable()
    {
        GameEventManager.GameStart += GameStart;
        GameEventManager.GameOver += GameOver;
        GameEventManager.GameResume += GameResume;
        GameEventManager.GamePause += GamePause;
        pauseBt.OnClickUIItem +=  BtOnClick;
        backToTileBt.OnClickUIItem += BtOnClick;
        resumeBt.OnClickUIItem += BtOnClick;
        mainVolBt.OnClickUIItem += BtOnClick;
        if(uiCamera.gameObject.activeSelf)
        {
            uiCamera.gameObject.SetActive(false);
            uiManager.gameObject.SetActive(false);
        }
        guide.gameObject.SetActive(true);
        GameControllor.instance.PlayBgMusic("main");


    }
    void OnDisable()
    {
        GameEventManager.GameStart -= GameStart;
        GameEventManager.GameOver -= GameOver;
        GameEventManager.GameResume -= GameResume;
        GameEventManager.GamePause -= GamePause;
        backToTileBt.OnClickUIItem -= BtOnClick;
        resumeBt.OnClickUIItem -= BtOnClick;
        mainVolBt.OnClickUIItem -= BtOnClick;
        if (!uiCamera.gameObject.activeSelf)
        {
            uiCamera.gameObject.SetActive(true);
            uiManager.gameObject.SetActive(true);
        }
        pausePanel.gameObject.SetActive(false);
        pauseBt.OnClickUIItem -= BtOnClick;
        CancelInvoke();
        //leaving the scene ends the run, so the next one waits for its tap
        isGameStart = isPause = false;

    }
    void GameStart()
    {
        // The hero is looked up on each start, under either StartState or a spawned clone of it.
        hero = transform.Find("StartState/Hero");
        if(hero == null)
        {
            hero = transform.Find("StartState(Clone)/Hero");
        }
        isGameStart = true;
       if(guide.gameObject.activeSelf)
       {
           guide.gameObject.SetActive(false);
       }
        pauseBt.gameObject.SetActive(true);
        // Cancelling first keeps a single SpeedUp schedule; its first call runs at once.
        CancelInvoke();
        InvokeRepeating("SpeedUp",0,30);
    }
    void GameOver()
    {
        // After game over the pause button no longer reaches BtOnClick until OnEnable subscribes
        // it again.
        pauseBt.OnClickUIItem -= BtOnClick;
        isGameStart = false;
        GameControllor.instance.PlayMusicEffec("gameover");
        CancelInvoke();
    }
    void GameResume()
    {
        isGameStart = true;
        isPause = false;
        pausePanel.gameObject.SetActive(false);
        pauseBt.gameObject.SetActive(true);
        
    }
    void GamePause()
    {
        isGameStart = false;
        isPause = true;
        pausePanel.gameObject.SetActive(true);
        pauseBt.gameObject.SetActive(false);
        
    }
    /// <summary>
    /// Buttons are told apart by GameObject name; PauseBt toggles between pause and resume using
    /// isPause.
    /// </summary>
    void BtOnClick(tk2dUIItem bt)
    {
        if (bt.name == "PauseBt")
        {
            GameControllor.instance.PlayBtMusic();
            if (!isPause)
            {
                GameEventManager.TriggerGamePause();
            }
            else
            {
                GameEventManager.TriggerResumeGame();
            }

        }

        if (bt.name == "BacktoTitleBt")
        {
            GameControllor.instance.PlayBtMusic();
            // ClearScene is raised before the scene change, which makes every enabled Ground
            // recycle itself.
            GameEventManager.TriggerClearScene();
            GameControllor.instance.InitStartState();
            transform.parent.GetComponent<AppManager>().ChangeScene("TitleScene");
        }
        if (bt.name == "MainVolumeBt")
        {
            GameControllor.instance.PlayBtMusic();
            GameControllor.instance.SoundSwitch();
        }
        if (bt.name == "ResuemBt")
        {
            GameControllor.instance.PlayBtMusic();
            GameEventManager.TriggerResumeGame();
        }
    }
        
        void Start()
        {
            isGameStart = false;
            // screenWidth must be set before CloudMove, which builds the cloud paths from it.
            screenWidth = Screen.width / 100f;
            CloudMove();

        }

        // Update is called once per frame
        void Update()
        {
           
            if (isGameStart)
            {

                // Camera and hero move by the same amount, so their horizontal gap changes only
                // through Hero's own handling.
                camera.transform.Translate(Vector3.right * Time.deltaTime * speed);
                hero.Translate(Vector3.right * Time.deltaTime * speed);
                score.text = "" + GameUtils.SCORE;
            }
        }
        /// <summary>
        /// cloud move
        /// </summary>
        private void CloudMove()
        {
            Vector3[] path = new Vector3[2];
            // Exactly four clouds are moved, so clouds needs at least four entries; their loop
            // times are 10, 17, 24 and 31 seconds.
            for (int i = 0; i < 4; i++)
            {
              
                // The local-space path runs from 1.5 units past the left edge to 1.5 past the
                // right, so an 854-pixel screen gives -5.77 to 5.77; pingPong sends each cloud
                // back and forth along it.
                path[0] = new Vector3(-screenWidth/2-1.5f, clouds[i].position.y, -0.01f);
                path[1] = new Vector3(screenWidth/2+1.5f, clouds[i].position.y, -0.01f);
          
                    iTween.MoveFrom(clouds[i].gameObject, iTween.Hash("path", path, "islocal", true, "time", 10 + i * 7f,
                    "easetype", iTween.EaseType.linear,"looptype",iTween.LoopType.pingPong));
                
               
            }
        }

        private void SpeedUp()
        {
            // Each call adds 0.02, so a rise of 1 takes 50 calls, 25 minutes; the check comes
            // before the add, so speed can end a little above 5.
            if (speed < 5)
            {
                speed += 0.02f;
            }
        }

    
}
