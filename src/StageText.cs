/*
 * Fades a stage-name image in, holds it, then fades it out while stretching it, and deactivates it
 * after maxCnt frames unless noErase is set. Update freezes while the StageManager found in Start
 * reports pause or a positive timeStop.
 */
using UnityEngine;
using UnityEngine.UI;
//	ステージName表示

public class StageText : MonoBehaviour {
	public int cnt;				//継続時間カウント
	public int maxCnt;			//継続時間
	public float alpha;			//透明度
	public bool noErase;			//継続設定
	public bool backEffect;		//消えるときのどうさ
	public bool pause;			//trueのときは停止
	public int timeStop;			//時間停止値（0以外のとき停止）
									//AT突入中は停止するように

	GameObject stageManager;		//ステージマネージャー

	void Start () {
		stageManager = GameObject.Find("StageManager");

		alpha = 0;
	}
	
	void Update () {
		//ステージマネージャーからポーズ情報を取得
		pause = stageManager.GetComponent<StageManager>().pause;
		//ステージマネージャーから時間停止情報を取得
		timeStop = stageManager.GetComponent<StageManager>().timeStop;
		if(pause || timeStop > 0)	//ポーズ中もしくは時間停止中のとき関数終了
		{
			return;
		}

		//表示更新
		GetComponent<Image>().color = new Color(1, 1, 1, alpha);
		// Over the last 15 frames alpha drops by 0.0667 per frame, taking it from 1 to about 0.
		if(cnt > maxCnt - 15 && noErase == false && backEffect == false)//一定時間経過し、存続設定が false で、backEffectがfalseのとき
		{
			alpha -= 0.0667f;
			transform.localScale += new Vector3(0.05f, 0.05f, 0);
		}
		else if(cnt > maxCnt - 15 && noErase == false && backEffect == true)
		{
			alpha -= 0.0667f;
			transform.localScale += new Vector3(0.15f, -0.05f, 0);
		}
		else if(alpha < 1 && backEffect == false)
		{
			alpha += 0.1f;
		}
		else if(alpha < 1 && backEffect == true && cnt > (maxCnt - 25))
		{
			// With backEffect, fade-in waits for the last 25 frames and grows the image
			// vertically.
			alpha += 0.1f;
			transform.localScale += new Vector3(0, 0.1f, 0);
		}

		//非表示に
		if(cnt == maxCnt && noErase == false)	//継続時間が経過し、存続設定が false のとき
		{
			// Resetting count, alpha and scale lets reactivation replay the effect.
			cnt = 0;
			this.gameObject.SetActive(false);
			alpha = 0;
			transform.localScale = new Vector3(1, 1, 1);
		}
		else if(cnt < maxCnt)
		{
			cnt ++;
		}
	}
}
