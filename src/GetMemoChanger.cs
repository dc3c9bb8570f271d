/*
 * Shows the memo button only on stages 2, 4, 6, 8, 10, 12 and 14, and hides it everywhere else.
 * The stage number comes from the scene name with "st" removed, so "st4" gives 4. On those stages
 * the memo sprite is named after the previous stage.
 */
using UnityEngine;

public class GetMemoChanger : MonoBehaviour {

    [SerializeField]
    UISprite getMemo;

    [SerializeField]
    UI2DSprite memoShowBtn;

    int nowStage;

	// Use this for initialization
	void Start () {
        nowStage = int.Parse(MyAction.GetSceneName().Replace("st", string.Empty));
        SwitchGetMemoShowBtn();
	}

    void SwitchGetMemoShowBtn()
    {
        if (isUseStage())
        {
            SetMemo();
        }else
        {
            memoShowBtn.SetActive(false);
        }
    }

    void SetMemo()
    {
        if (nowStage == 2)
        {
            // Only stage 2 uses the "_up" variant. For example, stage 2 gives "st1_memo_up" and
            // stage 4 gives "st3_memo".
            getMemo.spriteName = "st" + (nowStage - 1) + "_memo_up";
        }
        else
        {
            getMemo.spriteName = "st" + (nowStage - 1) + "_memo";
        }
    }

    bool isUseStage()
    {
        int[] StageNo = { 2, 4, 6, 8, 10, 12, 14 };
        for (int i = 0; i < StageNo.Length; i++)
        {
            if (StageNo[i] == nowStage)
            {
                return true;
            }
        }
        return false;
    }

}
