/*
 * Passes a vibration length in milliseconds to the Android native helper.
 */
using UnityEngine;

public sealed class HapticManager : MonoBehaviour
{
  public void Vibrate (int ms) {
    AndroidNativeFunctions.Vibrate(ms);
  }
}
