/*
 * Controls the player character: it reads taps, applies jump forces and decides each way a run
 * ends. A tap while idle raises GameStart, but only before the first start; during a run a
 * left-half tap jumps while jumps remain and a right-half tap attacks. Horizontal motion comes
 * from MainSceneManager moving the transform, since FixedUpdate clears horizontal velocity, and
 * Update keeps the hero no further right than the camera and ends the game once it drops more than
 * dieOffSetOfScre behind. Landing on Ground restores the jump count; touching an enemy or
 * ExameGround ends the run.
 */
using UnityEngine;
using System.Collections;

public class Hero : MonoBehaviour
{

    /// <summary>
    /// has the hero attack 
    /// </summary>
    public bool isAttack;
    /// <summary>
    /// is hero jump;
    /// </summary>
    public bool isJump;
    /// <summary>
    /// jump force;
    /// </summary>
    public Vector2 jumpForce;
    /// <summary>
    /// Jumps allowed between landings; copied into jumpTime at Start and on each landing.
    /// </summary>
    public int jump_Times;
    /// <summary>
    /// in this game ,the hero is move and jump.
    /// </summary>
    private tk2dSprite body;
    /// <summary>
    /// this var only for leg image because you want to change the image and like flash walk.
    /// </summary>
    private tk2dSprite leg;

    private tk2dSpriteAnimator bodyAnima;
    private tk2dSpriteAnimator legAnima;

    /// <summary>
    /// 用于记录hero开始的得到的旋转值。因为将不转向length
    /// </summary>
    private Quaternion startState;

    private float initPos;
    private int jumpTime;
    private float width;
    private float hight;

    private bool isGameStart;
    private bool startOnce;

    private Camera camera;

