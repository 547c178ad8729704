/*
 * Holds shared per-character state and helpers. run() advances the tick counters, decays the
 * knockback and overlap pushes, adds gravity, moves the object through the CharacterController2D
 * or directly on the transform, then refreshes nowpos and trsdir. The sct/grd pair forms a small
 * state machine: grd counts ticks spent in the current state, and movesct switches state once
 * enough ticks have passed. Other helpers spawn prefabs at the pos_pos points, aim transforms by Z
 * angle, toggle gams children and colliders, and forward sound and animation requests. All motion
 * is scaled by the fixed step td, so speeds are per tick, not per second.
 */
using UnityEngine;

public class ud_basic : MonoBehaviour {

    //---基本
    [HideInInspector] public int cnt = 0;
    public bool gravity_enabled = false;
    [HideInInspector] public float gravity_now = 0;
    [HideInInspector] public int IsOnGround = 0;
    [HideInInspector] public int deadtimer =0 ;
    /// <summary>
    /// Refreshed from transform.position at the end of each run(), so between calls it holds the
    /// position as of the last tick.
    /// </summary>
    public Vector3 nowpos = Vector2.zero;   //transform.localPositionに頼らない現在の位置
    [HideInInspector] public Vector3 selfmove = Vector2.zero;  //自分の動き
    [HideInInspector] public Vector3 kasanarimove = Vector2.zero;   //自分と重なった時の影響
    /// <summary>
    /// Decays by 0.8 each run() and is scaled by nokezori_kyori when added to the motion.
    /// </summary>
    [HideInInspector] public Vector3 forcedmove = Vector2.zero;     //ダメージを受けた時とかの方向
    [HideInInspector] public Vector3 trsdir = Vector2.right;//transform.rightから出した向きを格納するやつ。
    public int sct = 0;     //sction
    public int grd = 0;     //next "sction" counter
    [HideInInspector] public int CountUp_sct_Special = 0;//SCTの遷移時に初期化などしたい場合に使用できるカウンター。範囲は自由に定義して使ってくだされ。
    [HideInInspector] public int Alerted = 0; //誰かに警告されているカウンター
    public int muteki = 0;    //無敵カウンター
    /// <summary>
    /// Every motion in run() is multiplied by this fixed value instead of the frame time, so one
    /// call moves the same distance however long the frame took.
    /// </summary>
    [HideInInspector] public const float td = 0.016f; //1/60秒　一定で安定させつす
    public float spd = 3.0f;    //speed
    public float spd2 = 3.0f;   //speed 固体が使う２つめのspeedのパニックカウンターとかの時に使うと楽
    public int life = 100;     //生命力
    [HideInInspector] public int damaged = 0;     //ダメージを受けたら入る。ゼロ以外の時はダメージで動けない
    [HideInInspector] public int firstlife = -9;  //もらったロードの値が正の数だったらデフォルト値にする値
    public float gravity_add = 0.1f;
    public float gravity_jump = 15.0f;
    public float nokezori_kyori = 4.0f; //ダメージを受けた時後ろにのけぞる距離調整用
    public ud_soundmanager SoundManage; //ドーム内にあるサウンドマネージャを登録しておく
    public bool kasanari_yoke_on = false;
    public float kasanari_yoke_kyori = 0.2f;    //キャラとキャラが被った時に被った相手から引き離す距離
    [HideInInspector] public float aitekakudo_sa = 999f; //相手との角度の差（ベジェとかターゲット機能に使う）
    private Collider2D col;  //自分自身のコライダの操作とかしたい時に使うと便利
    /// <summary>
    /// Set through anplay's specialanim and counted down by one per run().
    /// </summary>
    [HideInInspector] public int anim_sp = 0;//クリップを連続で殴られると途中再生になるので、それを回避する特別フレーム
    //**********************************

    public Transform flipper;    //左右振り向き

    //---gameobject型。自分が自分にしか持ってないやつ*******
    public GameObject[] gams = new GameObject[1];
    public GameObject[] gams_blts = new GameObject[1];


    //---全て初期値を設定してほしい*******
    public Animator[] anime = new Animator[1];        //アニメーター
    public SpriteRenderer[] sprrenn = new SpriteRenderer[1];  //スプライトレンダラー

