/*
 * Turns this object to track the player, snapping to face it on the first frame and then turning
 * at most 0.3 degrees per frame.
 */
using System.Collections;
using UnityEngine;

public class BOSS_3_Gun : MonoBehaviour
{
	private void Awake()
	{
		this.m_transform = base.transform;
	}

	private void Start()
	{
		this.transform_player = GameObject.FindGameObjectWithTag(Tags.player).transform;
		base.StartCoroutine(this.threadRotation());
	}

	private IEnumerator threadRotation()
	{
		this.bTarget = true;
		while (true)
		{
			if (this.bTarget)
			{
				Vector3 angle2point = this.m_transform.position - this.transform_player.position;
				angle2point.Normalize();
				// The vector runs from the player to the gun. Subtracting 90 degrees leaves the
				// local down axis facing the player: with the player straight below, atan2 gives
				// 90 and z becomes 0.
				this.angle2bullet = new Vector3(0f, 0f, Mathf.Atan2(angle2point.y, angle2point.x) * Mathf.Rad2Deg - 90f);
				this.bTarget = false;
			}
			else
			{
				Vector3 angle2point = this.m_transform.position - this.transform_player.position;
				angle2point.Normalize();
				this._angle2bullet = new Vector3(0f, 0f, Mathf.Atan2(angle2point.y, angle2point.x) * Mathf.Rad2Deg - 90f);
				float turn = this._angle2bullet.z - this.angle2bullet.z;
				// At 60 fps the clamp limits tracking to about 18 degrees per second.
				turn = Mathf.Clamp(turn, -0.3f, 0.3f);
				this._angle2bullet = this.angle2bullet + Vector3.forward * turn;
				this.angle2bullet = this._angle2bullet;
			}
			this.m_transform.rotation = Quaternion.Euler(this.angle2bullet);
			yield return null;
		}
	}

	private bool bTarget;

	private Transform m_transform;

	private Transform transform_player;

	private Vector3 angle2bullet = Vector3.zero;

	private Vector3 _angle2bullet = Vector3.zero;
}
