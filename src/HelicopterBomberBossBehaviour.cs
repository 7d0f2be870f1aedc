/*
 * Maps the inherited difficulty through a designer-set curve and spawns the boss reward on the
 * ground below the boss.
 */
using UnityEngine;

/// <summary>
/// HelicopterBomberBossBehaviour : BomberBossBehaviour
/// Controla el comportamiento de un jefe.
/// </summary>
public class HelicopterBomberBossBehaviour : BomberBossBehaviour
{
    [UnityEngine.Space(10)]
    [UnityEngine.SerializeField]
    private AnimationCurve patternDifficulty;

    private GameObject reward;


    public int EvaluateDifficulty()
	{
        // The cast truncates toward zero, so a curve value of 2.7 gives 2.
        return (int)this.patternDifficulty.Evaluate(this.difficulty);
    }

	protected override void setReward()
	{
		GameObject reward = Instantiate (this.rewardPrefab, this.transform.position, this.transform.localRotation) as GameObject;
		// The reward stays inactive until it has been moved, and is only enabled at its final
		// position.
		reward.SetActive (false);
		if (!this.bombLauncher.IsItemBelow())
		{
			reward.transform.position = new Vector3(reward.transform.position.x, 0, reward.transform.position.z);
		}
		else
		{
			// When an item lies below, the reward is offset 10 units along z.
			reward.transform.position = new Vector3(reward.transform.position.x, 0, reward.transform.position.z + 10);
		}
        reward.SetActive(true);
    }
}
