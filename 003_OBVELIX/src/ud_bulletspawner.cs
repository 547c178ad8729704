/*
 * Spawns bullets on a tick schedule, as one shot or a fan of waynum bullets, and hands each bullet
 * its speed. A spawner without mother keeps its own tick counter and rotation and decides when to
 * fire. A spawner with mother fires whenever mother does, copying the flag set in mother's latest
 * run(), so mother's run must come first for both to fire on the same tick. OnEnable restarts the
 * schedule.
 */
using UnityEngine;

public class ud_bulletspawner : MonoBehaviour {

    public ud_basic hr;

    public int waynum = 1;
    public float wayspread = 15f;
    public int shootrate = 5;
    public float speeed = 2.0f;
    public bool maazzle = false;
    public bool singleshot = false;
    public int firstdelay;
    public int soundnum;
    public float rotatespd;
    public GameObject[] bullettype = new GameObject[3];
    public GameObject[] mazzletype = new GameObject[3];
    public bool shootok;
    public ud_bulletspawner mother;
    public Transform hrpos;
    public bool Direct_Precision;
    public int grd = 0;


    public Vector3 pos = Vector3.zero;
    public Vector3 rol = Vector3.zero;
    public Vector3 firstrol = Vector3.zero;
    float td = 0.016f; //1/60秒　一定で安定させつす

    //---はじめの１回
    void Awake() {
        pos = transform.position;
        firstrol = transform.localRotation.eulerAngles;
    }

    // Use this for initialization
    void Start() {
        hr = GameObject.Find("hero").GetComponent<ud_basic>();
    }


    void OnEnable() {
        transform.localRotation = Quaternion.Euler(firstrol); //OnEnable時、角度は初期化する
        // Starting grd at -firstdelay delays the first shot: with firstdelay 10 it fires on the
        // 11th run() after enabling.
        grd = -firstdelay;
        if (singleshot) {
            // So large an interval leaves only the first shot within any practical time.
            shootrate = 999999;
        }
    }


    //---二点間を結ぶ角度をZ軸で返す。二点の位置と、回転ベース(引数はゾロ目だが違う)
    float getZdir(Vector3 me, Vector3 you) {

        // Same angle rule as ud_basic.getZdir; the Vector3 difference is cut to a Vector2,
        // dropping z.
        Vector2 er = you - me;  //自分から見た相手
        Vector2 er2 = new Vector2(er.x, er.y);
        Vector2 bas = new Vector2(1, 0);

        float zret = Vector2.Angle(er2, bas);
        if (Vector3.Cross(er2, bas).z > 0) { zret = 360 - zret; }

        return zret;
    }

    //---実行
    public void run() {

        shootok = false;

        //---ママがいない時はカウントアップ、回転、ほんでもって射打判定を行う
        if (mother == null) {
            grd++;
            // rol feeds only the muzzle flash rotation below; bullets take their angle from the
            // transform.
            rol.z += rotatespd * td;

            // Fires when grd is 1, then 1 + shootrate, and so on; shootrate 1 fires every tick.
            if (grd > 0 && (grd - 1) % shootrate == 0) {
                shootok = true;
            }
        }

        //---自分自身にママがいるときは、ママから射撃判定を渡される
        if (mother != null) {
            shootok = mother.shootok;
        }

        //---射撃判定ありいま
        if (shootok == true) {
            pos = transform.position;

            //---効果音鳴らす
            if (mother == null && soundnum >= 0) {
                plsnd();
            }




            //---マズルフラッシュぶっぱ（ママじゃない時だけ）
            if (mother == null && mazzletype[0] != null) {
                Instantiate(mazzletype[0], transform.position, Quaternion.Euler(rol));
            }

            //---単体
            if (waynum <= 1) {
                insta(0f);
            }

            //---複数
            if (waynum > 1) {

                //180とか120…とかは単純にwaynumで割って調整してね
                if (wayspread < 360f) {

                    // A fan below 360 degrees spreads waynum bullets from -spread/2 to +spread/2,
                    // both ends included: waynum 3 with spread 30 gives -15, 0 and 15.
                    float nexttempo_haba = -wayspread * 0.5f;//変化させたこのベースをいちいち求めるのがめんどいだけやねん

                    for (int i = 0; i < waynum; i++) {

                        insta(nexttempo_haba + (i * (wayspread / (waynum - 1))));
                    }
                }


                if (wayspread >= 360f) {

                    // A full circle divides by waynum instead of waynum - 1, so the last bullet
                    // does not land on the first: waynum 4 with spread 360 gives 0, 90, 180 and
                    // 270.
                    float nexttempo_haba = 0f;//なぜなら変化させたこのベースをいちいち求めるのがめんどいだけやねん

                    for (int i = 0; i < waynum; i++) {

                        insta(nexttempo_haba + (i * (wayspread / waynum)));
                    }
                }

            }
        }
    }

    //---効果音は、ヒーローを通じて鳴らす
    void plsnd() {

        if (hr == null) {
            hr = GameObject.Find("hero").GetComponent<ud_basic>();
        }


        // Sounds go through the hero's ud_basic, using this spawner's x position.
        hr.plsnd(soundnum, transform);
    }

    void insta(float plusrol = 0.0f) {

        pos = transform.position;
        Vector3 retval = transform.rotation.eulerAngles;
        // With Direct_Precision, the base angle comes from where the local +x axis points, which
        // follows a mirrored scale, instead of from the transform's Euler angles.
        if (Direct_Precision) {
            retval = new Vector3(0f, 0f, getZdir(pos, transform.TransformPoint(Vector3.right)));
        }
        retval.z += plusrol;
        Quaternion quet = Quaternion.Euler(retval);
        GameObject basbul = Instantiate(bullettype[0], pos, quet);
        ud_bullet basbulcmp = basbul.GetComponent<ud_bullet>();
        if (basbulcmp != null) {
            // Only prefabs carrying ud_bullet get the spawner's speed; others keep their own.
            basbulcmp.spd = speeed;
        }
    }
}