    /// <summary>
    /// when hero go far away from camera to death
    /// </summary>
    private float dieOffSetOfScre = 3;
    private float speed = 100;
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
        // startOnce lets only the first GameStart set isGameStart; every GameStart still restarts
        // the step sound.
        if (startOnce)
        {
            startOnce = false;
            isGameStart = true;
        }
        StartCoroutine("PlayStepMusic");
    }
    void GameOver()
    {
        isGameStart = false;
        // stop jump
        iTween.Stop(body.gameObject);
        StopCoroutine("PlayStepMusic");
    }
    void GameResume()
    {
        initPos = camera.transform.position.x - transform.position.x;
        bodyAnima.Resume();
        legAnima.Resume();
        // The body was made kinematic on pause so gravity and forces stopped acting; resuming
        // hands it back to physics.
        rigidbody2D.isKinematic = false;
        StartCoroutine("PlayStepMusic");
        isGameStart = true;
        iTween.Resume();
    }
    void GamePause()
    {
        bodyAnima.Pause();
        legAnima.Pause();
        rigidbody2D.isKinematic = true;
        isGameStart = false;
        StopCoroutine("PlayStepMusic");
        iTween.Pause();

    }
    void Start()
    {
        isGameStart = false;
        camera = transform.root.GetComponent<AppManager>().mainSceneManage.camera;
        // Screen size in hundreds of pixels.
        width = Screen.width / 100f;
        hight = Screen.height / 100f;
        jumpTime = jump_Times;
        body = transform.FindChild("Body").GetComponent<tk2dSprite>();
        leg = transform.FindChild("HeroLeg").GetComponent<tk2dSprite>();
        bodyAnima = transform.FindChild("Body").GetComponent<tk2dSpriteAnimator>();
        legAnima = transform.FindChild("HeroLeg").GetComponent<tk2dSpriteAnimator>();
        isAttack = false;
        isJump = false;
        startOnce = true;
        // This overrides the field initializer of 3.
        dieOffSetOfScre = 3.5f;

        startState = transform.rotation;


    }
    void FixedUpdate()
    {
        // Clearing x velocity every physics step leaves the physics engine only vertical motion,
        // including after the x changes made in HeroJump.
        if (rigidbody2D.velocity.x > 0 | rigidbody2D.velocity.x < 0 )
        {
            rigidbody2D.velocity = new Vector2(0,rigidbody2D.velocity.y);
        }
    }
    // Update is called once per frame
    void Update()
    {

        if (isGameStart)
        {
            //jump and attack button ont click down
            if(Input.GetMouseButtonDown(0))
            {
                Vector2 tempPos = Input.mousePosition;
                // Left half of the screen jumps; the top 100 pixels are excluded, since hight*100
                // is the screen height.
                if(tempPos.x<width*50&&tempPos.y<hight*100-100&&jumpTime>0)
                {
                    HeroJump();
                    jumpTime--;
                }
                // Attacking needs a touch strictly right of centre and jumpTime equal to 2; a
                // touch exactly at the centre does neither.
                if(tempPos.x>width*50&&jumpTime==2)
                {
                    HeroAttack();
                }
            }
            //hero pos limit
            if(camera.transform.position.x<transform.position.x)
            {
                transform.position = new Vector3(camera.transform.position.x,transform.position.y,transform.position.z);
            }

            // With dieOffSetOfScre at 3.5, a hero at x 10 dies once the camera passes x 13.5.
            if (camera.transform.position.x - transform.position.x > dieOffSetOfScre)
            {
               
                iTween.Stop(body.gameObject);
                leg.gameObject.SetActive(false);
                bodyAnima.Play("HeroFallDie");
                collider2D.isTrigger = true;
                GameControllor.instance.ShakeCamera();
                GameEventManager.TriggerGameOver();
            }

        }else
        {
            // on touch game start
            if (Input.GetMouseButtonDown(0))
            {
                // Taps between runs are ignored once the first start has happened.
                if (startOnce)
                {
                  
                    GameEventManager.TriggerGameStart();
                }

            }
        }
    }
    void HeroAttack()
    {
        //play attck anima
        bodyAnima.Play("HeroAttack");
        // Stopping first restarts the 0.334-second isAttack window on each attack rather than
        // running two at once.
        StopCoroutine("BeAttack");
        GameControllor.instance.PlayMusicEffec("attack");
        StartCoroutine("BeAttack");
    }

    void HeroJump()
    {
        bodyAnima.Stop();
        isJump = true;
        leg.gameObject.SetActive(false);
        // The body shows the single frame j14; the tween below tilts it and on completion calls
        // PlayFallToGroundAnima on this GameObject.
        body.SetSprite("j14");
        //play jump anima( always notify)
        iTween.RotateBy(body.gameObject,iTween.Hash("amount", new Vector3(0,0,-3.5f),"time",0.3f,"speed",200,
            "oncomplete", "PlayFallToGroundAnima", "oncompletetarget", this.gameObject));
        Vector2 tV = rigidbody2D.velocity;
        // Rotations are reset so each jump starts from the rotation saved at Start.
        transform.rotation = startState;
        body.transform.rotation = Quaternion.identity;
        leg.transform.rotation = Quaternion.identity;
        // Falling faster than 0.2 downward clears vertical speed and applies 1.3 times the force,
        // so a jump made while falling still lifts.
        if (tV.y < -0.2f)
        {
            if(tV.x<0)
            {
                rigidbody2D.velocity = new Vector2(-tV.x,tV.y);
            }
            rigidbody2D.velocity = new Vector2(tV.x,0);
            rigidbody2D.AddForce(jumpForce * 1.3f);

        }
        else if (jumpTime == 1)
        {
            // Update decrements jumpTime after this call, so 1 here marks the last remaining jump:
            // with jump_Times at 2 the first jump uses full force and the second 0.8 of it, unless
            // falling.
            rigidbody2D.AddForce(jumpForce*0.8f);
        }
        else
        {
            rigidbody2D.AddForce(jumpForce*1.0f);
        }
        GameControllor.instance.StopMusic();
        GameControllor.instance.PlayMusicEffec("jump");
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        //当碰到对的人的时候将人杀死踢下去
        if (other.tag == "Enermy1" && !isJump && isGameStart)
        {
            
            // Reached only while grounded and running; the enemy moves and plays its death run
            // whatever the hero was doing.
            other.GetComponent<BlueEnermy>().BeKilled();
            leg.gameObject.SetActive(false);
            // isAttack, true for 0.334 seconds after an attack, only chooses which death animation
            // plays; the game ends either way.
            if (isAttack)
            {
                Vector3 temp = body.transform.localPosition;
                body.transform.localPosition = new Vector3(temp.x,temp.y-0.3f,temp.z);
                bodyAnima.Play("HeroDieStickBlue");
            }
            else
            {
                Vector3 temp = body.transform.localPosition;
                body.transform.localPosition = new Vector3(temp.x, temp.y + 0.1f, temp.z);
                bodyAnima.Play("HeroRunIntoDie");
            }

            //send game over
            GameEventManager.TriggerGameOver();
        }
       
        // ExameGround is matched by name here and by tag in OnCollisionEnter2D.
        if (other.name == "ExameGround" && isGameStart)
        {
            leg.gameObject.SetActive(false);
            bodyAnima.Stop();
            bodyAnima.Play("HeroFallDie");
            GameControllor.instance.ShakeCamera();
            GameEventManager.TriggerGameOver();
        }
    }
    void OnCollisionEnter2D(Collision2D coll)
    {
        //when hero die
        if (coll.gameObject.tag == "ExameGround" && isGameStart)
        {
            leg.gameObject.SetActive(false);
            bodyAnima.Stop();
            bodyAnima.Play("HeroFallDie");
            GameControllor.instance.ShakeCamera();
            GameEventManager.TriggerGameOver();
        }

        //normal ground contact to stable 
        if (coll.gameObject.tag == "Ground" && isGameStart)
        {
            // Landing shows the leg, stops motion and the tilt tween, and refills jumpTime.
            leg.gameObject.SetActive(true);
            rigidbody2D.velocity = Vector2.zero;

            //re init rotate
            transform.rotation = Quaternion.identity;
            body.transform.rotation = Quaternion.identity;
            leg.transform.rotation = Quaternion.identity;
            iTween.Stop(body.gameObject);
            isJump = false;
            bodyAnima.Stop();
            jumpTime = jump_Times;
            //set anima state
            if (body.Collection != GameControllor.instance.mainScenePart1)
            {
                body.Collection = GameControllor.instance.mainScenePart1;
            }
            body.SetSprite("stick1");

            //when the ground are not on the same place
            if (coll.transform.position.y > transform.position.y)
            {
                leg.gameObject.SetActive(false);
                GameControllor.instance.ShakeCamera();
                bodyAnima.Play("HeroFallDie");
                GameEventManager.TriggerGameOver();
            }

        }
    }
    /// <summary>
    /// body will play this when jump;
    /// </summary>
    void PlayFallToGroundAnima()
    {
        bodyAnima.Play("HeroFalltoGround");
    }

    IEnumerator BeAttack()
    {
        isAttack = true;
        yield return new WaitForSeconds(0.334f);
        isAttack = false;
    }

    IEnumerator PlayStepMusic()
    {
        while(true)
        {
            // The leg state is read once per pass, so both step sounds of a pass follow the state
            // at its start; a pass takes 0.23 seconds.
            bool islegActive = legAnima.gameObject.activeSelf;
            if (islegActive)
            {
                GameControllor.instance.PlayStep1Music();
            }
            yield return new WaitForSeconds(0.23f);
            if (islegActive)
            {
                GameControllor.instance.PlayStep2Music();
            }

        }
    }
}
