/*
 * Trigger volumes that react only to the collider tagged Player. Entering a home or upstairs zone
 * sets those flags on Player. Entering a laptop, sofa or bed zone shows a prompt and records that
 * interaction with GameFlow.
 */
using UnityEngine;

public enum ETriggerType
{
	None,
    AtHome,
	NotAtHome,
    Upstairs,
	NotUpstairs,
	Laptop,
	Sofa,
	Bed
}

public class Trigger : MonoBehaviour
{
	public ETriggerType type;

    public void OnTriggerEnter(Collider other)
    {
		if (!other.CompareTag("Player"))
		{
			return;
		}

		switch (type)
        {
			default: break;

            case ETriggerType.AtHome:
				Player.inst.SetAtHome(true, false);
				break;
			case ETriggerType.NotAtHome:
				Player.inst.SetAtHome(false, false);
				break;
			case ETriggerType.Upstairs:
				Player.inst.SetUpstairs(true);
				break;
			case ETriggerType.NotUpstairs:
				Player.inst.SetUpstairs(false);
				break;

			case ETriggerType.Laptop:
				WordBattle.inst.ShowObjectInteractPrompt("GO ONLINE");
				GameFlow.inst.SetInteractionType(InteractionType.Laptop);
				break;
			case ETriggerType.Sofa:
				WordBattle.inst.ShowObjectInteractPrompt("PUT YOUR FEET UP");
				GameFlow.inst.SetInteractionType(InteractionType.Sofa);
				break;
			case ETriggerType.Bed:
				WordBattle.inst.ShowObjectInteractPrompt("ZZZZZ");
				GameFlow.inst.SetInteractionType(InteractionType.Bed);
				break;
		}
	}

	public void OnTriggerExit(Collider other)
	{
		if (!other.CompareTag("Player"))
		{
			return;
		}

		// Only the three object zones undo anything on exit; home and upstairs zones act on entry
		// alone, so leaving one needs a zone of the opposite type.
		switch (type)
		{
			case ETriggerType.Laptop:
			case ETriggerType.Sofa:
			case ETriggerType.Bed:
				WordBattle.inst.ClearObjectInteractPrompt();
				GameFlow.inst.SetInteractionType(InteractionType.None);
				break;
		}
	}
}
