/*
 * Plays the attached AudioSource as soon as the object wakes, lets callers pause or resume it, and
 * shows a quit-confirmation window once Escape is pressed. Update only raises the IsEscape flag,
 * OnGUI draws the window on each GUI pass while the flag is set, and the window's cancel button
 * lowers it again.
 */
using UnityEngine;

public class GameSwitch : MonoBehaviour {

    public GameObject mainSquare;

    public GameObject uiManager;

    bool IsEscape;

    void Awake()
    {
        GetComponent<AudioSource>().Play();
    }

    void Start()
    {
       
    }

    //开启背景音乐
    public void TurnOnMusic()
    {
        GetComponent<AudioSource>().Play();
    }

    //关闭背景音乐
    public void TurnOffMusic()
    {
        GetComponent<AudioSource>().Pause();
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            IsEscape = true;
        }
    }

    void OnGUI()
    {
        if (IsEscape == true)
        {
            // The 300x150 window is centred on screen; on a 1920x1080 screen its top-left corner
            // lands at (810, 460).
            GUI.Window(0, new Rect(Screen.width / 2 - 150, Screen.height / 2 - 80, 300, 150), DrawMyWindow, "退出提示");
        }
    }

    void DrawMyWindow(int id)
    {
        GUIStyle style2 = new GUIStyle();
        style2.fontSize = 25;
        style2.normal.textColor = Color.white;
        GUI.Label(new Rect(75, 30, 200, 100), "您是否要退出?",style2);

        if (GUI.Button(new Rect(150, 85, 148, 65), "退出"))
        {
            Application.Quit();
        }
        if (GUI.Button(new Rect(1, 85, 148, 65), "取消"))
        {
            IsEscape = false;
        }
    }

    public void SwitchToGame(int lv)
    {
        mainSquare.SetActive(true);
        uiManager.SetActive(true);
    }
}
