/*
 * Runs a boss turret that spawns prefab_homingmissle from its second child every 6 s and has its
 * own health bar. The first missile spawns as soon as Start begins threadShootMissle. Player shots
 * reduce Health. At zero the turret deactivates, pays score and three coin drops through
 * myController, shakes the camera and calls activeFinalState(false).
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BOSS_3_weapon3 : MonoBehaviour
{
	private void Awake()
	{
		this.healthBar.maxValue = this.Health;
		this.healthBar.value = this.Health;
		// GetChild(1) is the second child, so the object needs at least two children, and
		// hierarchy order decides which one fires.
		this._FirePoint = base.transform.GetChild(1);
	}

	private void Start()
	{
		this.cameraController = Camera.main.GetComponent<CameraController>();
		base.StartCoroutine(this.threadShootMissle());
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
			// Deactivating before activeFinalState lets the controller see this turret as inactive
			// when it checks fire points 1 and 2.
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

	private IEnumerator threadShootMissle()
	{
		while (true)
		{
			this.ShootMissle();
			// The missile is spawned before the wait, so the first one leaves at once. Later ones
			// follow every 6 s until StopAllCoroutines runs on death.
			yield return new WaitForSeconds(6f);
		}
	}

	private void ShootMissle()
	{
		SimplePool.Spawn(this.prefab_homingmissle, this._FirePoint.position, this._FirePoint.rotation);
	}

	public Slider healthBar;

	public SpriteRenderer _sprite;

	public Color _color;

	private CameraController cameraController;

	public GameObject prefab_explosion;

	public GameObject prefab_homingmissle;

	public BOSS_3_Controller myController;

	private Transform _FirePoint;

	private int Health = 3000;
}
