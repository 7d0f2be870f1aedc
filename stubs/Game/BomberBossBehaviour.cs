// Stand-in for the game's bomber boss: keeps its difficulty, reward and launcher, and gives the reward when beaten.
using UnityEngine;

public class BomberBossBehaviour : MonoBehaviour
{
	[SerializeField]
	protected float difficulty;
	[SerializeField]
	protected GameObject rewardPrefab;
	[SerializeField]
	protected BombLauncher bombLauncher;

	public bool beaten;

	public void Beat()
	{
		if (beaten)
			return;
		beaten = true;
		setReward();
	}

	protected virtual void setReward()
	{
	}
}
