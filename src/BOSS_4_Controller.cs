/*
 * Controls a boss body that cannot be hurt until its six guns in fire_points are gone. After
 * sliding in from above, the body wanders between random grid points, and FixedUpdate moves it
 * toward target_point. Guns report their deaths through activeFinalState, which may reveal guns 4
 * and 5. Once all six are inactive, it shows the health bar, enables the collider and sets bFinal,
 * so OnTriggerEnter2D starts applying damage. At zero health it stops its coroutines, explodes and
 * calls Player.ShowWin after 3.5 s.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BOSS_4_Controller : MonoBehaviour {
    public GameObject[] fire_points;

    private float moveSpeed = 1f;
	private int Health = 2000;
	/// <summary>
	/// With this initial target, FixedUpdate pulls toward (0, 5, 0) at 1 unit per second while
	/// threadAppear's Lerp pulls toward (0, 3, 0), until threadChangePosition picks new points.
	/// </summary>
	private Vector3 target_point = Vector3.up * 5;
	/// <summary>
	/// bFinal gates all damage, isDead keeps the death branch to one run, and bLastGuns keeps guns
	/// 4 and 5 from being revealed twice.
	/// </summary>
	private bool bFinal,isDead;
    private bool bLastGuns;

  

    #region FakeHealth
    private SpriteRenderer _sprite;
    public Color _color;
    public Slider healthBar;
    public PolygonCollider2D myCollider;
    #endregion

    #region Effect Die
    private CameraController cameraController;

    public GameObject prefab_explosion;
    public GameObject prefab_spark;

    public TimeManager timeManager;

	private Player _player;
	#endregion

	// Use this for initialization
	void Awake()
	{
        _sprite = GetComponent<SpriteRenderer>();
        StartCoroutine(beginBoss());
	}
	void Start ()
    {
        
        cameraController = Camera.main.GetComponent<CameraController>();
		_player = GameObject.FindWithTag(Tags.player).GetComponent<Player>();
        healthBar.maxValue = Health;
        healthBar.value = Health;
        bFinal = false;
    }
	
	void FixedUpdate ()
    {
        transform.position = Vector3.MoveTowards(transform.position, target_point, moveSpeed * Time.fixedDeltaTime);
        
    }

    void DecreaseHealth(int damage)
    {
        // Tints the sprite and schedules RestoreColor 0.2 s later. Health may go below zero, but
        // the Slider clamps the value it shows.
        _sprite.color = _color;
        Invoke("RestoreColor", 0.2f);
        Health -= damage;

        

        healthBar.value = Health;

        if (Health <= 0 && !isDead)
        {
            // Pause is turned off and time slowed first; the object is hidden 2.5 s later, and
            // NextBoss runs at 3.5 s.
            _player.timeManager.DisablePause();
            isDead = true;
            SoundManager.Play(Tags.audio_explosionboss);
            cameraController.ShakeCamera();
            timeManager.SlowMotion();
            StopAllCoroutines();
            StartCoroutine(SpawnExplosion());
            Invoke("NextBoss", 3.5f);
        }
    }

	/// <summary>
	/// Each hit tag maps to its own component for the damage value, and nothing counts until bFinal
	/// is set. A missile is told it hit only after its damage is applied.
	/// </summary>
	void OnTriggerEnter2D(Collider2D _object)
	{
        // check __object
        if (_object.CompareTag(Tags.bullet_player) && bFinal)
        {
            DecreaseHealth(_object.gameObject.GetComponent<Bullet1>().Damage);
        }
        if (_object.CompareTag(Tags.rocket_player) && bFinal)
        {
            Missile missile = _object.GetComponent<Missile>();
            DecreaseHealth(missile.Damage);
            missile.TriggerEnemy();
        }
        if (_object.CompareTag(Tags.bullet_ice_player) && bFinal)
        {
            DecreaseHealth(_object.gameObject.GetComponent<IceBullet>().Damage);
        }
        if (_object.CompareTag(Tags.laser_player) && bFinal)
        {
            DecreaseHealth(_object.gameObject.GetComponent<BulletLaser>().Damage);
        }
        if(_object.CompareTag(Tags.bullet_sin_player) && bFinal)
        {
            DecreaseHealth(_object.gameObject.GetComponent<BulletSin>().Damage);
        }
    }

    IEnumerator SpawnExplosion()
    {
        // Zeroing moveSpeed freezes the FixedUpdate movement while the explosion plays.
        moveSpeed = 0;
        SimplePool.Spawn(prefab_spark, transform.position, Quaternion.Euler(-90, 0, 0));
        yield return new WaitForSeconds(0.5f);
        SimplePool.Spawn(prefab_explosion, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(2f);
        gameObject.SetActive(false);
    }

    void NextBoss()
    {
        _player.ShowWin();
    }
    void RestoreColor()
    {
        _sprite.color = Color.white;
    }

    IEnumerator threadChangePosition()
    {
        // Every 1.5 s, draws a new integer target. The int Random.Range excludes its upper bound,
        // so x is -2 to 2 and y is 2 or 3. A draw equal to the current position is drawn again,
        // for at most three passes, and the last draw is kept even if it matches.
        WaitForSeconds delay = new WaitForSeconds (1.5f);
        while (true)
        {
            for(int i = 0; i < 3; i++)
            {
                target_point = new Vector3(Random.Range(-2, 3), Random.Range(2, 4), 0);
                if (transform.position == target_point)
                {
                    target_point = new Vector3(Random.Range(-2, 3), Random.Range(2, 4), 0);
                }
                else
                {
                    break;
                }
            }
           
           
            yield return delay;
        }
    }

    IEnumerator beginBoss()
    {
        
        yield return threadAppear();
        // threadChangePosition never ends, so beginBoss never finishes.
        yield return threadChangePosition();
    }
    IEnumerator threadAppear()
    {
        // Eases 5% of the remaining gap each frame for 2 s of frame time. Ignoring FixedUpdate's
        // pull, at 60 fps the 5-unit drop from y = 8 ends about 0.01 above y = 3.
        transform.position = (Vector2.up * 8);
        Vector3 target = new Vector3(0, 3);
        float timeMove = 2f;
        while (timeMove > 0)
        {
            Vector3 temp = Vector3.Lerp(transform.position, target, 0.05f);
            transform.position = temp;
            // Yielding a Vector3 just waits one frame, like yield return null.
            yield return temp;
            timeMove -= Time.deltaTime;
        }
    }

    public void AllGunManager()
    {
        // && binds tighter than ||, so guns 4 and 5 are shown when guns 0, 1 and 2 are all
        // inactive, or when guns 0, 1 and 3 are.
        if (!(fire_points[0].activeSelf) && !(fire_points[1].activeSelf) && !(fire_points[2].activeSelf) ||
                 !(fire_points[0].activeSelf) && !(fire_points[1].activeSelf) && !(fire_points[3].activeSelf) )
        {
            fire_points[4].SetActive(true);
            fire_points[5].SetActive(true);
        }
    }

    /// <summary>
    /// false is sent by a destroyed normal gun and may reveal guns 4 and 5, once only. Both check
    /// whether all six are gone before exposing the core.
    /// </summary>
    public void activeFinalState(bool value)
    {
        if(!value)
        {
            // Guns 4 and 5 appear once guns 0 and 1 are both gone, or guns 2 and 3 are both gone.
            // For example, destroying gun 0 and then gun 1 reveals them at the second death.
            if (!bLastGuns && (!(fire_points[0].activeSelf) && !(fire_points[1].activeSelf) ||
                 !(fire_points[2].activeSelf) && !(fire_points[3].activeSelf)))
            {
                bLastGuns = true;
                fire_points[4].SetActive(true);
                fire_points[5].SetActive(true);
            }
            // Guns 4 and 5 may already be gone, so a normal gun can be the last of the six.
            activeFinalState(true);
        }else
        {
            // The core becomes hittable only when all six guns are inactive. Later reports that
            // reach this branch just set the same values again.
            if (!(fire_points[0].activeSelf) && !(fire_points[1].activeSelf) &&
                 !(fire_points[2].activeSelf) && !(fire_points[3].activeSelf) &&
                 !(fire_points[4].activeSelf) && !(fire_points[5].activeSelf) )
            {
                healthBar.gameObject.SetActive(true);
                myCollider.enabled = true;
                bFinal = true;
            }
        }
    }
}
