/*
 * Drives a boss turret that aims at the player and fires bursts, with its own health bar. Start
 * launches two coroutines. threadRotation turns the turret toward the player. shooting_wave shows
 * _line for 2 s, fires along the turret's current rotation, pauses, and restarts itself. Player
 * shots reduce Health, and at zero the turret deactivates and calls
 * myController.activeFinalState(true), which opens the core only if every fire point is then
 * inactive.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BOSS_3_weapon1 : MonoBehaviour
{
	private void Awake()
	{
		this._transform = base.transform;
		this.healthBar.maxValue = this.Health;
		this.healthBar.value = this.Health;
	}

	private void OnEnable()
	{
		// The bar is shown each time the object is activated.
		this.healthBar.gameObject.SetActive(true);
	}

	private void OnDisable()
	{
		// Start runs only once per component, so coroutines stopped here are not restarted if the
		// object is enabled again.
		base.StopAllCoroutines();
	}

	private void Start()
	{
		this._transformPlayer = GameObject.FindGameObjectWithTag(Tags.player).transform;
		this.cameraController = Camera.main.GetComponent<CameraController>();
		base.StartCoroutine(this.shooting_wave());
		base.StartCoroutine(this.threadRotation());
	}

	private void DecreaseHealth(int damage)
	{
		this.Health -= damage;
		this.healthBar.value = this.Health;
		this._sprite.color = this._color;
		base.Invoke("RestoreColor", 0.2f);
		if (this.Health <= 0)
		{
			SoundManager.Play(Tags.audio_explosionenemy);
			// Deactivating before activeFinalState means checkFinal already sees this object as
			// inactive if it is one of the fire points.
			base.gameObject.SetActive(false);
			this.myController.activeFinalState(true);
			SimplePool.Spawn(this.prefab_explosion, this._transform.position, Quaternion.identity);
			this.myController._player.AddScore(300);
			this.myController.prefab_spawncoin._spawnCoin(0, 10, this._transform.position);
			this.myController.prefab_spawncoin._spawnCoin(1, 10, this._transform.position);
			this.myController.prefab_spawncoin._spawnCoin(2, 10, this._transform.position);
			this.cameraController.ShakeCamera();
			base.StopAllCoroutines();
		}
	}

	private void OnTriggerEnter2D(Collider2D _object)
	{
		if (_object.CompareTag(Tags.bullet_player))
		{
			this.DecreaseHealth(_object.gameObject.GetComponent<Bullet1>().Damage);
		}
		if (_object.CompareTag(Tags.rocket_player))
		{
			Missile missile = _object.GetComponent<Missile>();
			this.DecreaseHealth(missile.Damage);
			missile.TriggerEnemy();
		}
		if (_object.CompareTag(Tags.bullet_ice_player))
		{
			this.DecreaseHealth(_object.gameObject.GetComponent<IceBullet>().Damage);
		}
		if (_object.CompareTag(Tags.laser_player))
		{
			this.DecreaseHealth(_object.gameObject.GetComponent<BulletLaser>().Damage);
		}
		if (_object.CompareTag(Tags.bullet_sin_player))
		{
			this.DecreaseHealth(_object.gameObject.GetComponent<BulletSin>().Damage);
		}
	}

	private void RestoreColor()
	{
		this._sprite.color = Color.white;
	}

	private IEnumerator threadRotation()
	{
		this.bTarget = true;
		while (true)
		{
			if (this.bTarget)
			{
				Vector3 angle2point = this._transform.position - this._transformPlayer.position;
				angle2point.Normalize();
				// The first frame snaps straight to the player; later frames turn at most 0.3
				// degrees each.
				this.angle2bullet = new Vector3(0f, 0f, Mathf.Atan2(angle2point.y, angle2point.x) * Mathf.Rad2Deg - 90f);
				this.bTarget = false;
			}
			else
			{
				Vector3 angle2point = this._transform.position - this._transformPlayer.position;
				angle2point.Normalize();
				this._angle2bullet = new Vector3(0f, 0f, Mathf.Atan2(angle2point.y, angle2point.x) * Mathf.Rad2Deg - 90f);
				// DeltaAngle wraps the difference at ±180, so the turret turns the short way.
				float turn = Mathf.DeltaAngle(this.angle2bullet.z, this._angle2bullet.z);
				turn = Mathf.Clamp(turn, -0.3f, 0.3f);
				this._angle2bullet = this.angle2bullet + Vector3.forward * turn;
				this.angle2bullet = this._angle2bullet;
			}
			this._transform.rotation = Quaternion.Euler(this.angle2bullet);
			yield return null;
		}
	}

	private IEnumerator shooting_wave()
	{
		WaitForSeconds delay = new WaitForSeconds(0.05f);
		// _line is shown for 2 s before each burst, and the turret keeps turning during that time.
		this._line.SetActive(true);
		yield return new WaitForSeconds(2f);
		this._line.SetActive(false);
		float duration = 1f;
		this._muzzleParticle.Play();
		// duration starts at 1 and falls by 0.05 per shot, giving about 20 shots 0.05 s apart.
		// With the 2 s and 2.5 s waits, one cycle lasts about 5.5 s.
		while (duration > 0f)
		{
			duration -= 0.05f;
			// Each bullet takes the turret's rotation at the moment it is fired, so a burst
			// follows the turret as it turns.
			this.Shoot(this._transform.rotation);
			yield return delay;
		}
		this._muzzleParticle.Stop();
		yield return new WaitForSeconds(2.5f);
		base.StartCoroutine(this.shooting_wave());
	}

	private void Shoot(Quaternion rotation)
	{
		SimplePool.Spawn(this.prefap_bullet_normal, this._FirePoint.position, rotation);
	}

	private bool bTarget;

	public Slider healthBar;

	public SpriteRenderer _sprite;

	public Color _color;

	private CameraController cameraController;

	public GameObject prefab_explosion;

	public GameObject prefap_bullet_normal;

	public BOSS_3_Controller myController;

	public Transform _FirePoint;

	public GameObject _line;

	public ParticleSystem _muzzleParticle;

	private Transform _transformPlayer;

	private Transform _transform;

	private int Health = 3000;

	private Vector3 angle2bullet = Vector3.zero;

	private Vector3 _angle2bullet = Vector3.zero;
}
