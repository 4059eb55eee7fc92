/*
 * Runs a three-phase boss fight. Awake starts beginBoss, which slides the boss into view and then
 * runs a left-right patrol and the attack loop ShootManager side by side. DecreaseHealth copies
 * health from HealthBossManager and moves StateBoss from 0 to 1 below 25000, and from 1 to 2 below
 * 18000. ShootManager reads StateBoss on each cycle to add the tail and laser attacks.
 * SpawnExplosion pauses movement by zeroing the shared moveSpeed. At zero health every coroutine
 * is stopped, the boss is hidden and Player.ShowWin follows three seconds later.
 */
using System.Collections;
using UnityEngine;

public class BOSS_3_Manager : MonoBehaviour
{
    #region init
	void Awake()
	{
        // threadAppear sets m_transform.position as soon as beginBoss starts, before its first
        // yield, so the cached transform must be assigned before StartCoroutine.
        m_transform = transform;
        cameraController = Camera.main.GetComponent<CameraController>();
        StartCoroutine(beginBoss());
        healthManager = GetComponent<HealthBossManager>();
	}
    #endregion
    
    void Start()
    {
        // These are looked up here rather than in Awake; timeManager is read only in the death
        // branch and _player only in NextLevel.
        timeManager = GameObject.Find("TimeManager").GetComponent<TimeManager>();
        _player = GameObject.FindWithTag(Tags.player).GetComponent<Player>();
    }

    #region area
    private Transform m_transform;
    /// <summary>
    /// Shared target of threadAppear and threadChangePosition; each one overwrites it when it
    /// starts.
    /// </summary>
    private Vector3 target_point = Vector3.zero;

    /// <summary>
    /// Shared speed: threadAppear uses it as a Lerp rate, threadChangePosition as units per second,
    /// and SpawnExplosion sets it to 0 to freeze the boss, then back to 0.8.
    /// </summary>
    private float moveSpeed = 1.5f;
    /// <summary>
    /// Overwritten from HealthBossManager at the top of each DecreaseHealth call, before any
    /// threshold check reads it.
    /// </summary>
    private int Health = 30000;
    /// <summary>
    /// Keeps the death branch to a single run even when later hits leave health at or below zero.
    /// </summary>
    private bool isDead;

    //----------
    private CameraController cameraController;
    private HealthBossManager healthManager;
    //----------
    private int StateBoss;
    //----------
    public GameObject spriteMask;

    #endregion

    #region laser
    public Transform pointLaser1, pointLaser2;
    public GameObject parLaser1, parLaser2;
    public GameObject laserCollider1, laserCollider2;

    public ParticleSystem particleLaser1,child_particleLaser1;
    public ParticleSystem particleLaser2,child_particleLaser2;
    #endregion

    #region machine
    public Transform FirePointMachine1,FirePointMachine2;
    public GameObject prefab_bullet_machine;
    public GameObject par_machine1,par_machine2;
    #endregion
    
    #region tail
    public GameObject prefab_bullet_around;
    public Transform firepoint_around;
    public GameObject par_around;

    //-----------------------TAIL-----------------
    public Animator TailAnimator;

    #endregion

    #region Effect Die
    public GameObject prefab_explosion;
    public GameObject prefab_spark;
    private Player _player;
    private TimeManager timeManager;

    //-------------------------spawn coin-----------------
    public SpawnCoin _spawnCoin;

    // ---------electricEffect
    public GameObject electricEffect;

    #endregion

