/*
 * Handles scene changes from the title, stage select and stage scenes, tracking progress as the
 * highest cleared stage number saved under "ClearStage". The Screenchenge flag blocks a second
 * change while one is under way, and each navigation coroutine checks it first. Some routes play
 * the button sound and wait 0.3 s; the others fade FadeAnime to opaque before loading. On the
 * select screen, Clear1..Clear10 are shown for every stage up to the saved count.
 */
using UnityEngine;
using System.Collections;

public class SeceneChange : MonoBehaviour {

    int ClearStage;
    bool Screenchenge;//シーンの移動
    tk2dSprite FadeAnime;

    void Start()
    {
        if (Application.loadedLevelName != "Title" && Application.loadedLevelName != "StageSelect")
        {
            FadeAnime = GameObject.Find("FadeAnime").GetComponent<tk2dSprite>();
        }
        ClearStage = PlayerPrefs.GetInt("ClearStage",0);

        Debug.Log("お前のクリアしたステージ数は" + ClearStage);
        Debug.Log("お前のクリアしたステージ数は" + ClearStage);

        if (Application.loadedLevelName == "StageSelect")
        {
                GameObject[] clearMarks = new GameObject[10];
                for (int i = 0; i < clearMarks.Length; i++)
                {
                    clearMarks[i] = GameObject.Find("Clear" + (i + 1));
                    if(ClearStage>=(i+1))
                    clearMarks[i].renderer.enabled=true;
                }
        }
    }

    /// <summary>
    /// Stage scene names are "st" plus a number, so Substring(2) of "st7" gives 7. That number is
    /// saved only if it is higher than the stored count.
    /// </summary>
    void Save()
    {
        if(ClearStage < int.Parse(Application.loadedLevelName.Substring(2)))
        {
            int Stage = int.Parse(Application.loadedLevelName.Substring(2));
            Debug.Log("セーブしちゃうぞ"+Stage);//debug
            PlayerPrefs.SetInt("ClearStage", Stage);
        }
    }

    IEnumerator Title()
    {
        if (Screenchenge) yield break;
        Singleton<SoundManager>.Instance.PlaySE("Btn");
        Screenchenge = true;
        yield return new WaitForSeconds(0.3f);
        Application.LoadLevel("Title");
    }

    IEnumerator Select()
    {
        if (Screenchenge) yield break;
        Singleton<SoundManager>.Instance.PlaySE("Btn");
        Screenchenge = true;
        yield return new WaitForSeconds(0.3f);
        Application.LoadLevel("StageSelect");
    }

    IEnumerator Select_Secene(string stno)
    {
        if (Screenchenge) yield break;
        Singleton<SoundManager>.Instance.PlaySE("Btn");
        Screenchenge = true;
        yield return new WaitForSeconds(0.3f);

        // From scene st9 this always loads st10, whatever stno is.
        if(Application.loadedLevelName == "st9")
        {
            Application.LoadLevel("st10");
            yield break;
        }
        // Stages more than one past the last clear stay locked. With ClearStage 3, "st4" loads,
        // but "st5" (5 > 4) clears the flag and stays on the current scene.
        if (ClearStage + 1 < int.Parse(stno.Substring(2)))
        {
            Screenchenge = false;
            yield break;
        }
		Application.LoadLevel (stno); 

    }

    IEnumerator Retry_Secene()
    {
        if (Screenchenge) yield break;
        Screenchenge = true;

        StartCoroutine(GoAlpha255(FadeAnime, 1.5f, () =>
            {
                // アルファ演出終了後に実行
                Application.LoadLevel(Application.loadedLevel);
            }));
    }

    IEnumerator Next_Secene()
    {
        if (Screenchenge) yield break;

        ClearStage = PlayerPrefs.GetInt("ClearStage", 0);

        Screenchenge = true;

		// After the fade, the next build index loads unless ClearStage is 10. At 10, the fade is
		// made transparent again and the flag is cleared so other buttons work.
		StartCoroutine(GoAlpha255(FadeAnime, 1.5f, () =>
        {
                // アルファ演出終了後に実行
            if (ClearStage != 10)
            {
                Application.LoadLevel(Application.loadedLevel + 1);
            }
            else
            {
                // 次がないので暗転を戻し、ほかのボタンを押せるようにする
                FadeAnime.color = new Color(FadeAnime.color.r, FadeAnime.color.g, FadeAnime.color.b, 0);
                Screenchenge = false;
            }
            }));
    }


    /// <summary>
    /// Raises the sprite's alpha from 0 to 1, then runs the callback. aTime grows by half the frame
    /// time each frame, so with sec 1.5 the fade lasts about 3 s.
    /// </summary>
    public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, System.Action cb)
    {
        float aTime = 0f;
        while (aTime < sec)
        {
            aTime += Time.deltaTime / 2;
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime / sec);
            yield return 0;
        }
        if (cb != null)
        {
            cb();
        }
        yield return 0;
    }


}
