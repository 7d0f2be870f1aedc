// Stand-in for the game's level pattern streaming: loads over a number of frames and owns the enemy objects.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PatternSystem : MonoBehaviour
{
	public static PatternSystem instance;

	public int loadingFrames = 60;
	public int amountEnemyRandom = 3;

	public event Action OnLoadingCompleteEvent;

	public bool tutorial;
	private int loadedFrames;
	private bool loadingComplete;
	private GameObject enemyFollow;
	private List<GameObject> enemyRandom = new List<GameObject>();
	private GameObject enemyRandomXL;

	void Awake()
	{
		instance = this;
		enemyFollow = NewEnemy("EnemyFollow");
		enemyFollow.AddComponent<ControllerEnemyFollow>();
		enemyFollow.AddComponent<AnimatorController>();
		for (int i = 0; i < amountEnemyRandom; i++)
		{
			enemyRandom.Add(NewEnemy("EnemyRandom" + i));
			enemyRandom[i].AddComponent<ControllerEnemyRandom>();
		}
		enemyRandomXL = NewEnemy("EnemyRandomXL");
		enemyRandomXL.AddComponent<ControllerEnemyRandom>();
	}

	void Start()
	{
		tutorial = GameData.LoadTutorial();
	}

	void Update()
	{
		if (loadingComplete)
			return;
		loadedFrames++;
		if (loadedFrames >= loadingFrames)
		{
			loadingComplete = true;
			if (OnLoadingCompleteEvent != null)
				OnLoadingCompleteEvent();
		}
	}

	private GameObject NewEnemy(string name)
	{
		GameObject enemy = new GameObject(name);
		enemy.transform.parent = transform;
		return enemy;
	}

	public bool GetLoadingComplete()
	{
		return loadingComplete;
	}

	public float GetLoadingPercent()
	{
		return loadingFrames <= 0 ? 100f : Math.Min(100f, 100f * loadedFrames / loadingFrames);
	}

	public GameObject GetEnemyFollow()
	{
		return enemyFollow;
	}

	public List<GameObject> GetEnemyRandom()
	{
		return enemyRandom;
	}

	public GameObject GetEnemyRandomXL()
	{
		return enemyRandomXL;
	}

	public void TutorialDone()
	{
		tutorial = false;
	}
}
