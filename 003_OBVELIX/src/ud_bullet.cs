/*
 * Moves a bullet in a straight line along its own +x axis and removes it, with a disappear effect,
 * when its lifetime runs out or it leaves a box around the camera. run_pre does the counting,
 * lifetime, movement and screen check. run updates the bomber collider blink, the growing tail and
 * the cannonball jitter. calcforce gives the knockback vector for a hit, along the flight
 * direction or toward aitepos for melee. The hero's ud_basic is found by name and cached on first
 * use.
 */
using UnityEngine;

public class ud_bullet : MonoBehaviour
{
    public void Searchherocmp()
    {
        if (hr == null)
        {
            // Looks up the scene object named hero only while hr is unset, so the search runs
            // once.
            hr = GameObject.Find("hero").GetComponent<ud_basic>();
        }

    }


    //---はじめの一回　基底メソッド
    public void run_pre()
    {

        //---ヒーロー見つからんかったら探す
        Searchherocmp();


        //---基本タイム
        cnt++;
        // Wraps to 6000 so cnt stays positive and the odd-tick and every-fifth-tick checks keep
        // working.
        if (cnt > 60000)
        {
            cnt = 6000;
        }

        //---寿命が設定されていればカウントダウンする
        if (lifetime > 0)
        {
            // Only a positive lifetime counts down: 600 removes the bullet on the 600th call,
            // while 0 or less never expires.
            lifetime--;

            if (lifetime == 0)
            {
                // Gone: it neither moves nor takes the screen check, which would disappear it again.
                disappear();
                return;
            }
        }
        //---前に進む
        this.transform.Translate(Vector3.right * spd * td);
        nowpos = transform.position;//今ここ

        //---同時に画面外判定を行う
        if (GamenGaiDeKessanai == false)
        {
            GetGamenGai();
        }

    }

    //---更新メソッド
    public void run()
    {


        //---ちょっと動作チューン＆エフェクト類更新
        if (bomber == true && cnt % 2 == 1)
        {//点灯させる
            // Toggles only on odd cnt, so the collider changes state every second tick: off at 1,
            // on at 3, off at 5.
            athantei.enabled = !athantei.enabled;
        }


        if (tail != null)
        {

            // Grows the tail by 0.5 per tick, from zero width up to the width recorded in Awake; a
            // 10-wide tail is full after 20 ticks.
            tail_bai += 0.5f;//伸びるようスケール変更
            tail_bai = Mathf.Min(tail_bai, tail_yoko_maxlength);
            tail.localScale = new Vector3(tail_bai, tail_tate, 1);

        }



        //---大砲弾チューン
        if (BehaviourNum == 1)
        {
            // Every fifth tick scatters trss[0] to trss[2] within 0.3 across and 0.9 up or down,
            // so trss needs at least three entries here.
            if (cnt % 5 == 1)
            {

                float tate = 0.9f; float yoko = 0.3f;
                trss[0].localPosition = new Vector3(Random.Range(-yoko, yoko), Random.Range(-tate, tate), 0);
                trss[1].localPosition = new Vector3(Random.Range(-yoko, yoko), Random.Range(-tate, tate), 0);
                trss[2].localPosition = new Vector3(Random.Range(-yoko, yoko), Random.Range(-tate, tate), 0);
            }
        }

    }


    //---ベクトル方向に基づいた力を返す
    public Vector3 calcforce()
    {
        Vector3 baseforce = Vector3.zero;


        if (melee == false)
        {
            // Direction of the bullet's local +x axis in world space; for melee it points to
            // aitepos instead. Either is scaled to length futtobashi_force, and a zero direction
            // stays zero.
            baseforce = this.transform.TransformPoint(1, 0, 0) - this.transform.position;
        }

        if (melee == true)
        {
            baseforce = (aitepos - this.transform.position);
        }

        baseforce = baseforce.normalized * futtobashi_force * 1.0f;
        return baseforce;
    }


    //---消える前の通常エフェクト
    void disappear()
    {

        aitepos = nowpos;
        EFF_Instati(eff_disappear);

        // Destroy takes effect at the end of the frame, so the tail is still reachable below;
        // detaching it lets it outlive the bullet by 3 seconds.
        Destroy(this.gameObject);

        if (tail_lateDestroy != null)
        {
            tail_lateDestroy.transform.parent = null;
            Destroy(tail_lateDestroy, 3.0f);
        }
    }



    //---画面外にたどり着いたら消える
    void GetGamenGai()
    {
        // Half-extents, in world units, of the box around the camera beyond which the bullet is
        // removed.
        Vector3 gamenhan = new Vector3(22, 12, 0);

        Vector3 campos = nowpos;
        campos -= Camera.main.transform.position;

        if (campos.x < -gamenhan.x || campos.x > gamenhan.x ||
            campos.y < -gamenhan.y || campos.y > gamenhan.y)
        {
            disappear();
        }
    }

    //---エフェクトインプリメテーション
    public void EFF_Instati(GameObject pref)
    {
        if (pref == null) { return; }
        Vector3 xyz = this.transform.position;
        if (effpos_bure > 0.0f)
        {
            xyz.x += Random.Range(-effpos_bure, effpos_bure);
            xyz.y += Random.Range(-effpos_bure, effpos_bure);
        }
        Instantiate(pref, xyz, this.transform.rotation);

    }


    public ud_basic hr;
    public bool melee = false;
    public bool bomber = false;
    public int atk = 100;
    public int lifetime = 600;
    public int cnt = 0;
    Collider2D athantei;//点滅させるコライダ
    public Vector3 nowpos = Vector3.zero;
    public Vector3 vec = Vector3.zero;
    public Vector3 aitepos = Vector3.zero;//もし近接攻撃なら相手から見たここ
    public float spd = 5.0f;
    public const float td = 0.016f; //1/60秒　一定で安定させつす
    public Vector2 atkdir = Vector3.zero;
    public float futtobashi_force = 1.0f;
    public int BehaviourNum = 0;
    public int SoundNum = -1;
    public GameObject eff_hit_every;
    public GameObject eff_disappear;
    public GameObject tail_lateDestroy;
    public bool GamenGaiDeKessanai;
    public Transform tail;
    float tail_tate = 0.5f;
    float tail_yoko_maxlength = 10.0f;//デフォルトはショットガン弾に合わせた
    float tail_bai = 0.0f;
    public float Tama_Siz = 0.2f;//テイルエフェクトのサイズ
    public float effpos_bure = 0.6f;

    public Transform[] trss = new Transform[1];

    // Use this for initialization
    void Start()
    {

    }


    //---はじめに1回
    void Awake()
    {
        nowpos = this.transform.position;


        if (tail != null)
        {

            // Records the tail's authored size as the target, then collapses it to zero width so
            // run() can grow it.
            tail_tate = tail.localScale.y;
            tail_yoko_maxlength = tail.localScale.x;
            tail.localScale = new Vector3(0f, tail_tate, 1.0f);

        }

        athantei = GetComponent<Collider2D>();
    }


}
