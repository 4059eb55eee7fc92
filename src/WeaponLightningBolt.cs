/*
 * Drives the player's lightning weapon. It follows the ship at MarginPlayer and records enemies
 * that enter its trigger, then targets the nearest one every 0.5 s and whenever a trigger event
 * adds or removes an entry. EndPos, the beam's end point, is parented to that target, or to
 * defaultPos when there is none. A coroutine picked by the target's component deals
 * m_thunder.Damage every 0.061 s. When the target dies, the coroutine re-targets, and each
 * re-target stops all three stored attack coroutines before starting a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponLightningBolt : MonoBehaviour
{
	private IEnumerator _CoroutineAttackEnemy;

	private IEnumerator _CoroutineAttackMediumEnemy;

	private IEnumerator _CoroutineAttackBoss;
	
	/// <summary>
	/// This list can hold destroyed or inactive entries until the next CheckEnemyNeareat prunes
	/// them.
	/// </summary>
	private List<GameObject> EnemyInRange = new List<GameObject>();

	public Transform defaultPos;

	public Transform EndPos;

	/// <summary>
	/// Countdown to the next periodic re-scan; CheckEnemyNeareat resets it to 0.5 on each run.
	/// </summary>
	private float timeCheckEnemy = 0.5f;

	private Transform spaceship;

	[HideInInspector]
	public ThunderWeaponController m_thunder;

	public bool bossdie;

	[SerializeField]
	private Vector3 MarginPlayer;

	[SerializeField]
	private float defaultPosX;

	private GameObject _Boss;

	private void Awake()
	{
		this.spaceship = GameObject.FindWithTag(Tags.player).transform;
		// The parent object must carry a ThunderWeaponController; m_thunder.Damage sets every hit.
		this.m_thunder = base.transform.parent.GetComponent<ThunderWeaponController>();
	}

	/// <summary>
	/// Resets bossdie and snaps to the ship's position so the beam starts at the right place.
	/// </summary>
	private void OnEnable()
	{
		this.bossdie = false;
		base.transform.position = this.spaceship.position + this.MarginPlayer;
		this.EndPos.gameObject.SetActive(true);
	}

	/// <summary>
	/// Stops attacks, hides EndPos and forgets targets, so re-enabling starts with an empty list.
	/// </summary>
	private void OnDisable()
	{
		base.StopAllCoroutines();
		this.EndPos.gameObject.SetActive(false);
		this.EnemyInRange.Clear();
	}

	private void Update()
	{
		// defaultPos moves only along X, keeping defaultPosX from this object; its Y stays as set.
		this.defaultPos.position = new Vector3(base.transform.position.x + this.defaultPosX, this.defaultPos.position.y, 0f);
		base.transform.position = this.spaceship.position + this.MarginPlayer;
		this.timeCheckEnemy -= Time.deltaTime;
		// Fires a re-scan once the 0.5 s countdown goes below zero.
		if (this.timeCheckEnemy < 0f)
		{
			this.CheckEnemyNeareat();
		}
	}

	/// <summary>
	/// Only active objects tagged chicken, BossPoint or Enemy are tracked, and each entry triggers
	/// an immediate re-target.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D _other)
	{
        if (_other.CompareTag(Tags.chicken) || _other.CompareTag(Tags.BossPoint) || _other.CompareTag(Tags.Enemy))
		{
            if (_other.gameObject.activeSelf){
			    this.EnemyInRange.Add(_other.gameObject);
			    this.CheckEnemyNeareat();
            }
		}
	}

	private void OnTriggerExit2D(Collider2D _other)
	{
		if (_other.gameObject != null)
		{
			if (_other.CompareTag(Tags.chicken) || _other.CompareTag(Tags.BossPoint) || _other.CompareTag(Tags.Enemy))
			{
                if (_other.gameObject.activeSelf){
				this.EnemyInRange.Remove(_other.gameObject);
				this.CheckEnemyNeareat();
                }
			}
		}
	}

	/// <summary>
	/// Prunes null or inactive entries, stepping i back after RemoveAt so no element is skipped. It
	/// then picks the closest target by 2D distance. Targets beyond 100 units are never picked, and
	/// the &lt;= comparison lets later entries win ties. Example: distances 3, 2, 2 select index 2.
	/// </summary>
	private void CheckEnemyNeareat()
	{
		this.timeCheckEnemy = 0.5f;
		float bestDistance = 100f;
		float distance = 0f;
		int nearest = -1;
		for (int i = 0; i < this.EnemyInRange.Count; i++)
		{
			if (this.EnemyInRange[i] == null || !this.EnemyInRange[i].activeSelf)
			{
				this.EnemyInRange.RemoveAt(i);
				i--;
			}
		}
		for (int j = 0; j < this.EnemyInRange.Count; j++)
		{
			distance = Vector2.Distance(this.EnemyInRange[j].transform.position, base.transform.position);
			if (distance <= bestDistance)
			{
				nearest = j;
				bestDistance = distance;
			}
		}
		if (this._CoroutineAttackEnemy != null)
		{
			base.StopCoroutine(this._CoroutineAttackEnemy);
		}
		if (this._CoroutineAttackMediumEnemy != null)
		{
			base.StopCoroutine(this._CoroutineAttackMediumEnemy);
		}
		if (this._CoroutineAttackBoss != null)
		{
			base.StopCoroutine(this._CoroutineAttackBoss);
		}
		if (nearest > -1)
		{
			if (this.EnemyInRange[nearest] != null && this.EnemyInRange[nearest].activeSelf)
			{
				this.EndPos.parent = this.EnemyInRange[nearest].transform;
				this.EndPos.localPosition = Vector3.zero;
			}
			else
			{
				this.SetDefaultEndPoint();
			}
			// Targets above y = 5 still get the beam end attached, but no damage coroutine starts.
			if (this.EnemyInRange[nearest].transform.position.y > 5f)
			{
				return;
			}
			if (!base.gameObject.activeSelf)
			{
				return;
			}
			// Checked in order: Enemy, then MediumEnemyManager. Any other target is assumed to
			// carry a BossPointManager whose parentBoss has a HealthBossManager.
			if (this.EnemyInRange[nearest].GetComponent<Enemy>() != null)
			{
				this._CoroutineAttackEnemy = this.AttackEnemy(this.EnemyInRange[nearest]);
				base.StartCoroutine(this._CoroutineAttackEnemy);
			}
			else if (this.EnemyInRange[nearest].GetComponent<MediumEnemyManager>() != null)
			{
				this._CoroutineAttackMediumEnemy = this.AttackMediumEnemy(this.EnemyInRange[nearest]);
				base.StartCoroutine(this._CoroutineAttackMediumEnemy);
			}
			else if (this.EnemyInRange[nearest].GetComponent<BossPointManager>().parentBoss.GetComponent<HealthBossManager>() != null)
			{
				this._CoroutineAttackBoss = this.AttackBoss(this.EnemyInRange[nearest].GetComponent<BossPointManager>().parentBoss);
				base.StartCoroutine(this._CoroutineAttackBoss);
			}
		}
		else
		{
			this.SetDefaultEndPoint();
		}
	}

	/// <summary>
	/// Works like CheckEnemyNeareat with three differences. It does not null-check entries before
	/// reading activeSelf, does not reset the timer and stops only the medium attack. It always
	/// starts AttackMediumEnemy on the nearest entry.
	/// </summary>
	private void CheckMediumEnemyNeareat()
	{
		float bestDistance = 100f;
		float distance = 0f;
		int nearest = -1;
		for (int i = 0; i < this.EnemyInRange.Count; i++)
		{
			if (!this.EnemyInRange[i].activeSelf)
			{
				this.EnemyInRange.RemoveAt(i);
				i--;
			}
		}
		for (int j = 0; j < this.EnemyInRange.Count; j++)
		{
			distance = Vector2.Distance(this.EnemyInRange[j].transform.position, base.transform.position);
			if (distance <= bestDistance)
			{
				nearest = j;
				bestDistance = distance;
			}
		}
		if (this._CoroutineAttackMediumEnemy != null)
		{
			base.StopCoroutine(this._CoroutineAttackMediumEnemy);
		}
		if (nearest > -1)
		{
			if (this.EnemyInRange[nearest] != null && this.EnemyInRange[nearest].activeSelf)
			{
				this.EndPos.parent = this.EnemyInRange[nearest].transform;
				this.EndPos.localPosition = Vector3.zero;
			}
			else
			{
				this.SetDefaultEndPoint();
			}
			this._CoroutineAttackMediumEnemy = this.AttackMediumEnemy(this.EnemyInRange[nearest]);
			base.StartCoroutine(this._CoroutineAttackMediumEnemy);
		}
		else
		{
			this.SetDefaultEndPoint();
		}
	}

	/// <summary>
	/// Parks the beam end on defaultPos with zero offset.
	/// </summary>
	public void SetDefaultEndPoint()
	{
		this.EndPos.parent = this.defaultPos;
		this.EndPos.localPosition = Vector3.zero;
	}

	/// <summary>
	/// The first hit lands 0.061 s after targeting, giving about 16 hits per second. Once the enemy
	/// is gone or inactive, it resets the end point, drops the entry and re-targets.
	/// </summary>
	private IEnumerator AttackMediumEnemy(GameObject _enemy)
	{
		MediumEnemyManager _enemyClass = _enemy.GetComponent<MediumEnemyManager>();
		while (true)
		{
			yield return new WaitForSeconds(0.061f);
			if (_enemy == null || !_enemy.activeSelf)
			{
				this.SetDefaultEndPoint();
				this.EnemyInRange.Remove(_enemy);
				this.CheckEnemyNeareat();
				yield break;
			}
			_enemyClass.DecreaseHealth(this.m_thunder.Damage);
		}
	}

	/// <summary>
	/// Checks again right after dealing damage, so a killed or deactivated enemy is noticed on the
	/// same tick.
	/// </summary>
	private IEnumerator AttackEnemy(GameObject _enemy)
	{
		Enemy _enemyClass = _enemy.GetComponent<Enemy>();
		while (true)
		{
			yield return new WaitForSeconds(0.061f);
			if (_enemy == null)
			{
				this.SetDefaultEndPoint();
				this.EnemyInRange.Remove(_enemy);
				this.CheckEnemyNeareat();
				yield break;
			}
			_enemyClass.DecreaseHealth(this.m_thunder.Damage);
			if (_enemy == null || !_enemy.activeSelf)
			{
				this.SetDefaultEndPoint();
				this.EnemyInRange.Remove(_enemy);
				this.CheckEnemyNeareat();
				yield break;
			}
		}
	}

	/// <summary>
	/// _enemy is the boss object, not the boss point. At zero health it destroys the boss point and
	/// re-targets.
	/// </summary>
	private IEnumerator AttackBoss(GameObject _enemy)
	{
		HealthBossManager _enemyClass = _enemy.GetComponent<HealthBossManager>();
		while (true)
		{
			yield return new WaitForSeconds(0.061f);
			_enemyClass.DecreaseHealthBoss(this.m_thunder.Damage);
			if (_enemyClass.Health <= 0)
			{
				this.SetDefaultEndPoint();
				_enemyClass.DestroyBossPoint();
				this.CheckEnemyNeareat();
				yield break;
			}
		}
	}
}