    private void DecreaseHealth()
    {
      // StateBoss is incremented inside each phase block. So one hit that drops health from above
      // 25000 to below 18000 runs both blocks in the same call. For example, a drop from 26000 to
      // 17000 leaves StateBoss at 2, with two explosions and two rounds of coin spawns.
      Health = healthManager.Health;

        // The mask turns on at the first health update and is never turned off here.
        if(!spriteMask.activeSelf)
        {
             spriteMask.SetActive(true);
        }
        // This block runs once, because StateBoss moves past 0; from then on ShootManager adds the
        // tail volley.
        if (Health < 25000 && StateBoss == 0)
        {
            SoundManager.Play(Tags.audio_explosionboss);
             _spawnCoin._spawnCoin(0,10,m_transform.position);
            _spawnCoin._spawnCoin(1,10,m_transform.position);
            _spawnCoin._spawnCoin(2,10,m_transform.position);
            cameraController.ShakeCamera();
            StartCoroutine(SpawnExplosion(false));
            StateBoss++;
        }
        if (Health < 18000 && StateBoss == 1)
        {
            // The second phase also lights the electric effect and lets ShootManager add the laser
            // sweep.
            electricEffect.SetActive(true);
            
            SoundManager.Play(Tags.audio_explosionboss);
            _spawnCoin._spawnCoin(0,10,m_transform.position);
             _spawnCoin._spawnCoin(1,10,m_transform.position);
            _spawnCoin._spawnCoin(2,10,m_transform.position);
            cameraController.ShakeCamera();
            StartCoroutine(SpawnExplosion(false));
            StateBoss++;
        }
        if (Health <= 0 && !isDead)
        {
            isDead = true;
            // This also stops any SpawnExplosion left over from a phase change, so that coroutine
            // cannot set moveSpeed back to 0.8. The death SpawnExplosion started below is then the
            // only one running.
            StopAllCoroutines();
            // A laser sweep that StopAllCoroutines cuts short would leave its lasers on.
            laserCollider1.SetActive(false);
            laserCollider2.SetActive(false);
            particleLaser1.gameObject.SetActive(false);
            particleLaser2.gameObject.SetActive(false);
            // The machine-gun burst or the weapon-appear charge may be cut off here before
            // reaching its own Stop call.
            SoundManager.Stop(Tags.audio_machinegun);
            SoundManager.Stop(Tags.audio_weap_apear);
            SoundManager.Play(Tags.audio_explosionboss);
            _spawnCoin._spawnCoin(0,20,m_transform.position);
            _spawnCoin._spawnCoin(1,20,m_transform.position);
            _spawnCoin._spawnCoin(2,20,m_transform.position);
            cameraController.ShakeCamera();
            timeManager.SlowMotion();
            StartCoroutine(SpawnExplosion(true));
            // Pending invokes are cleared before NextLevel is scheduled, so Player.ShowWin is
            // called once, 3 seconds later.
            CancelInvoke();
            Invoke("NextLevel", 3f);
        }


        
    }

