/*
 * Runs a boss turret that spins its fire point and sprays bullets in a spiral, with its own health
 * bar. threadRotateGun starts circleShoot and then turns fire_point every frame. Each bullet takes
 * fire_point's rotation at the moment it spawns. At zero health the turret deactivates, pays score
 * and coins through myController, and calls activeFinalState(false), which may bring in fire
 * points 3 and 4.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BOSS_3_weapon2 : MonoBehaviour
{
	private void Awake()
	{
		this.healthBar.maxValue = this.Health;
		this.healthBar.value = this.Health;
	}

	private void Start()
	{
		this.cameraController = Camera.main.GetComponent<CameraController>();
		base.StartCoroutine(this.threadRotateGun());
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
			// Deactivating first lets the controller's activeSelf checks on fire points 1 and 2
			// count this object as gone if it is one of them.
			base.gameObject.SetActive(false);
			this.myController.activeFinalState(false);
			SimplePool.Spawn(this.prefab_explosion, base.transform.position, Quaternion.identity);
			this.myController._player.AddScore(300);
			this.myController.prefab_spawncoin._spawnCoin(0, 10, base.transform.position);
			this.myController.prefab_spawncoin._spawnCoin(1, 10, base.transform.position);
			this.myController.prefab_spawncoin._spawnCoin(2, 10, base.transform.position);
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

	private IEnumerator threadRotateGun()
	{
		float z = 0f;
		// circleShoot is started from here, so StopAllCoroutines on death ends both loops
		// together.
		base.StartCoroutine(this.circleShoot());
		while (true)
		{
			// At 6.5 degrees per frame, the fire point turns about 390 degrees per second at 60
			// fps, so the spiral's spacing depends on frame rate.
			z += 6.5f;
			this.fire_point.rotation = Quaternion.Euler(0f, 0f, z);
			yield return null;
		}
	}

	private IEnumerator circleShoot()
	{
		float timeShoot = 3f;
		WaitForSeconds delay = new WaitForSeconds(0.06f);
		// 3 s in steps of 0.06 gives about 50 bullets per burst, followed by a 5 s pause before
		// circleShoot restarts itself.
		while (timeShoot > 0f)
		{
			timeShoot -= 0.06f;
			SimplePool.Spawn(this.prefap_bullet_normal, this.fire_point.position, this.fire_point.rotation);
			yield return delay;
		}
		yield return new WaitForSeconds(5f);
		base.StartCoroutine(this.circleShoot());
	}

	public Slider healthBar;

	public SpriteRenderer _sprite;

	public Color _color;

	private CameraController cameraController;

	public GameObject prefab_explosion;

	public GameObject prefap_bullet_normal;

	public BOSS_3_Controller myController;

	public Transform fire_point;

	private int Health = 3000;
}
