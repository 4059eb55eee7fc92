/*
 * Runs a boss-part turret that fires fanned bullet sweeps on a loop and handles its own death.
 * DecreaseHealth does not count health itself: it copies the value from the HealthBossManager on
 * the same object and tints the sprite. On the first reading at or below zero, it plays the death
 * effects, pays score and coins through myController, and deactivates after a short delay. It then
 * calls myController.activeFinalState.
 */
using System.Collections;
using UnityEngine;

public class BOSS_2_weapon2 : MonoBehaviour
{
	private void Awake()
	{
		this.healthManager = base.GetComponent<HealthBossManager>();
	}

	private void Start()
	{
		this.cameraController = Camera.main.GetComponent<CameraController>();
		base.StartCoroutine(this.Shooting_wave());
	}

	private void DecreaseHealth()
	{
		// Health is read from healthManager, so the starting 3000 is overwritten on the first
		// call.
		this.Health = this.healthManager.Health;
		this._sprite.color = this._color;
		base.Invoke("RestoreColor", 0.2f);
		if (this.Health <= 0 && !this.isDead)
		{
			// isDead limits the death sequence to one run, because the object stays active for
			// 0.05 s afterward and DecreaseHealth can run again in that time.
			this.isDead = true;
			this.smokeEffect.SetActive(true);
			SoundManager.Play(Tags.audio_explosionenemy);
			SimplePool.Spawn(this.prefab_explosion, base.transform.position, Quaternion.identity);
			this.myController._player.AddScore(300);
			this.myController.prefab_spawncoin._spawnCoin(0, 30, base.transform.position);
			this.cameraController.ShakeCamera();
			// The firing loop is stopped first, and only then is inactive started, so no sweep
			// keeps spawning bullets after death.
			base.StopAllCoroutines();
			base.StartCoroutine(this.inactive());
		}
	}

	private IEnumerator inactive()
	{
		yield return new WaitForSeconds(0.05f);
		base.gameObject.SetActive(false);
		this.myController.activeFinalState();
	}

	private void RestoreColor()
	{
		this._sprite.color = Color.white;
	}

	private IEnumerator Shooting_wave()
	{
		yield return new WaitForSeconds(this.delayTime);
		yield return base.StartCoroutine(this.threadShoot_Curve());
		yield return new WaitForSeconds(5f);
		base.StartCoroutine(this.Shooting_wave());
	}

	private IEnumerator threadShoot_Curve()
	{
		WaitForSeconds delay = new WaitForSeconds(0.1f);
		// With corner at 14, i from -4 to 4 gives nine shots at -56 to 56 degrees. The three loops
		// sweep out, back and out again, for 27 shots 0.1 s apart.
		for (int i = -4; i < 5; i++)
		{
			this.Shoot(i * this.corner);
			yield return delay;
		}
		for (int i = 4; i > -5; i--)
		{
			this.Shoot(i * this.corner);
			yield return delay;
		}
		for (int i = -4; i < 5; i++)
		{
			this.Shoot(i * this.corner);
			yield return delay;
		}
	}

	private void Shoot(float rotate)
	{
		SoundManager.instance.PlayEnemyShot3();
		SimplePool.Spawn(this.prefab_bullet_normal, base.transform.position, Quaternion.Euler(0f, 0f, rotate));
	}

	public float delayTime;

	public SpriteRenderer _sprite;

	public Color _color;

	private CameraController cameraController;

	public GameObject prefab_explosion;

	public GameObject prefab_bullet_normal;

	public BOSS_2_Controller myController;

	public GameObject smokeEffect;

	private bool isDead;

	private HealthBossManager healthManager;

	private int Health = 3000;

	private int corner = 14;
}
