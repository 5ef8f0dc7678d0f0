/*
 * Composite that runs exactly one child, picked by weight each time it starts. OnAwake totals the
 * weights, counting 1 for any child beyond the weights array. OnStart walks the cumulative weights
 * to choose. After the chosen child executes, the index becomes -1, so CanExecute ends the
 * composite.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// 随机运行一个子节点
/// </summary>
[TaskDescription("根据权重随机运行一个子节点")]
[TaskCategory("HFire")]
public class RandomSingleSelector : Composite {
    public int[] weights;                   // The selection weights

    private int totalWeight;                // The total weight
    private int childCount;                 // The number of childs
    private int curRunIndex = -1;

    public override void OnAwake()
    {
        childCount = children.Count;
        for (int i = 0; i < childCount; ++i)
        {
            if (i < weights.Length)
            {
                totalWeight += weights[i];
            }
            else
            {
                totalWeight += 1;
            }
        }
    }

    public override void OnStart()
    {
        // The integer overload excludes totalWeight, so the value lies in 0..totalWeight-1.
        int randomValue = Random.Range(0, totalWeight);
        int j = 0;
        int currentWeight = 0;
        // With weights {3, 1} the total is 4: draws 0 to 2 pick child 0 and a draw of 3 picks
        // child 1. A child with weight 0 is never picked.
        while (j < childCount) {
            currentWeight += j < weights.Length ? weights[j] : 1;
            if (currentWeight > randomValue) {
                curRunIndex = j;
                return;
            }
            ++j;
        }
    }

    public override int CurrentChildIndex()
    {

        return curRunIndex;
    }

    public override bool CanExecute()
    {
        return curRunIndex != -1;
    }

    public override void OnChildExecuted(TaskStatus childStatus)
    {
        curRunIndex = -1;
    }

    public override void OnEnd()
    {
        curRunIndex = -1;
    }

    public override void OnReset()
    {
        curRunIndex = -1;
    }
}