    public Sprite[] spr_flame = new Sprite[1]; //炎のフレーム用画像

    //---Transform型の高さ＆位置。手で設定してね*******************
    public Transform[] pos_parts = new Transform[1];
    public Transform[] pos_pos = new Transform[1];

    //---当たり判定消す際の追加判定
    public Collider2D[] col_add = new Collider2D[1];


    //---信頼のCharacterController2DKitさん
    public Prime31.CharacterController2D chrcon;
           /// <summary>
           /// Set while run() sees chrcon assigned; cleared once chrcon is gone (SleepStandCol), so
           /// run() then moves the object directly.
           /// </summary>
           bool chrconisokay;


    public bool isleft_Now = false;	//左向いてますか（現在の自由な方向転換）
    public bool isleft = false; //左向いてますか
    //*********************


    //---------基本移動と磁石用pos取得
    void Awake() {

        this.nowpos = transform.position;//今ここ

            col = GetComponent<Collider2D>();
    }



    //---
    public float Spd_Muki(float dosu = 0.0f) {//値を正負逆転して帰ってくる

        // Mirrors a signed value by facing: with isleft set, Spd_Muki(2) returns -2, otherwise 2.
        float retu = dosu;
        if (isleft) {
            retu = -dosu;
        }

        return retu;
    }

    public void emitpref_trans(GameObject pregm, Transform trrs, bool setoya = false) {//引数はプレハブ、本人

        if (pregm == null) { return; }
        if (trrs == null) { return; }

        // Spawns the prefab at the given transform's world pose; with setoya the copy becomes its
        // child and follows it.
        Vector3 savepos = trrs.position;
        Quaternion saverot = trrs.rotation;
        GameObject savegm = Instantiate(pregm, savepos, saverot);

        if (setoya) {
            savegm.transform.parent = trrs;
        }
    }


    //---弾を生産する★重要　★引数は配列要素数　★オブジェクトが存在しないともはや対応してない
    public void emitblt(int prefnum, int posnum = 0) {//配列要素数は(int型の順番か0かのどっちかしか。よろしくないし、ごめん)

        // Spawns the bullet prefab at the pos_pos point's world position and rotation, and returns
        // without spawning if the prefab index is past the array or either entry is null.
        if (prefnum >= gams_blts.Length) { return; }
        if (gams_blts[prefnum] == null) { return; }
        if (pos_pos[posnum] == null) { return; }
        Vector3 basepos = pos_pos[posnum].position;//Gameevent用
        Quaternion baserot = pos_pos[posnum].rotation;
        Instantiate(gams_blts[prefnum], basepos, baserot);

    }

    //---弾を生産する精度MAX　★重要　Quaternion.Eulerとbasepos.rotation.eulerAngles
    public void emitblt_precision(int prefnum, int posnum = 0) {//弾を作って射出する。

        if (prefnum >= gams_blts.Length) { return; }
        if (gams_blts[prefnum] == null) { return; }
        if (pos_pos[posnum] == null) { return; }

        Vector3 basepos = pos_pos[posnum].position;//Gameevent用

        // Rebuilds the rotation from where the point's local +x axis points in world space,
        // keeping only a Z angle. Because TransformPoint includes scale, a mirrored parent such as
        // flipper at -1 turns the shot to 180 degrees even though the rotation itself is
        // unchanged.
        float zdir = getZdir(pos_pos[posnum].position, pos_pos[posnum].TransformPoint(1.0f, 0, 0));
        Instantiate(gams_blts[prefnum], basepos, Quaternion.Euler(0f, 0f, zdir));
    }

    //---弾を生産するターゲット機能付き
    public void emitblt_Target(int prefnum, int posnum, Vector3 tgtpos) {//弾を作って射出する。

        if (prefnum >= gams_blts.Length) { return; }
        if (gams_blts[prefnum] == null) { return; }
        if (pos_pos[posnum] == null) { return; }

        Vector3 basepos = pos_pos[posnum].position;//Gameevent用
        Quaternion baserot = pos_pos[posnum].rotation;

        Instantiate(gams_blts[prefnum], basepos, baserot);
    }

