/*
 * Builds the level ahead of the hero by spawning pooled ground segments once a second while fewer
 * than 8 are alive. Start creates a pool for every ground and enemy prefab; GameStart and
 * GameResume launch the CreatGround coroutine by name, and GameOver and GamePause stop it by that
 * name. Each segment is placed after preGround using the random offSetx and offSety kept in public
 * fields, which Ground.InitPos reads back, and then becomes preGround for the next one.
 */
using UnityEngine;
using System.Collections;

public class GroundManager : MonoBehaviour {

    /// <summary>
    /// contanir of ground prefab.
    /// </summary>
    public Transform[] ground;
    public Transform[] enermy;
    /// <summary>
    /// previous ground
    /// </summary>
    public Transform preGround;
    /// <summary>
    /// height of screen
    /// </summary>
    public float screenHeigh;
    /// <summary>
    /// 用于记录偏移情况如果一直是偏移的就调整方向
    /// </summary>
    private int[] storeNum;
    private int groundType;
    private int enermyType;
    private bool isGameStart;
    public int i = 1;

    public int offSetx = 3;
    public int offSety = 1;
    void OnEnable()
    {
        GameEventManager.GameStart += GameStart;
        GameEventManager.GameOver += GameOver;
        GameEventManager.GameResume += GameResume;
        GameEventManager.GamePause += GamePause;
    }
    void OnDisable()
    {
        GameEventManager.GameStart -= GameStart;
        GameEventManager.GameOver -= GameOver;
        GameEventManager.GameResume -= GameResume;
        GameEventManager.GamePause -= GamePause;
    }

    void GameStart()
    {
        isGameStart = true;
        if (preGround == null)
        {
            // On the first run the chain starts from the ground inside the start-state clone.
            preGround = transform.parent.FindChild("StartState(Clone)/Ground");
        }
        
        StartCoroutine("CreatGround");
    }
    void GameOver()
    {
        isGameStart = false;
        StopCoroutine("CreatGround");
        
    }
    void GameResume()
    {
        // The coroutine restarts on resume, so its local index returns to 0 while storeNum keeps
        // its old values.
        StartCoroutine("CreatGround");
        isGameStart = true;
    }
    void GamePause()
    {
        isGameStart = false;
        StopCoroutine("CreatGround");
    }
	void Start () {

        foreach(Transform gd in ground)
        {
            gd.CreatePool();
        }

        foreach(Transform en in enermy)
        {
            en.CreatePool();
        }
        screenHeigh = Screen.height/100f;
        
        storeNum = new int[3];
	}
	
	// Update is called once per frame
	void Update () {
	}

    //creat groudn indefinitly
    IEnumerator CreatGround()
    {
        // Three steps are stored; after the third, two steps the same way turn the third.
        int index = 0;
        while (true)
        {
            if (GameControllor.instance.groundNum < 8)
            {
                //creat new ground from pool
                offSetx = Random.Range(1, 3);
                // Integer Random.Range excludes the upper bound: offSetx is 1 or 2, offSety -1, 0
                // or 1, groundType 0 to 4 and enermyType 0 to 2.
                offSety = Random.Range(-1, 2);
                 groundType = Random.Range(0, 5);
                enermyType = Random.Range(0,3);


                storeNum[index] = offSety;
                index++;

                // Only the third step can be turned: stored steps 1 and 1 make it -1, -1 and -1
                // make it 1; storeNum[2] still holds the unturned value.
                if (index == 3)
                {
                    if (storeNum[0] == 1 && storeNum[1] == 1)
                    {
                        offSety = -1;
                    }

                    if (storeNum[0] == -1 && storeNum[1] == -1)
                    {
                        offSety = 1;
                    }
                    index = 0;
                }
                //creat

                Transform temp = ground[groundType].Spawn();
                // Ground.OnTriggerEnter2D lowers this count again when a segment hits ExameGround.
                GameControllor.instance.groundNum++;
                //set parent
                temp.parent = transform;
                //make it first
                temp.transform.localPosition = preGround.transform.localPosition;
               //set init Postition
                Ground gd = temp.GetComponent<Ground>();
                gd.InitPos(preGround);
                

                //set enermy
                if (groundType != 4 && groundType != 2)
                {
                    // Ground types 2 and 4 get no enemy; enermyType 0 uses the first enemy prefab,
                    // 1 the second, and 2 places two of the second.
                    if (enermyType == 0)
                    {
                        //spawn first enermy
                        gd.CreatEnermyOnGround(enermy[0].Spawn());
                    }
                    else if (enermyType == 1)
                    {
                        //spawn second enermy
                        gd.CreatEnermyOnGround(enermy[1].Spawn());
                    }
                    else
                    {
                        //spawn 2 enermy
                        gd.CreatEnermyOnGround(enermy[1].Spawn());
                        gd.CreatEnermyOnGround(enermy[1].Spawn());

                    }
                }
                //cur ground ready to pre
                preGround = temp;
            }
            // The wait runs on every pass, so with 8 grounds alive the count is simply checked
            // again a second later.
            yield return new WaitForSeconds(1.0f);
        }
    }
}
