/*
 * MonoBehaviour whose Start and Update callbacks do nothing.
 */
using UnityEngine;

public class GameSessionManager : MonoBehaviour
{
  // start
  void Start () {
  }

  // update
  void Update () {
  }
}
