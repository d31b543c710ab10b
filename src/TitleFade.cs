using UnityEngine;
using UnityEngine.UI;
//	暗転

public class TitleFade : MonoBehaviour {

	public int fadeNo;		//画像の指定
	public int cnt;			//持続時間カウント
	public float alpha;		//表示透明度
	public float r;			//色情報R
	public float g;			//色情報G
	public float b;			//色情報B

	public bool pause;		//trueのときは停止

	public int timeStop;		//時間停止値（0以外のとき停止）
								//AT突入中は停止するように

	GameObject stageManager;		//ステージマネージャー

	void Start () {
		// Other fadeNo values keep zero alpha and inspector counts.
		switch(fadeNo)
		{
			case 0:	//暗
				alpha = 1.0f;
				cnt = 100;
				r = 0;
				g = 0;
				b = 0;
				break;

			case 1:	//暗転
				alpha = 0;
				cnt = 100;	//使ってないはず
				r = 0;
				g = 0;
				b = 0;
				break;

			case 2:	//AT演出
				alpha = 0;
				cnt = 30;
				r = 0;
				g = 0;
				b = 0.5f;
				break;

			case 3:	//ゲーム開始
				alpha = 1.0f;
				cnt = 30;
				r = 1.0f;
				g = 1.0f;
				b = 1.0f;
				break;
		}
		GetComponent<Image>().color = new Color(r, g, b, alpha);
	}

	// Update is called once per frame
	void Update () {
		
		GetComponent<Image>().color = new Color(r, g, b, alpha);

		AlphaSet();

		//一定時間で非表示に
		if(cnt > 0)
		{
			cnt -= 1;
		}
		// fadeNo 1 never hides itself, it only darkens by 0.01 per frame.
		if(cnt == 0 && fadeNo != 1)
		{
			if(fadeNo == 2)
			{
				// Reset so the AT flash can replay when reactivated, since Start runs only once.
				cnt = 30;
				alpha = 0;
			}
			this.gameObject.SetActive(false);
		}
	}

	void AlphaSet()
	{
		switch(fadeNo)
		{
			case 0:	//暗
				alpha -= 0.02f;
				break;

			case 1:	//暗転
				alpha += 0.01f;
				break;

			case 2:	//AT
				//透明度更新
				if(cnt > 20)
				{
					alpha += 0.05f;
				}
				if(cnt < 10)
				{
					alpha -= 0.05f;
				}
				break;

			case 3:	//ゲーム開始
				alpha -= 0.1f;
				break;
		}
	}
}
