/*
 * Each frame, turns Space into a jump and held arrow keys into moves of 60 on the GamePlayer on
 * the same object.
 */
using UnityEngine;

public class GamePlayerInput : MonoBehaviour {
  private GamePlayer _player;

  void Start () {
    _player = GetComponent<GamePlayer>();
  }

  void Update () {
    if (Input.GetKeyDown(KeyCode.Space)) {
      _player.RequestJump();
    }
    if (Input.GetKey(KeyCode.LeftArrow)) {
      _player.RequestMove(-60f);
    }
    if (Input.GetKey(KeyCode.RightArrow)) {
      _player.RequestMove(60f);
    }
  }
}
