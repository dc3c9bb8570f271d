/*
 * Runs fades from a shared singleton. FadingMoveRoom calls EnableDefence, fades UIManager's
 * fadeAnime in, and hands the room numbers to BtnManager. It then starts the fade-out, whose
 * completion callback calls DisableDefece. LoopSolftFlushEffect starts itself again each time its
 * fade-out completes, so it has no end condition of its own.
 */
using UnityEngine;
using System.Collections;
using GameTextData;

public class Effect : Singleton<Effect> {
	//フェードイン->フェードアウトしながらシーン移動
	//キッチンへ行く処理とか
	public IEnumerator FadingMoveRoom(int _nowRoomNo, int _goRoomNo, System.Action _func = null) {
		Singleton<BtnManager>.Instance.EnableDefence ();
		UISprite fadeSprite = Singleton<UIManager>.Instance.fadeAnime;

		//フェードイン終わるまで待つ
		yield return StartCoroutine(MyEffect.AlphaFade(  fadeSprite,   0.5f,  255f));

		//情報の受け渡し
		Singleton<BtnManager>.Instance.OptionalRroomToMove (_nowRoomNo, _goRoomNo, SoundSwitch.ON);
		//フェードアウトし始めたらボタンが触れる状態に戻す
		StartCoroutine (MyEffect.AlphaFade (fadeSprite, 0.5f, 0f, ()=> {
			Singleton<BtnManager>.Instance.DisableDefece ();
		}));

		// _func runs right after the fade-out starts, not after it finishes.
		if( _func != null ){ _func(); }
	}

	//エンディング時、3D背景上に存在するスプライトを
	//上にはっつけて光らせる
	//2Dスプライト
	public IEnumerator LoopSolftFlushEffect (tk2dSprite _sprite, float _maxAlpha = 255f, float _minAlpha = 0f, float _inTime = 0.8f, float _outTime = 1.6f) {
		//徐々に光らせる
		yield return StartCoroutine(MyEffect.AlphaFade(_sprite, _inTime, _maxAlpha));
		//少し発光させてから
		yield return new WaitForSeconds(0.4f);
		//徐々に消す
		StartCoroutine(MyEffect.AlphaFade(_sprite, _outTime, _minAlpha, ()=>{
			//消えきたらもう一回呼ぶ
			StartCoroutine(LoopSolftFlushEffect(_sprite, _maxAlpha, _minAlpha, _inTime, _outTime));
		}));
	}

	//スプライトが引数の速さで光るやつ
	public IEnumerator OnceFlushEffect (tk2dSprite _sprite, float _inTime = 0.4f, float _outTime = 0.6f) {
		// InVisible is called first, so each flash starts from an invisible sprite.
		_sprite.InVisible ();
		//速攻でアルファを255
		yield return StartCoroutine(MyEffect.AlphaFade(_sprite, _inTime, 255f));
		//徐々に消す
		StartCoroutine(MyEffect.AlphaFade(_sprite, _outTime, 0f));
	}
}