    //---弾の数だけランダムに散らすバラけ機能付き　
    public void emitblt_bure(int prefnum, int posnum = 0, float bure = 0f) {//弾を作って射出する。

        Vector3 basepos = pos_pos[posnum].position;//Gameevent用
        Vector3 baserot = pos_pos[posnum].rotation.eulerAngles;
        // Adds a uniform random offset of up to bure degrees either way, e.g. bure 10 turns a
        // 90-degree point into anything from 80 to 100.
        baserot.z += Random.Range(-bure, bure);//Zラン
        Instantiate(gams_blts[prefnum], basepos, Quaternion.Euler(baserot));
    }

    //---シーンスイッチ
    public void movesct(int sction, int grde = 0) {

        // Switches only once the current state has lasted grde ticks: a per-tick call of
        // movesct(3, 60) waits until grd reaches 60, then sets sct to 3 and restarts grd and
        // CountUp_sct_Special at 0.
        if (grd >= grde) {

            sct = sction;
            grd = 0; //ずらす
            CountUp_sct_Special = 0;
        }
    }
    //---シーンスイッチ（incばぁじょん）
    public void movesct_inc(int grde = 0) {

        // Same gate as movesct, but advances to the next state number.
        if (grd >= grde) {

            sct++;
            grd = 0; //ずらす
            CountUp_sct_Special = 0;
        }
    }


    //---Run　タイムカウント
    public void run() {


        if (chrcon != null) {
            if (!chrconisokay) {
                chrconisokay = true;
            }
        }
        else { chrconisokay = false; }

        //---基本カウントを動かす
        cnt++;
        // Wraps back to 30000 rather than 0, so the counters never overflow and any threshold
        // below 30000 stays passed.
        if (cnt >= 36000) {
            cnt = 30000;
        }

        grd++;
        if (grd >= 36000) {
            grd = 30000;
        }
        //---無敵時間
        if (muteki > 0) {
            muteki--;
        }
        //---ダメージ時間
        if (damaged > 0) {
            damaged--;
        }

        //---アニメ終わり
        if (anim_sp > 0) {
            anim_sp--;
        }

        //---誰かに警告されているカウンター
        if (Alerted > 0) {
            Alerted--;
        }

        // deadtimer counts ticks spent with negative life, stopping at 3600.
        if (life < 0 && deadtimer < 3600) {
            deadtimer++;
        }


        // Both pushes fade by 20% per tick and are cut to zero once small. A forcedmove of length
        // 1 has squared length 0.64^n after n ticks and is zeroed on the 7th; kasanarimove, with
        // its lower threshold, lasts until the 12th.
        forcedmove *= 0.80f;
        kasanarimove *= 0.80f;
        if (forcedmove.sqrMagnitude <= 0.05f) { forcedmove = Vector3.zero; }
        if (kasanarimove.sqrMagnitude <= 0.005f) { kasanarimove = Vector3.zero; }

        // Sums this tick's velocity; e.g. selfmove (3,0,0) with no pushes or gravity moves 3 *
        // 0.016 = 0.048 units per tick.
        Vector3 backspd = selfmove + kasanarimove + (forcedmove * nokezori_kyori);


        if (gravity_enabled) {
            // gravity_now drops by gravity_add every tick while gravity is on, so a fall speeds
            // up, and a positive value acts as upward speed that wears down the same way.
            gravity_now -= gravity_add;
            backspd.y += gravity_now;
        }

        backspd *= td;//一定に


        if (chrconisokay) {
            chrcon.move(backspd);
        }



        //-----------------地面側に行った時の重力抵抗と接地判定
        if (chrconisokay) {
            if (chrcon.isGrounded) {
                // IsOnGround is a signed run length: positive counts consecutive grounded ticks,
                // negative counts consecutive airborne ticks, and a change of state restarts the
                // count at 1 or -1.
                IsOnGround++;
                if (IsOnGround <= 0) {
                    IsOnGround = 1;
                }
                if (gravity_now < 0) { gravity_now = 0f; }//一度でも地面に触れたら重力加算量のボルデートをゼロにする。落下中はずっと重力加算量が負の値になるので、アームで吊って歩けるようになるはず。
            }

            if (!chrcon.isGrounded) {
                IsOnGround--;
                if (IsOnGround >= 0) {
                    IsOnGround = -1;
                }
            }
            IsOnGround = Mathf.Clamp(IsOnGround, -10000, 10000);
        }

        // Without a controller the object is moved directly, starting from the transform's current
        // position so that outside changes to it are kept.
        if (!chrconisokay) {
            //もう動かす
            nowpos = transform.position;
            nowpos += backspd;
            transform.position = nowpos;
        }
        //----------------

        //--------------------反転
        if (flipper != null) {
            // Mirrors the flipper on x from isleft every tick, so changing isleft alone turns the
            // sprite.
            if (isleft == false) {
                flipper.localScale = new Vector3(1, 1, 1);//右に向いてるとき
            }
            if (isleft == true) {
                flipper.localScale = new Vector3(-1, 1, 1);//左に向いてるとき
            }
        }



        // Re-read after the move, since the controller may have stopped short of backspd.
        nowpos = transform.position;//今ここ
        trsdir = transform.TransformDirection(Vector3.right);


    }


