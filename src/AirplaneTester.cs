/*
 * Offers one test button, "Kill" at index zero, which kills this airplane with no attacker
 * credited.
 */
using UnityEngine;

public sealed class AirplaneTester : TestableBehavior {
    public override string[] GetButtons() {
        return new string[] {
            "Kill"
        };
    }

    public override void HandleButton(int buttonIndex) {
        var airplane = GetComponent<Airplane>();

        if (buttonIndex == 0) {
            airplane.Kill(null);
        }
    }
}
