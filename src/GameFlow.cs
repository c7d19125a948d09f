/*
 * A global state machine held in a singleton. SwitchState records the new state and its client
 * object and drops any pending interaction. Update advances the flow: Idle waits for a requested
 * interaction to be typed out and then enters the matching state. Conversing waits for the
 * converser's pop-up, hands the current line to WordBattle, and once the player finishes it, moves
 * to the next line, launches the converser and returns to Idle.
 */
using UnityEngine;

public class GameFlow : MonoBehaviour
{
    public static GameFlow inst;

    GameState state = GameState.Idle;
    GameObject state_client = null;
    int curr_line = 0;
    InteractionType interaction = InteractionType.None;

    void Awake()
    {
        if (inst) {
            // A second instance removes only its own component and leaves the first one in charge.
            Destroy(this);
            return;
        }
        inst = this;
    }

    public void SwitchState(GameState s, GameObject instantiator) {

        switch (s) {
            case GameState.Conversing:

            Converser conv = instantiator ? instantiator.GetComponent<Converser>() : null;
            // Only a converser with an emoter gets the pop-up and the talk sound, but the state
            // switches either way.
            if (conv != null && conv.emoter) {
                conv.emoter.TalkShitAtThePlayer();
                SfxPlayer.inst.PlayTalkSfx();
            }

            break;
            case GameState.Idle:

            break;

            case GameState.Online:

            break;
        }

        state = s;
        state_client = instantiator;
        // Clearing here means a request made before any switch is dropped.
        interaction = InteractionType.None;
    }

    public GameState GetState() { return state; }
    public void SetInteractionType(InteractionType t) { interaction = t; }

    public void Update() {
        switch (state) {
            case GameState.Idle:
                // A request acts only once WordBattle reports the player has finished typing.
                if (interaction != InteractionType.None && WordBattle.inst.PlayerHasFinishedChattinShit()) {
                    switch (interaction) {
                        case InteractionType.Laptop:
                            SwitchState(GameState.Online, null);
                            break;
                        case InteractionType.Sofa:
                            SwitchState(GameState.Sitting, null);
                            break;
                        case InteractionType.Bed:
                            SwitchState(GameState.Sleeping, null);
                            break;
                    }
                    WordBattle.inst.ClearObjectInteractPrompt();
                }
                
                break;

            case GameState.Conversing:
                Converser conv = null;
                if (state_client) {
                    conv = state_client.GetComponent<Converser>();
                }

                // If the client was destroyed or has no Converser, the conversation falls back to
                // Idle.
                if (!conv) {
                    SwitchState(GameState.Idle, null);
                    break;
                }

                // A converser without an emoter has no pop-up to wait for.
                bool done = true;
                if (conv.emoter) {
                    done = conv.emoter.IsDoneTalkinShit();
                }
                if (done) {
                    if (!WordBattle.inst.PlayerStillChatLocked()) {
                        // While WordBattle does not report a chat lock, the current line is
                        // offered again every frame.
                        WordBattle.inst.PickANewThingToSay(ThingsToSay.lines[curr_line]);
                    } else {
                        if (WordBattle.inst.PlayerHasFinishedChattinShit()) {
                            // The line index wraps; for example, with 3 lines, index 2 goes back
                            // to 0.
                            curr_line = (curr_line + 1) % ThingsToSay.lines.Count;
                            conv.NukeTheFucker();
                            WordBattle.inst.FinishTheChat();
                            SwitchState(GameState.Idle, null);
                            SfxPlayer.inst.PlayConvoDoneSfx();
                        }
                    }
                }
                break;

            case GameState.Online:
                break;
        }
    }

}