    //---二点間を結ぶ角度をZ軸で返す。二点の位置と、回転ベース(引数はゾロ目だが違う)
    public float getZdir(Vector3 me, Vector3 you) {

        // Returns the counterclockwise angle from +x to the direction from me to you, from 0 to
        // 360 degrees, ignoring z. Vector2.Angle gives only 0 to 180, and the cross product's z
        // equals -er.y, so a target below flips the result: direction (0,-1) gives 360 - 90 = 270,
        // while (0,1) gives 90.
        Vector3 er = you - me;  //自分から見た相手
        Vector2 er2 = new Vector2(er.x, er.y);
        Vector2 bas = new Vector2(1, 0);

        float zret = Vector2.Angle(er2, bas);
        if (Vector3.Cross(er2, bas).z > 0) { zret = 360 - zret; }

        return zret;
    }

    //---二点間を結ぶ角度をz軸にあと少しずつ合わせる
    public void turn2pos(Transform trss, Vector3 posss, float rollspd = 3.0f) {

        if (trss == null) { return; }

        // Turns at most rollspd degrees per call along the shorter way and stores the remaining
        // signed gap in aitekakudo_sa. From 0 toward 90 at speed 3, the Z angle becomes 3 and
        // aitekakudo_sa is -87.
        float sa = getZdir(trss.position, posss);
        Vector3 basebase = trss.rotation.eulerAngles;
        basebase.z = Mathf.MoveTowardsAngle(basebase.z, sa, rollspd);
        aitekakudo_sa = Mathf.DeltaAngle(sa, basebase.z);
        trss.rotation = Quaternion.Euler(basebase);
    }

    //二点間を結ぶ角度をz軸に一発でセット
    public void look2pos(Transform trss, Vector3 posss) {

        if (trss == null) { return; }

        // Sets the whole rotation to a pure Z turn, dropping any x or y tilt.
        float setz = getZdir(trss.position, posss);
        Vector3 Rot = new Vector3(0f, 0f, setz);
        trss.rotation = Quaternion.Euler(Rot);
    }



    //---指定オブジェクトをワークから出す
    public void wakegams(int i, int graed = 0) {


        // wakegams, Releasegams and slpgams share these guards. An index past the end, an empty
        // slot, or grd below graed makes the call do nothing, so calling one every tick acts once
        // the state has lasted graed ticks.
        if (gams.Length == 0) { return; }
        if (i > gams.Length - 1) { return; }//めっちゃ配列外参照してるで
        if (gams[i] == null) { return; }//見つからないやんけ
        if (grd < graed) { return; }//ワークの存在時間が該当しない
        gams[i].SetActive(true);
    }


    //---指定オブジェクトをワークからリリース削除とか

    public void Releasegams(int i, int graed = 0, float deathgrd = -1f) {


        if (gams.Length == 0) { return; }
        if (i > gams.Length - 1) { return; }//めっちゃ配列外参照してるで
        if (gams[i] == null) { return; }//見つからないやんけ
        if (grd < graed) { return; }//ワークの存在時間が該当しない
        gams[i].SetActive(true);
        // Detaching to the scene root lets the object outlive this one; with a positive deathgrd
        // it is destroyed that many seconds later.
        gams[i].transform.parent = null;

        if(deathgrd > 0) {
            Destroy(gams[i], deathgrd);
        }

    }

