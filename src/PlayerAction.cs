/*
 * Sends player input to the scene's managers every frame. A left mouse press is ray-cast in 3D
 * from the main camera and also tested in 2D at the UI camera's point. Each hit goes to UIManager,
 * BtnManager and GameManager in that order, skipping any that are null. With swipe on, touches are
 * ray-cast for GameManager; with swipe off and acceleration on, GameManager reads acceleration
 * instead. Touches also drive light handling and per-finger release handling, and the option-menu
 * methods switch the two modes.
 */
using UnityEngine;
using System.Collections;

public class PlayerAction : Singleton<PlayerAction> {

    public BtnManager btnManager;
    public UIManager uiManager;
    public GameManager gameManager;

    [SerializeField]
    tk2dCamera tk2dCamera;
    [SerializeField]
    tk2dCamera bgCamera;
    [SerializeField]
    UICamera uiCamera;

    [SerializeField]
    isUseSwipe スワイプを使うか;

    [SerializeField]
    isUseAccelerate 加速度を取得するか;

    Character character
    {
        get;
        set;
    }

    /// <summary>
    /// タッチされているか
    /// </summary>
    public bool isPress
    {
        get;
        private set;
    }

    /// <summary>
    /// SpriteのためのCameraを返す
    /// </summary>
    public tk2dCamera Tk2dCamera
    {
        get
        {
            return tk2dCamera;
        }
    }

    public tk2dCamera BgCamera
    {
        get
        {
            return bgCamera;
        }
    }

    public UICamera UICamera
    {
        get
        {
            return uiCamera;
        }
    }

    public isUseSwipe p_スワイプを使うか
    {
        get { return スワイプを使うか; }
        set { スワイプを使うか = value; }
    }

    public isUseAccelerate p_加速度は必要か
    {
        get { return 加速度を取得するか; }
        set { 加速度を取得するか = value; }
    }



    /// <summary>
    /// Plays the "ShakeEffect" clip on the sprite camera's Animation component.
    /// </summary>
    public void SmallShakeEffect()
    {
        tk2dCamera.animation.Play("ShakeEffect");
    }

    /// <summary>
    /// Fetches GameManager and Character when enabled. Update calls character.ClassPerUpdate
    /// directly, so a Character must exist by then.
    /// </summary>
    void OnEnable()
    {
        gameManager = Singleton<GameManager>.Instance;
        character = Singleton<Character>.Instance;
    }


    #region カメラシェイク
    bool isCameraSheke = true;
    float uiPos_Y;
    float managerPos_Y;
    Vector3 managerPos;

    /// <summary>
    /// Coroutine that bobs the GameManager object vertically while isCameraSheke is true, keeping
    /// the recorded x and z. The y value is sin(time * 8) * 0.5, so it swings between -0.5 and 0.5
    /// with a period of about 0.79 s (2π / 8). This value replaces the y position outright rather
    /// than adding to the starting y.
    /// </summary>
    public IEnumerator ShakeCamera()
    {
        print("move ======== ShakeCamera");
        managerPos = gameManager.transform.localPosition;   // カメラのポジションにアニメーションが乗らないので初期ポジション記録

        while (isCameraSheke)
        {
            managerPos_Y = Mathf.Sin(Time.time * 8.0f) * .5f;
            gameManager.transform.localPosition = new Vector3(managerPos.x, managerPos_Y, managerPos.z);
            yield return null;
        }
    }
    #endregion

