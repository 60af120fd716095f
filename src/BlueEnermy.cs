using UnityEngine;

public class BlueEnermy : MonoBehaviour
{
    private Transform hero;
    private float screenWidth;
    private Vector3 parPosition;
    private float parGroundWidth;
    private tk2dSpriteAnimator selfAnimator;
    //how fast enermy run when hero near 
    public float speed = 20f;
    //position of die
    public float diePosx = 0.3f;
    public float diePosy = 0.05f;
    //has this enermy die;
    private bool isDie;
    //hero has passed this enermy
    private bool isAddScore;

    private bool isGameStart;
    void OnEnable()
    {
        isAddScore = false;
        //the hero of a new run is a new object
        hero = GameObject.Find("Hero").transform;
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
       
        
    }

    void GameOver()
    {
        isGameStart = false;
    }
    void GameResume()
    {
        isGameStart = true;
        selfAnimator.Resume();
    }
    void GamePause()
    {
        isGameStart = false;
        selfAnimator.Pause();
    }
	void Start () {

        isDie = false;
        parPosition = transform.parent.position;
        parGroundWidth = transform.parent.GetComponent<tk2dSprite>().GetBounds().size.x;
        // The recycle threshold is the parent ground's x minus one full ground width, so the enemy
        // is recycled only after it has moved that far left of its platform.
        parPosition = new Vector3(parPosition.x-parGroundWidth,parPosition.y,parPosition.z);
        selfAnimator = GetComponent<tk2dSpriteAnimator>();
        // Screen.width/100f keeps the fraction, so an 854-pixel-wide screen gives 8.54.
        screenWidth = Screen.width/100f;
        isGameStart = true;
	}
	// Update is called once per frame
	void Update () {

        if (isGameStart)
        {
            //if enermy is out of screen 
            if (transform.position.x < parPosition.x)
            {

                // Recycle is not followed by a return, so the rest of this frame's checks still
                // run on the recycled object.
                this.Recycle<BlueEnermy>();
            }
            //if hero is near run far away
            if (transform.position.x - hero.position.x < screenWidth)
            {
                transform.Translate(Vector3.left * Time.deltaTime * speed);
            }

            if (!isAddScore)
            {
                // Score is added once each time the enemy is spawned; OnEnable clears isAddScore.
                if (transform.position.x < hero.position.x)
                {
                    isAddScore = true;
                    GameUtils.SCORE++;
                }
            }
        }
        
        
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other!=null)
        {
            if (other.tag == "ExameGround")
            {
                this.Recycle<BlueEnermy>();
            }
        }

    }

    /// <summary>
    /// Shifts the enemy by diePosx and diePosy before the death clip so that clip lines up with the
    /// run pose.
    /// </summary>
    public void BeKilled()
    {
        Vector3 temp = transform.position;
        transform.position = new Vector3(temp.x+diePosx,temp.y+diePosy,temp.z);
        selfAnimator.Stop();
        isDie = true;
        selfAnimator.Play("Enermy1RunIntoDie");
    }
}