    /// <summary>
    /// Spawns a spark, then an explosion 0.5 s later, both at the boss position, while moveSpeed is
    /// held at 0 for 2.5 s. On death the object is then deactivated; otherwise the patrol resumes
    /// at 0.8.
    /// </summary>
    IEnumerator SpawnExplosion(bool dead)
    {
        moveSpeed = 0;
        SimplePool.Spawn(prefab_spark, transform.position, Quaternion.Euler(-90, 0, 0));
        yield return new WaitForSeconds(0.5f);
        SimplePool.Spawn(prefab_explosion, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(2f);
        if (dead)
        {
            gameObject.SetActive(false);
        }else
        {
            moveSpeed = 0.8f;
        }
    }

    void NextLevel()
    {
        _player.ShowWin();
    }
    //-------------
    IEnumerator beginBoss()
    {
        // threadAppear runs inline to completion before the patrol and the attacks start, so the
        // boss does not fire while it enters.
        yield return threadAppear();
        StartCoroutine(threadChangePosition());
        StartCoroutine(ShootManager());
    }
    IEnumerator threadAppear()
    {
        // Starts at (0, 8, 0) and eases toward (0, 2.5, 0). Each frame closes moveSpeed ×
        // deltaTime of the remaining gap, about 2.5% at 1.5 and 60 fps. It stops once within 0.2
        // units.
        m_transform.position = (Vector2.up * 8);
        target_point = new Vector3(0, 2.5f, 0);
        while (Vector3.Distance(m_transform.position, target_point) > 0.2f)
        {
            m_transform.position = Vector3.Lerp(m_transform.position, target_point, moveSpeed * Time.deltaTime);
            yield return null;
        }
    }
    IEnumerator threadChangePosition()
    {
        // Patrols between x = -1.5 and x = 1.5 at height 2.5 using linear MoveTowards. At 0.8
        // units per second each 3-unit leg takes about 3.75 s. The target flips once the boss is
        // within 0.2 units of it.
        float pos_x = -1.5f;
        target_point = new Vector3(pos_x, 2.5f, 0);
        moveSpeed = 0.8f;
        while (true)
        {
            if (Vector3.Distance(m_transform.position, target_point) < 0.2f)
            {
                pos_x = -pos_x;
                target_point = new Vector3(pos_x, 2.5f, 0);
            }
            m_transform.position = Vector3.MoveTowards(m_transform.position, target_point, moveSpeed * Time.deltaTime);
            yield return null;
        }
    }
    IEnumerator threadShootLaser()
    {
        

        // Both vectors run from the points (-5 × aspect, -5) and (+5 × aspect, -5) to laser point
        // 1, and the second laser reuses the same angles. For example, with the laser point at (0,
        // 2.5) and aspect 0.5625, the sweep runs from about -20.6° to +20.6°, roughly 2.75 s at
        // 15° per second.
        Vector3 angle2point = pointLaser1.position - new Vector3(-5 *  Camera.main.aspect,-5,0);
        Vector3 angle2point_2 = pointLaser1.position - new Vector3(5 *  Camera.main.aspect, -5, 0);
       
       
        // The -90 turns an Atan2 angle measured from +x into a rotation of the sprite's up axis.
        Vector3 originRotate = new Vector3(0, 0, Mathf.Atan2(angle2point.y, angle2point.x) * Mathf.Rad2Deg - 90);
        Vector3 targetRotate = new Vector3(0, 0, Mathf.Atan2(angle2point_2.y, angle2point_2.x) * Mathf.Rad2Deg - 90);

        // During this 2 s charge the parLaser objects and the charge sound play, but the laser
        // colliders are still inactive.
        parLaser1.SetActive(true);
        parLaser2.SetActive(true);
        //----
        SoundManager.Play(Tags.audio_power_charge);

        yield return new WaitForSeconds(2f);

        //----
        SoundManager.Stop(Tags.audio_power_charge);
        SoundManager.Play(Tags.audio_impact_laser);
        laserCollider1.SetActive(true);
        laserCollider2.SetActive(true);
        particleLaser1.gameObject.SetActive(true);
        particleLaser2.gameObject.SetActive(true);
        // ParticleSystem module structs write through to their systems, so fetching them once
        // before the loop is enough.
        var main1_1 = particleLaser1.main;
        var main1_2 = child_particleLaser1.main;
        var main2_1 = particleLaser2.main;
        var main2_2 = child_particleLaser2.main;
        // Sweeps both lasers from the left-corner angle to the right-corner angle at 15 degrees
        // per second. Particle startRotation is in radians with the opposite sign, which is why
        // it is negated.
        while (Vector3.Distance(originRotate, targetRotate) > 0.2f)
        {
            originRotate = Vector3.MoveTowards(originRotate, targetRotate, 15f * Time.deltaTime);
            pointLaser1.rotation = Quaternion.Euler(originRotate);
            pointLaser2.rotation = Quaternion.Euler(originRotate);
            //
            main1_1.startRotation = -originRotate.z * Mathf.Deg2Rad;
            main1_2.startRotation = -originRotate.z * Mathf.Deg2Rad;
            main2_1.startRotation = -originRotate.z * Mathf.Deg2Rad;
            main2_2.startRotation = -originRotate.z * Mathf.Deg2Rad;
            yield return null;
        }

        parLaser1.SetActive(false);
        parLaser2.SetActive(false);
        laserCollider1.SetActive(false);
        laserCollider2.SetActive(false);
        particleLaser1.gameObject.SetActive(false);
        particleLaser2.gameObject.SetActive(false);
    }

    IEnumerator threadShootMachine()
    {
        // Shows the gun effects for 2 s, then fires 30 pairs of bullets with a 0.03 s wait between
        // pairs, so the burst lasts at least 0.9 s.
        par_machine1.SetActive(true);
        par_machine2.SetActive(true);
        SoundManager.Play(Tags.audio_weap_apear);
        yield return new WaitForSeconds(2f);
        SoundManager.Stop(Tags.audio_weap_apear);
        par_machine1.SetActive(false);
        par_machine2.SetActive(false);
        int duration = 30;
        WaitForSeconds delay = new WaitForSeconds(0.03f);
        SoundManager.Play(Tags.audio_machinegun);
        while (duration > 0)
        {
            duration--;

            // Each bullet follows its mount's parent z rotation plus an integer Random.Range
            // offset. The integer overload excludes its upper bound, so the offset is -2, -1, 0 or
            // 1 degree.
            SimplePool.Spawn(prefab_bullet_machine, FirePointMachine1.position, Quaternion.Euler(0, 0, FirePointMachine1.parent.rotation.eulerAngles.z + Random.Range(-2,2)));
            SimplePool.Spawn(prefab_bullet_machine, FirePointMachine2.position, Quaternion.Euler(0, 0, FirePointMachine2.parent.rotation.eulerAngles.z+ Random.Range(-2, 2)));
            yield return delay;
        }
        SoundManager.Stop(Tags.audio_machinegun);
    }

    IEnumerator threadShootAround()
    {
        WaitForSeconds delay = new WaitForSeconds(5);
        // After a 1 s charge effect, fires three ring rounds and then the whole machine-gun
        // sequence, so one call takes about 5.5 s before the burst begins.
        par_around.SetActive(true);
        yield return new WaitForSeconds(1f);
        par_around.SetActive(false);
        yield return coroutineShootAround();
        yield return coroutineShootAround();
        yield return coroutineShootAround();
        yield return StartCoroutine(threadShootMachine());
    }

    IEnumerator coroutineShootAround()
    {
        // Three rings 0.25 s apart, turned by 0, 5 and 10 degrees so their gaps do not line up,
        // then a 1 s pause; each round holds 36 bullets.
        ShootAround(0);
        yield return new WaitForSeconds(0.25f);
        ShootAround(5);
        yield return new WaitForSeconds(0.25f);
        ShootAround(10);
        yield return new WaitForSeconds(1f);
    }
    /// <summary>
    /// Fires 12 bullets 30 degrees apart, a full circle, with every angle shifted by the given
    /// offset.
    /// </summary>
    void ShootAround(int angles)
    {
        SoundManager.instance.PlayEnemyShot3();
        SimplePool.Spawn(prefab_bullet_around, firepoint_around.position, Quaternion.Euler(0, 0, angles));
        SimplePool.Spawn(prefab_bullet_around, firepoint_around.position, Quaternion.Euler(0, 0, 30 + angles));
        SimplePool.Spawn(prefab_bullet_around, firepoint_around.position, Quaternion.Euler(0, 0, 60 + angles));
        SimplePool.Spawn(prefab_bullet_around, firepoint_around.position, Quaternion.Euler(0, 0, 90 + angles));
        SimplePool.Spawn(prefab_bullet_around, firepoint_around.position, Quaternion.Euler(0, 0, 120 + angles));
        SimplePool.Spawn(prefab_bullet_around, firepoint_around.position, Quaternion.Euler(0, 0, 150 + angles));
        SimplePool.Spawn(prefab_bullet_around, firepoint_around.position, Quaternion.Euler(0, 0, 180 + angles));
        SimplePool.Spawn(prefab_bullet_around, firepoint_around.position, Quaternion.Euler(0, 0, 210 + angles));
        SimplePool.Spawn(prefab_bullet_around, firepoint_around.position, Quaternion.Euler(0, 0, 240 + angles));
        SimplePool.Spawn(prefab_bullet_around, firepoint_around.position, Quaternion.Euler(0, 0, 270 + angles));
        SimplePool.Spawn(prefab_bullet_around, firepoint_around.position, Quaternion.Euler(0, 0, 300 + angles));
        SimplePool.Spawn(prefab_bullet_around, firepoint_around.position, Quaternion.Euler(0, 0, 330 + angles));
    }

    IEnumerator threadTailShoot()
    {
        yield return TailShoot();
        yield return new  WaitForSeconds (1f);
    }

    IEnumerator TailShoot()
    {
      
        // Plays TailFire on the tail Animator three times, 2 s apart, so the volley spans 4 s.
        TailAnimator.Play("TailFire");
        yield return new WaitForSeconds(2f);
        TailAnimator.Play("TailFire");
        yield return new WaitForSeconds(2f);
        TailAnimator.Play("TailFire");
    }

    IEnumerator ShootManager()
    {
        // StateBoss only rises, so each phase keeps the earlier attacks. The ring and machine-gun
        // sequence runs on every cycle, the tail volley is added from phase 1 and the laser sweep
        // in phase 2. A phase change takes effect at the next check in the cycle, never
        // mid-attack.
        while (true)
        {
            if (StateBoss >= 0)
            {
                yield return StartCoroutine(threadShootAround());
            }
                
            if(StateBoss >= 1)
            {
                yield return new WaitForSeconds(1);
                yield return TailShoot();
            }
            if(StateBoss == 2)
            {
                yield return new WaitForSeconds(1);
                yield return threadShootLaser();
            }
            // Makes sure at least one frame passes between cycles.
            yield return null; 
        }
    }
}