    /************更新メソッド*************/
    void Update()
    {
        character.ClassPerUpdate();

        /********こっちはマウスでテストするとき専用の情報取得******/
        if (Input.GetMouseButtonDown(0))
        {
            Ray raytracer = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;

            if (Physics.Raycast(raytracer, out hitInfo, Mathf.Infinity))
            {
                Transform hitTf = hitInfo.transform;

                // 3D当たり判定
                Debug.Log("3D Hit Name =======" + hitTf);
                if(uiManager != null)
                {
                    uiManager.UIAction(hitTf);
                }
                if (btnManager != null)
                {
                    btnManager.BtnAction(hitTf);
                }
                if (gameManager != null)
                {
                    gameManager.CommonTouchAction(hitTf);
                }
            }

            // Without a UI camera, this returns from Update, so the 2D test and all swipe,
            // acceleration and light handling are skipped for that frame.
            if(uiCamera == null)
            {
                return;
            }
            Vector3 uiCameraTouch = uiCamera.camera.ScreenToWorldPoint(Input.mousePosition);
            Collider2D hitTouch = Physics2D.OverlapPoint(uiCameraTouch);

            // 2D当たり判定
            if (hitTouch)
            {
                Transform hitTf = hitTouch.transform;
                Debug.Log("2D Hit Name =======" + hitTf);
                if (uiManager != null)
                {
                    uiManager.UIAction2D(hitTf);
                }
                if (btnManager != null)
                {
                    btnManager.BtnAction2D(hitTf);
                }
                if (gameManager != null)
                {
                    gameManager.CommonTouchAction2D(hitTf);
                }
            }
        }


            
        /************スワイプを使うのか使わないのか***************/
        if (スワイプを使うか == isUseSwipe.使用する)
        {
            // While any touch is down, isPress is set and the point at Input.mousePosition is
            // ray-cast for GameManager. On a frame with no touches, isPress clears and
            // GameManager's no-tap handler runs.
            if (Input.touchCount > 0)
            {
                if (!isPress)
                {
                    isPress = true;
                }
                GetObjectName();
            }
            else
            {
                NothingTapFunction();
            }
        }
        else
        {
            // Acceleration is read only when swipe is off.
            if (加速度を取得するか == isUseAccelerate.取得する)
            {
                gameManager.GetAccelerateInfo();
            }
        }

        /*********明かりの情報の取得*********/
        if (Input.touchCount > 0)
        {
            if (!isPress)
            {
                isPress = true;
            }
            // Runs on every frame with a touch, whatever the swipe mode. isPress is cleared only
            // by NothingTapFunction, which runs only in swipe mode.
            gameManager.HandleLight(Camera.main.ScreenToWorldPoint(Input.mousePosition));
            GetMultiInfo();
        }
    }

    void NothingTapFunction()
    {
        if (isPress){
            isPress = false;
        }

        if(gameManager != null)
        {
            gameManager.NothingTapFunction();
        }
    }

    /*********************** ステージのオブジェクトを判別し処理させます。*********************/
    void GetObjectName()
    {
        Ray raytracer = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;
        if (Physics.Raycast(raytracer, out hitInfo, Mathf.Infinity))
        {
            Transform hitTransform = hitInfo.transform;
            gameManager.GetTouchInfo(hitTransform);
        }
    }

    /*******************マルチフィンガー判定の為のメソッドと変数************************/
    public int fingerId
    {
        get;
        private set;
    }
    public TouchPhase[] phase
    {
        get;
        private set;
    }

    /// <summary>
    /// For each touch that ends over a 3D collider, both finger handlers are called. Each handler
    /// checks the fingerId property, so id 0 reaches GetPrimaryFingerInfo, id 1 reaches
    /// GetSecoundryFingerInfo, and other ids are ignored. After the loop, fingerId keeps the last
    /// touch's id.
    /// </summary>
    void GetMultiInfo()
    {
        /**複数本タッチを番号で認識して寄り分ける**/
        foreach (Touch rightTouch in Input.touches)
        {
            fingerId = rightTouch.fingerId;
            Ray raytracer = Camera.main.ScreenPointToRay(rightTouch.position);
            RaycastHit hitInfo;
            if (Physics.Raycast(raytracer, out hitInfo, Mathf.Infinity))
            {
                TouchPhase phase = rightTouch.phase;
                if (phase == TouchPhase.Ended)
                {
                    PrimaryFingerInfo(hitInfo.transform);
                    SecoundryFingerInfo(hitInfo.transform);
                }
            }
        }
    }

    void PrimaryFingerInfo(Transform _hit)
    {
        if (fingerId != 0)
        {
            return;
        }

        gameManager.GetPrimaryFingerInfo(_hit);
        Debug.Log("this is PrimaryFingerInfo and FingerID is " + fingerId);
    }

    void SecoundryFingerInfo(Transform _hit)
    {
        if (fingerId != 1)
        {
            return;
        }

        gameManager.GetSecoundryFingerInfo(_hit);
        Debug.Log("this is SecoundryFingerInfo and FingerID is " + fingerId);
    }

    public enum isUseSwipe
    {
        使用する,
        使用しない
    }

    // オプションメニュー処理
    public void SwipeOn()
    {
        スワイプを使うか = isUseSwipe.使用する;
    }

    public void SwipeOFF()
    {
        スワイプを使うか = isUseSwipe.使用しない;
    }

    public void AccelOn()
    {
        加速度を取得するか = isUseAccelerate.取得する;
    }

    public void AccelOFF()
    {
        加速度を取得するか = isUseAccelerate.取得しない;
    }

    public enum isUseAccelerate
    {
        取得する,
        取得しない
    }
}
