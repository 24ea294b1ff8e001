/*
 * Plays a damage tint on the sprite on the same object and reports through isBusy whether it is
 * still running. RequestDamaged starts a one-second fade from dark red to grey, and its completion
 * callback clears both the stored animation and the busy flag.
 */
using UnityEngine;

/// <summary>
/// 遊戯アニメーション.
/// </summary>
public class GamePlayerAnimation : MonoBehaviour {
  // action polling type.
  public enum RequestType {
    None,
    Damaged,
    GameOver,
  }
        
  // member
  bool _isBusy = false;
  EZAnimation _animation = null;
  
  void Start () {
  }
	
  void Update () {
  }

  // request.
  public void RequestDamaged() {
    // A hit while a fade is still running ends that fade first, so _animation only ever holds one
    // fade.
    if (_animation != null) {
      _animation.End();
    }
    SpriteRoot srt = this.GetComponent<SpriteRoot>();
    _animation = FadeSprite.Do(srt, EZAnimation.ANIM_MODE.FromTo, new Color(0.5f, 0f, 0f, 1f), new Color(0.5f, 0.5f, 0.5f, 1f), EZAnimation.linear, 1f, 0.0f, null, RequestDamagedCompleted);
    _isBusy = true;
  }

  public void RequestDamagedCompleted(EZAnimation anim) {
    _animation = null;
    _isBusy = false;
    Debug.Log("damage completed");
  }
  
  public void RequestGameOver() {
  }

  // property.accessor.
  public bool isBusy {
    get { 
      return _isBusy;
    }
  }
}
