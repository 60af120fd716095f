/*
 * Drives one enemy that winds up as the hero approaches along x and ends the run either by
 * catching a hero who has run past it or by attacking on a later frame of contact. If the hero's
 * isAttack flag is set on the first frame of overlap, the enemy is killed instead, adds a point,
 * and is recycled after 0.7 seconds. Game events toggle isGameStart, which together with isKilled
 * gates all behaviour in Update and in the trigger.
 */
using System.Collections;
using UnityEngine;

public class RedEnermy : MonoBehaviour
{
    private tk2dSpriteAnimator selfAnimator;//自身的动画
    private bool isPreAttack;//是否开始了预攻击
    private bool isKilled;//是否已经被杀死
    private bool isGameStart;//游戏是否进行中
    private bool isAttacked;//是否已经被攻击了
    /// <summary>
    /// Set on the first overlap frame with the hero; the kill check happens only on that frame, and
    /// only later frames can start the enemy's attack.
    /// </summary>
    private bool triggerOnce;//是否为第一次碰撞

    private Transform hero;//主角的引用
    private Transform self;//记录自身的引用
    private float disx;//与主角的横向距离
    private float disy;//与主角的纵向距离
    private float toHeroOffset;
    public float attackPosOffset = 0.16f;//产生一个偏移，让敌人可以挡在主角前面

    void OnEnable()
    {
        //a pooled enemy comes back alive and not yet ready
        this.isKilled = this.triggerOnce = this.isPreAttack = this.isAttacked = false;
        //the hero of a new run is a new object
        this.hero = GameObject.Find("Hero").transform;
        // Each handler is removed again in OnDisable, so a recycled enemy does not collect
        // duplicate subscriptions across reuses.
        GameEventManager.GameStart += this.GameStart;
        GameEventManager.GameOver += this.GameOver;
        GameEventManager.GameResume += this.GameResume;
        GameEventManager.GamePause += this.GamePause;
    }

    void OnDisable()
    {
        GameEventManager.GameStart -= this.GameStart;
        GameEventManager.GameOver -= this.GameOver;
        GameEventManager.GameResume -= this.GameResume;
        GameEventManager.GamePause -= this.GamePause;
    }

    private void GameStart()
    {

    }

    private void GameOver()
    {
        this.isGameStart = false;
    }

    private void GameResume()
    {
        this.isGameStart = true;
    }

    private void GamePause()
    {
        this.isGameStart = false;
    }

	void Start ()
	{
        this.disx = 10.0f;
        this.isPreAttack = false;
        this.isAttacked = false;

        this.selfAnimator = this.GetComponent<tk2dSpriteAnimator>();
        this.toHeroOffset = -2.7f;
        this.self = this.transform;//记录自身的引用

        this.isKilled = false;//设置是否已经被击中的状态
        this.isGameStart = true;
        this.triggerOnce = false;
	}
	
	void Update ()
	{
        if (!this.isKilled && this.isGameStart)
	    {
            // Positive while the enemy is ahead of the hero. With the enemy at 5 and the hero at
            // 3, this gives 2, which is inside the 0..3 window, so the wind-up plays once. With
            // the hero at 5.8, it gives -0.8, which is below -0.7, so the hero has slipped past
            // and is caught.
            this.disx = self.position.x - this.hero.position.x;
            if (this.disx < 3.0f && this.disx > 0.0f && !this.isPreAttack)
            {
                this.isPreAttack = true;
                this.selfAnimator.Play("Enermy2PreAttack");
            }
            if (this.disx < -0.7f && this.isGameStart)
            {
                // The position before the lunge is saved so that BackOnGround can settle near it.
                Vector3 _pos = this.self.position;
                GameEventManager.TriggerGameOver();
                GameControllor.instance.PlayMusicEffec("hit");
                // Lunges to the hero's current position over 0.5 s, and then iTween calls
                // BackOnGround on this object with the saved position.
                iTween.MoveTo(this.gameObject,iTween.Hash("position",hero.position,
                                                                "time",0.5f,
                                                                "oncomplete","BackOnGround",
                                                                "oncompleteparams",_pos,
                                                                "oncompletetarget",this.gameObject));

                // A hero more than 0.6 units above the enemy gets the jump animation; otherwise
                // the enemy plays the turn animation.
                if (this.hero.position.y > this.self.position.y + 0.6f)
                {
                    this.selfAnimator.Play("Enermy2JumpToAttac");
                }
                else
                {
                    this.selfAnimator.Play("Enermy2TurnToAttac");
                }

                #region 停止Hero的动画
                // Freezes the hero into its death pose: the legs are stopped and hidden, the
                // body's tweens are stopped, and the body and its parent are reset to no rotation
                // before the die animation plays.
                Transform hero_leg = this.hero.FindChild("HeroLeg");
                tk2dSpriteAnimator _hero_leg = hero_leg.GetComponent<tk2dSpriteAnimator>();
                _hero_leg.Stop();
                hero_leg.gameObject.SetActive(false);

                Transform body = this.hero.FindChild("Body");
                tk2dSpriteAnimator _body = body.GetComponent<tk2dSpriteAnimator>();
                iTween.Stop(_body.gameObject);
                _body.transform.parent.rotation = Quaternion.identity;
                _body.transform.rotation = Quaternion.identity;
                _body.Play("HeroRunIntoDie");
                #endregion
            }
	    }
        

	}

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.transform.name == "Hero")//如果是主角碰撞了
        {
            if (!this.triggerOnce)//如果是第一次碰撞
            {
                this.triggerOnce = true;
                // Whether the hero is attacking is read only on this first overlap frame, so an
                // isAttack that turns on later never kills the enemy.
                if (other.GetComponent<Hero>().isAttack)//如果主角的GUN是攻击状态
                {
                    this.isKilled = true;
                    GameUtils.SCORE += 1;
                    GameControllor.instance.PlayPainMusic();
                    this.selfAnimator.Play("Enermy2Bekilled");
                    // The string must match the name of the Killed coroutine below.
                    StartCoroutine("Killed");
                }
            }
            else if (!this.isAttacked && !this.isKilled && this.isGameStart)
            {
                // Reached on a later stay frame when the first frame did not kill the enemy;
                // isAttacked keeps the attack to a single time.
                this.isAttacked = true;
                this.self.position = new Vector3(this.self.position.x, this.self.position.y + attackPosOffset, this.self.position.z);
                this.selfAnimator.Play("Enermy2Attack");

                #region 停止Hero的动画

                Transform hero_leg = other.transform.FindChild("HeroLeg");
                tk2dSpriteAnimator _hero_leg = hero_leg.GetComponent<tk2dSpriteAnimator>();
                _hero_leg.Stop();
                hero_leg.gameObject.SetActive(false);

                Transform body = other.transform.FindChild("Body");
                tk2dSpriteAnimator _body = body.GetComponent<tk2dSpriteAnimator>();
                iTween.Stop(_body.gameObject);
                _body.transform.parent.rotation = Quaternion.identity;
                _body.transform.rotation = Quaternion.identity;
                _body.Play("HeroRunIntoDie");

                #endregion

                GameEventManager.TriggerGameOver();
            }
        }
    }

    private void BackOnGround(Vector3 pos)
    {
        // Settles 0.1 above the pre-lunge position over 0.3 s.
        iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(pos.x, pos.y + 0.1f, pos.z),
                                                    "time", 0.3f));
    }

    IEnumerator Killed()
    {
        // Leaves 0.7 s for the killed animation to show before the enemy is recycled.
        yield return new WaitForSeconds(0.7f);
        this.Recycle<RedEnermy>();
    }
}
