/*
 * Lets the player steer with the arrow keys and fire with Z when running in the editor; in builds
 * it does nothing.
 */
using UnityEngine;

[RequireComponent(typeof(Player))]
public sealed class PlayerKeyboardConnector : MonoBehaviour {
    private Player player;

    void Awake() {
        player = GetComponent<Player>();
    }

    void Update() {
        if (!Application.isEditor) {
            return;
        }

        var dir = 0;

        if (Input.GetKey(KeyCode.LeftArrow)) {
            dir += -1;
        }
        else if (Input.GetKey(KeyCode.RightArrow)) {
            dir += +1;
        }

        if (dir != 0) {
            // Left adds 200 degrees per second to the target heading and right subtracts it; left
            // wins when both are held.
            player.Motor.direction += -dir * 200f * Time.deltaTime;
        }

        if (Input.GetKeyDown(KeyCode.Z)) {
            player.ShooterController.StartShoot();
        }
        else if (Input.GetKeyUp(KeyCode.Z)) {
            player.ShooterController.StopShoot();
        }
    }
}
