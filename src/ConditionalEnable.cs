/*
 * Each frame sets the target object active or inactive from one game condition picked in the
 * inspector. Any condition not handled in the switch leaves the target active.
 */
using UnityEngine;

public class ConditionalEnable : MonoBehaviour
{
    public EnableCondition condition;
    public GameObject target = null;

    void Update()
    {
        // With no target assigned, nothing is changed.
        if (!target) { return; }

        bool shouldactivate = true;
        switch (condition) {
            case EnableCondition.Sitting:
                shouldactivate = GameFlow.inst.GetState() == GameState.Sitting;
                break;
            case EnableCondition.Sleeping:
                shouldactivate = GameFlow.inst.GetState() == GameState.Sleeping;
                break;
            case EnableCondition.NotElsewhere:
                shouldactivate = GameFlow.inst.GetState() == GameState.Idle || GameFlow.inst.GetState() == GameState.Conversing;
                break;
            case EnableCondition.Hat:
                // The hat shows only while the player is outside and the hat item is owned.
                shouldactivate = !Player.inst.at_home && StoreManager.inst.HasItem(StoreManager.inst.GetIndexForItem(FurnitureType.Hat));
                break;
        }

        target.SetActive(shouldactivate);
    }
}
