/*
 * An enemy that waits until its position is 1440 or less. It then follows the ground under its
 * collider centre with gravity, walks left while the stage auto-scrolls, and dies below height
 * -64. On contact it is defeated, with effect, sound and save counters, if the player is Ecto or
 * next Flame; otherwise it damages the player. It is destroyed either way. A glow pulses while
 * that defeating condition holds, and a ghoul comment is shown once.
 */
using UnityEngine;

/*
 *	プレイヤーのstyleがEcto,Flameでないと踏めない
 */
public class StageObjGhoul : MonoBehaviour {
	
	const float WALK_SPEED = -30f;
	
	[SerializeField]
	PackedSprite _effBright;
	
	[SerializeField]
	float _gravity = 1000;		// 重力
	[SerializeField]
	float _upSlopeHeight = 16f;		// 上り坂として無視できる範囲
	[SerializeField]
	float _downSlopeHeight = -16f;		// 下り坂として無視できる範囲
	
	GameStageManager _stageManager;
	StageObject _stageObject;
	BoxCollider _collider;
	float _velocityY = 0;
	Vector3 _brightAngle = new Vector3();
	float _colorDirection = 1f;
	
	bool _commentInsert;
	
	// Use this for initialization
	void Start () {
		_stageManager = GameStageManager.main;
		_stageObject = GetComponent <StageObject>();
		_collider = GetComponent<BoxCollider>();
		// True while the Ghoul tutorial is not passed. Otherwise Range(0, 100) returns 0 to 99, so < 10
		// gives a 10% chance.
		_commentInsert = (SaveData.main.CheckAndFlagTutorialPassed((int)TutorialPassedFlag.Ghoul) == false) || UnityEngine.Random.Range(0, 100) < 10;
	}
	
	// Update is called once per frame
	void Update () {
		
		// 出現場所
		if(_stageObject.position > 1440f) {
			return;
		}
		
		float groundHeight = getCurrentGroundHeight();
		if(groundHeight == 0f) {		// GameStageManager.GetHeightByViewPositionを使った場合0fが返却されることがある。
			groundHeight = -128;      // 返却された場合は"落下して死ぬほどの低い地面である"と認識させる。
		}
		
		// d is ground minus own height. Any d of -16 or more snaps the ghoul to the ground,
		// including rises of 16 or more; only a drop deeper than 16 leaves it airborne for
		// gravity. Example: ground 100 and height 90 give d = 10, so the height snaps to 100.
		float d = groundHeight - _stageObject.height;
		if(0 < d && d < _upSlopeHeight) {		// 導入の坂道
			_stageObject.height = groundHeight;
		}
		else if(_downSlopeHeight <= d) {		// 下り坂
			_stageObject.height = groundHeight;
		}
				
		// 重力
		_velocityY += -_gravity * GameStageManager.deltaTime;
		_stageObject.height += _velocityY*GameStageManager.deltaTime;
		// The landing check runs only while falling, so a fall stops at ground level instead of
		// passing through it.
		if(_velocityY < 0 && _stageObject.height < groundHeight) {
			_velocityY = 0;
			_stageObject.height = groundHeight;
		}
		
		// 移動
		if(_stageManager.autoScroll) {
			_stageObject.movement += WALK_SPEED * GameStageManager.deltaTime;
		}

		// 死亡
		if(_stageObject.height < -64f)
		{
			Destroy(gameObject);
		}
		
		updateBrightEffect();
		
		// コメント挿入
		if(_commentInsert && _stageObject.position < 30f * 32f) {
			GameCommentView.main.SetCategorizedComment(CommentMaster.Category.ObjGhoul);
			_commentInsert = false;
		}
		
	}
	
	// エクトプラズマまたは火炎なら輝いている演出
	void updateBrightEffect() {
		GamePlayer player = GamePlayer.main;
		bool isBright = player.style == GamePlayer.Style.Ecto || player.nextStyle == GamePlayer.Style.Flame;
		if(isBright) {
			Color c = _effBright.Color;
			float a = c.a;
			a += 2f * Time.deltaTime * _colorDirection;
			// Alpha bounces between 0.2 and 0.95 at 2 per second. On the frame it would leave that
			// range, the step is discarded and the direction flips.
			if(a < 0.2f || 0.95f < a) {
				_colorDirection *= -1f;
			}
			else {
				c.a = a;
			}
			_effBright.SetColor(c);
		}
		_effBright.Hide(isBright == false);
	}
	
	// 当たり
	void OnTriggerEnter(Collider other)
	{
		GamePlayer player = GamePlayer.main;
		if(other.tag == "Player") {
			if(player.style == GamePlayer.Style.Ecto || player.nextStyle == GamePlayer.Style.Flame) {
				// 倒す	
				EffExplosion ee = EffectManager.GetExplosion();
				Vector3 p = gameObject.transform.localPosition;
				ee.Animate(p.x, p.y);
				
				AudioManager.main.PlaySe("se_ghoul");
				
				SaveData.main.stageBeatGhouls++;
				SaveData.main.AddGhoulBeats ();
			}
			else {
				player.RequestDamage();
			}
			Destroy(gameObject);
		}
	}
	
	float getCurrentGroundHeight() {
		// The ground is sampled at the ghoul's position plus its collider's centre x.
		return _stageManager.GetHeightByViewPosition(_stageObject.position + _collider.center.x);
	}
}
