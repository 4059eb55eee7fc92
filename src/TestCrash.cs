/*
 * Runs a loading screen. It asynchronously loads the scene named in ManagerGame.SCENE_NAME,
 * forcing it to "Home" the first time in a run. A bar grows with the load progress, and a marker
 * follows the bar's end. On start it resets time settings and returns active pooled objects with
 * the listed tags to SimplePool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestCrash : MonoBehaviour
{
	private AsyncOperation _asyn;

	[SerializeField]
	private Transform _loadingBar;

	[SerializeField]
	private Transform _endBar;

	[SerializeField]
	private Transform _bugLoading;

	/// <summary>
	/// As a static field it keeps its value across scene loads, so the "Home" override happens only
	/// once per run.
	/// </summary>
	public static bool firstScene = true;

	private void Awake()
	{ 
		if (TestCrash.firstScene)
		{
			ManagerGame.SCENE_NAME = "Home";
			TestCrash.firstScene = false;
		}
	}

	private void Start()
	{
		// Restores normal speed and the 0.02 s physics step before loading.
		Time.timeScale = 1f;
		Time.fixedDeltaTime = 0.02f;
		base.StartCoroutine(this.LoadingHome());
		this.CollectGameobject();
	}

	private void Update()
	{
		// StartCoroutine runs LoadingHome up to its first yield at once, so _asyn is already set
		// when this first executes. The bar's X scale follows progress from 0 to 1.
		this._loadingBar.localScale = new Vector3(this._asyn.progress, 1f, 1f);
		// Keeps the marker pinned to the end of the bar.
		this._bugLoading.position = this._endBar.position;
	}

	private IEnumerator LoadingHome()
	{
		this._asyn = SceneManager.LoadSceneAsync(ManagerGame.SCENE_NAME);
		yield return null;
	}

	/// <summary>
	/// Looks up active objects for each tag in turn and despawns every one it finds.
	/// </summary>
	private void CollectGameobject()
	{
		GameObject[] objects = GameObject.FindGameObjectsWithTag(Tags.chicken);
		for (int i = 0; i < objects.Length; i++)
		{
			SimplePool.Despawn(objects[i]);
		}
		objects = GameObject.FindGameObjectsWithTag(Tags.coin);
		for (int i = 0; i < objects.Length; i++)
		{
			SimplePool.Despawn(objects[i]);
		}
		objects = GameObject.FindGameObjectsWithTag(Tags.bullet_player);
		for (int i = 0; i < objects.Length; i++)
		{
			SimplePool.Despawn(objects[i]);
		}
		objects = GameObject.FindGameObjectsWithTag(Tags.bullet_ice_player);
		for (int i = 0; i < objects.Length; i++)
		{
			SimplePool.Despawn(objects[i]);
		}
		objects = GameObject.FindGameObjectsWithTag(Tags.bullet_sin_player);
		for (int i = 0; i < objects.Length; i++)
		{
			SimplePool.Despawn(objects[i]);
		}
		objects = GameObject.FindGameObjectsWithTag(Tags.laser_player);
		for (int i = 0; i < objects.Length; i++)
		{
			SimplePool.Despawn(objects[i]);
		}
		objects = GameObject.FindGameObjectsWithTag(Tags.bulletenemy);
		for (int i = 0; i < objects.Length; i++)
		{
			SimplePool.Despawn(objects[i]);
		}
		objects = GameObject.FindGameObjectsWithTag("explorebullet");
		for (int i = 0; i < objects.Length; i++)
		{
			SimplePool.Despawn(objects[i]);
		}
	}
    }
