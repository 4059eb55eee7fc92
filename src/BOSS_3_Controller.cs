/*
 * Controls a boss core that flies in, patrols side to side, and takes damage only after its
 * turrets are gone. Awake fills the health bar and starts beginBoss, which runs threadAppear and
 * then threadChangePosition in sequence. Turret scripts report deaths through activeFinalState. A
 * false call may enable fire points 3 and 4. A true call opens the core once every fire point is
 * inactive, which sets bFinal, enables myCollider and shows the health bar. A lethal hit starts
 * the explosion, slow motion and rewards, and calls _player.ShowWin after 3.5 s.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BOSS_3_Controller : MonoBehaviour
{
	private void Awake()
	{
		this._transform = base.transform;
		this.healthBar.maxValue = this.Health;
		this.healthBar.value = this.Health;
		this.bFinal = false;
		base.StartCoroutine(this.beginBoss());
	}

	private void Start()
	{
		this.cameraController = Camera.main.GetComponent<CameraController>();
		this._player = GameObject.FindWithTag(Tags.player).GetComponent<Player>();
	}

	private void DecreaseHealth(int damage)
	{
		this._sprite.color = this._color;
		base.Invoke("RestoreColor", 0.2f);
		this.Health -= damage;
		this.healthBar.value = this.Health;
		// isDead guards the death sequence, because the object stays active for 2.5 s while
		// SpawnExplosion runs and can still be hit.
		if (this.Health <= 0 && !this.isDead)
		{
			this._player.timeManager.DisablePause();
			this.isDead = true;
			SoundManager.Play(Tags.audio_explosionboss);
			this.cameraController.ShakeCamera();
			this.timeManager.SlowMotion();
			// StopAllCoroutines ends the patrol loop, so StartCoroutine for the explosion must
			// come after it.
			base.StopAllCoroutines();
			base.StartCoroutine(this.SpawnExplosion());
			this._player.AddScore(1000);
			this.prefab_spawncoin._spawnCoin(0, 20, this._transform.position);
			this.prefab_spawncoin._spawnCoin(1, 20, this._transform.position);
			this.prefab_spawncoin._spawnCoin(2, 20, this._transform.position);
			base.Invoke("NextLevel", 3.5f);
		}
	}

	private void OnTriggerEnter2D(Collider2D _object)
	{
		// Player shots do nothing until bFinal is set. A missile is also told through TriggerEnemy
		// after its damage is applied.
		if (_object.CompareTag(Tags.bullet_player) && this.bFinal)
		{
			this.DecreaseHealth(_object.gameObject.GetComponent<Bullet1>().Damage);
		}
		if (_object.CompareTag(Tags.rocket_player) && this.bFinal)
		{
			Missile missile = _object.GetComponent<Missile>();
			this.DecreaseHealth(missile.Damage);
			missile.TriggerEnemy();
		}
		if (_object.CompareTag(Tags.bullet_ice_player) && this.bFinal)
		{
			this.DecreaseHealth(_object.gameObject.GetComponent<IceBullet>().Damage);
		}
		if (_object.CompareTag(Tags.laser_player) && this.bFinal)
		{
			this.DecreaseHealth(_object.gameObject.GetComponent<BulletLaser>().Damage);
		}
		if (_object.CompareTag(Tags.bullet_sin_player) && this.bFinal)
		{
			this.DecreaseHealth(_object.gameObject.GetComponent<BulletSin>().Damage);
		}
	}

	private IEnumerator SpawnExplosion()
	{
		this.moveSpeed = 0f;
		SimplePool.Spawn(this.prefab_spark, this._transform.position, Quaternion.Euler(-90f, 0f, 0f));
		yield return new WaitForSeconds(0.5f);
		SimplePool.Spawn(this.prefab_explosion, this._transform.position, Quaternion.identity);
		yield return new WaitForSeconds(2f);
		base.gameObject.SetActive(false);
	}

	private void NextLevel()
	{
		this._player.ShowWin();
	}

	private void RestoreColor()
	{
		this._sprite.color = Color.white;
	}

	private IEnumerator threadChangePosition()
	{
		float pos_x = -1f;
		this.target_point = new Vector3(pos_x, 2f, 0f);
		this.moveSpeed = 0.5f;
		while (true)
		{
			// Within 0.2 of the target, x flips sign, so the core shuttles between (-1, 2) and (1,
			// 2). At 0.5 units per second, each 2-unit leg takes about 4 s.
			if (Vector3.Distance(this._transform.position, this.target_point) < 0.2f)
			{
				pos_x = -pos_x;
				this.target_point = new Vector3(pos_x, 2f, 0f);
			}
			this._transform.position = Vector3.MoveTowards(this._transform.position, this.target_point, this.moveSpeed * Time.deltaTime);
			yield return null;
		}
	}

	private IEnumerator beginBoss()
	{
		yield return this.threadAppear();
		yield return this.threadChangePosition();
	}

	private IEnumerator threadAppear()
	{
		// Starts off screen at y = 8 and eases toward y = 2 for 2 s. Lerp by speed times frame time
		// gives a fast start and a slow finish.
		this._transform.position = new Vector2(0f, 8f);
		this.target_point = new Vector3(0f, 2f, 0f);
		float timeMove = 2f;
		// At 60 fps with moveSpeed 1, each frame closes 1/60 of the gap. After 2 s about e^-2,
		// roughly 14 %, of the 6 starting units remain, so the core ends near y = 2.8 and the
		// patrol closes the rest.
		while (timeMove > 0f)
		{
			timeMove -= Time.deltaTime;
			this._transform.position = Vector3.Lerp(this._transform.position, this.target_point, this.moveSpeed * Time.deltaTime);
			yield return null;
		}
	}

	private bool checkFinal()
	{
		// An empty fire_points array counts as final straight away.
		for (int i = 0; i < this.fire_points.Length; i++)
		{
			if (this.fire_points[i].activeSelf)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// true: a turret died, so the core opens if every fire point is inactive. false: if fire
	/// points 1 and 2 are both gone, turrets 3 and 4 are enabled, once only.
	/// </summary>
	public void activeFinalState(bool value)
	{
		if (value)
		{
			if (this.checkFinal())
			{
				this.healthBar.gameObject.SetActive(true);
				this.myCollider.enabled = true;
				this.bFinal = true;
			}
		}
		else if (!this.bLastGuns && !this.fire_points[1].activeSelf && !this.fire_points[2].activeSelf)
		{
			this.bLastGuns = true;
			this.fire_points[3].SetActive(true);
			this.fire_points[4].SetActive(true);
		}
	}

	public void ChangeGunMachine()
	{
		// This is the same check as activeFinalState(false) but without the bLastGuns flag, so
		// every qualifying call sets fire points 3 and 4 active again.
		if (!this.fire_points[1].activeSelf && !this.fire_points[2].activeSelf)
		{
			this.fire_points[3].SetActive(true);
			this.fire_points[4].SetActive(true);
		}
	}

	private Transform _transform;

	private bool isDead;

	private bool bLastGuns;

	public GameObject[] fire_points;

	public SpriteRenderer _sprite;

	public Color _color;

	public Slider healthBar;

	private bool bFinal;

	private CameraController cameraController;

	public PolygonCollider2D myCollider;

	public GameObject prefab_explosion;

	public GameObject prefab_spark;

	private bool bTarget;

	[HideInInspector]
	public Player _player;

	public TimeManager timeManager;

	public SpawnCoin prefab_spawncoin;

	private Vector3 target_point = Vector3.up * 5f;

	private float moveSpeed = 1f;

	private int Health = 2000;
}
