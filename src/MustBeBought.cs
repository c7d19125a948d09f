/*
 * Tells whether a piece of furniture may be used. The laptop, bed, sofa and lamp need the matching
 * store item to be owned, and every other type is always allowed.
 */
using UnityEngine;

public class MustBeBought : MonoBehaviour
{
    public FurnitureType type;

    public bool CanBeActivated() {
        switch (type) {
            case FurnitureType.Laptop:
            case FurnitureType.Bed:
            case FurnitureType.Sofa:
            case FurnitureType.Lamp:
                return StoreManager.inst.HasItem(StoreManager.inst.GetIndexForItem(type));
        }

        return true;
    }
}
