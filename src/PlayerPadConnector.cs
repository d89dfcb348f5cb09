/*
 * Connects the on-screen game pad to the player. While the player is out of the pool, joystick
 * angles become the motor's target heading and the shoot button starts and stops firing. Handlers
 * are added after each pick and removed when the player is pooled, so a pooled player gets no
 * input.
 */
using UnityEngine;

[RequireComponent(typeof(Player))]
public sealed class PlayerPadConnector : PoolObjectBehavior {
    private MobileGamePad gamePad;
    private Player player;

    protected override void OnInitialize() {
        base.OnInitialize();

        gamePad = ServiceLocator.GetService<MobileGamePad>();
        player = GetComponent<Player>();
    }

    protected override void OnPickedAfter() {
        base.OnPickedAfter();

        gamePad.OnJoystickMove += HandleJoystickMove;
        gamePad.OnShootDown += HandleShootDown;
        gamePad.OnShootUp += HandleShootUp;
    }

    protected override void OnPooled() {
        base.OnPooled();

        if (gamePad != null) {
            gamePad.OnJoystickMove -= HandleJoystickMove;
            gamePad.OnShootDown -= HandleShootDown;
            gamePad.OnShootUp -= HandleShootUp;
        }
    }

    private void HandleJoystickMove(float degree) {
        if (player == null || player.Motor == null) {
            return;
        }

        // The joystick angle is used directly as the target, and AirplaneMotor eases toward it.
        player.Motor.direction = degree;
    }

    private void HandleShootDown() {
        if (player == null || player.ShooterController == null) {
            return;
        }

        player.ShooterController.StartShoot();
    }

    private void HandleShootUp() {
        if (player == null || player.ShooterController == null) {
            return;
        }

        player.ShooterController.StopShoot();
    }
}