    //--アニメーション制御とか
    public void anplay(int ikutu, string namae, bool fromfirst = false, int specialanim = 0) {

        // A positive specialanim starts the anim_sp countdown that run() decrements.
        if (specialanim > 0) { anim_sp = specialanim; }


        if (fromfirst == false) { anime[ikutu].Play(namae); }
        // Passing normalized time 0 on layer 0 restarts the clip from its start.
        if (fromfirst == true) { anime[ikutu].Play(namae, 0, 0f); }//Normalizされても終わってな降りクリップ対策つついでに最も上のレイヤーのみにプレイする挙動

    }

    //---指定オブジェクトをワークに眠らせる
    public void slpgams(int i, int graed = 0) {


        if (gams.Length == 0) { return; }
        if (i > gams.Length - 1) { return; }//めっちゃ配列外参照してるで
        if (gams[i] == null) { return; }//見つからないやんけ
        if (grd < graed) { return; }//ワークの存在時間が該当しない
        gams[i].SetActive(false);
    }

    //---返す結果は負の値にもなるので注意
    public Vector3 randxy(float haba = 1.0f) {

        // Each of x and y is drawn uniformly from -haba to haba; z is 0.
        return new Vector3(Random.Range(-haba, haba), Random.Range(-haba, haba), 0);
    }
    public Vector3 randx_and_y(float haba = 1.0f, float haba2 = 1.0f) {

        return new Vector3(Random.Range(-haba, haba), Random.Range(-haba2, haba2), 0);
    }//返す結果は負の値にもなるので注


    //---コライダを眠らせる
    public void SleepCol() {//UnityEngine.Componentを継承しているどのクラスでも
        if (col == null) { return; }
        col.enabled = false;
    }
    public void WakeCol() {//UnityEngine.Componentを継承しているどのクラスでも
        if (col == null) { return; }
        col.enabled = true; //wakeカラー
    }

    //---Addコライダを眠らせる
    public void SleepCol_Addtive() {

        // Disables each assigned collider in col_add that is still enabled; empty slots are
        // skipped.
        int eslength = col_add.Length;

        if (eslength <= 0) {//もう計算が終わってこれ↓やと効率が悪い場合
            return;
        }
        for (int i = 0; i < eslength; i++) {

            if (col_add[i] == null) { continue; }

            if (col_add[i].enabled) {//もう計算が終わってこれ↓やと効率が悪い場合
                col_add[i].enabled = false;
            }
        }
    }

    //---立ち判定消去する
    public void SleepStandCol() {

        if (chrcon == null) { return; }

        Destroy(chrcon);

    }


    //---私は自分の近くにある効果音発生（もし強めな効果音ならば全域で鳴らす仕組み）
    public void plsnd(int i, Transform trs) {

        if (i < 0) { return; }
        if (SoundManage == null) { return; }
        // Passes the given transform's x to the sound manager, while plsnd_ez uses nowpos.x from
        // the last run().
        SoundManage.playsnd(i, trs.position.x);
    }
    //---フェードアウトステージ
    public void fadesnd(int i) {

        if (i < 0) { return; }
        if (SoundManage == null) { return; }
        SoundManage.fadesnd(i);
    }

    //---私はもう今ここでなる
    public void plsnd_ez(int i) {

        if (i < 0) { return; }
        if (SoundManage == null) { return; }
        SoundManage.playsnd(i, nowpos.x);
    }


    //---アニメ再生するコマンド　特殊効果エフェクトを管理してくらはい
    public void anime_play(int num, string namae) {

        anime[num].Play(namae);

    }
    public void anime_play_1st(int num, string namae, int layr = 0) {//最初から再生するバージョン　

        // anime_play_1st and anime_play_layer both restart the clip at normalized time 0 on the
        // chosen layer; anime_play leaves the start time to the Animator.
        anime[num].Play(namae, layr, 0f);

    }
    public void anime_play_layer(int num, string namae, int layr = 0) {

        anime[num].Play(namae, layr, 0f);

    }
}
