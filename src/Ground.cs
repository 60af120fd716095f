/*
 * Implements one pooled ground segment of the scrolling level. GroundManager spawns it, copies the
 * previous segment's local position onto it, then calls InitPos to move it past that segment and
 * CreatEnermyOnGround for each enemy it places. It recycles itself on ClearScene, or on touching
 * ExameGround, where it also lowers the live-ground count that limits spawning.
 */
using UnityEngine;

public class Ground : MonoBehaviour {


    /// <summary>
    /// ground max height
    /// </summary>
    public float maxHeight;
    /// <summary>
    /// ground min height
    /// </summary>
    public float minHeight;
    /// <summary>
    /// groundmanager instance
    /// </summary>
    private GroundManager gm;

    public float enermyGroundEdgeOffset = 5;
    void OnEnable()
    {
        GameEventManager.GameStart += GameStart;
        GameEventManager.GameOver += GameOver;
        GameEventManager.GameResume += GameResume;
        GameEventManager.GamePause += GamePause;
        GameEventManager.ClearScene += ClearScene;
    }
    void OnDisable()
    {
        GameEventManager.GameStart -= GameStart;
        GameEventManager.GameOver -= GameOver;
        GameEventManager.GameResume -= GameResume;
        GameEventManager.GamePause -= GamePause;
        GameEventManager.ClearScene -= ClearScene;
    }
    void GameStart()
    {
    }
    void GameOver()
    {
    }
    void GameResume()
    {
    }
    void GamePause()
    {
    }
    void ClearScene()
    {
        this.Recycle<Ground>();
    }
    
    void Start()
    {
        
        transform.localScale = new Vector3(1,1,1);
    }
    /// <summary>
    /// ground's pos must depend prefab;
    /// </summary>
    /// <param name="pre"></param>
    public void InitPos(Transform pre)
    {
        // When pre is this same transform, the position is left as it is.
        if(!transform.Equals(pre))
        {
            //get ground manager instance.
            gm = transform.parent.GetComponent<GroundManager>();
            //get pre ground position;
            Vector3 prePos = transform.position;
            
            //get pre and this width
            float preW = pre.GetComponent<tk2dSprite>().GetBounds().size.x * 0.5f;
            float groundH = this.GetComponent<tk2dSprite>().GetBounds().size.y * 0.5f;
            float curW = this.GetComponent<tk2dSprite>().GetBounds().size.x * 0.5f;
            // prePos is this ground's own position, which the caller just copied from the previous
            // one; the new centre sits both half-widths plus the gap further right, so widths 4
            // and 6 with offSetx 2 give prePos.x + 2 + 3 + 2 = prePos.x + 7.
            float tempx = prePos.x + preW + curW + gm.offSetx;
            // The height steps by the manager's offSety of -1, 0 or 1 and is then clamped to
            // minHeight..maxHeight.
            float tempy = prePos.y+ gm.offSety;
            if(tempy>maxHeight)
            {
                tempy = maxHeight;
            }
            if(tempy<minHeight)
            {
                tempy = minHeight;
            }

            transform.position= new Vector3(tempx,tempy,prePos.z);
        }
      
    }

    public void CreatEnermyOnGround(Transform en)
    {
        
        en.parent = transform;
        en.position = transform.position;
        float groundWidth = this.GetComponent<tk2dSprite>().GetBounds().size.x;
        float groundHeigh = this.GetComponent<tk2dSprite>().GetBounds().size.y;
        float enmerH = en.GetComponent<BoxCollider2D>().size.y * en.localScale.x;
        // The x offset from the centre is random between a fifth of the width to the left and the
        // right edge less enermyGroundEdgeOffset.
        float enmerX = Random.Range(-groundWidth*0.2f,groundWidth*0.5f-enermyGroundEdgeOffset);
        // The enemy's collider bottom rests on the ground's top: a ground 2 high at y 0 and a
        // collider 1 high at localScale.x 1 give y 1.5.
        float enmerPosy = groundHeigh * 0.5f + transform.position.y + enmerH * 0.5f;
        en.position = new Vector3(en.transform.position.x + enmerX, enmerPosy,0);
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "ExameGround")
        {
            GameControllor.instance.groundNum--;
            this.Recycle<Ground>();

        }
    }
	void Update () {
	}
}
