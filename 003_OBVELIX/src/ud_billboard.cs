/*
 * Rotates this object every frame, in edit mode too, so its forward axis points along the line
 * from the main camera to it. It then optionally adds the parent's rotation or only the parent's Z
 * heading, and finally addrot.
 */
using UnityEngine;
[ExecuteInEditMode]
public class ud_billboard : MonoBehaviour
{

    public Transform oya;
    public int billtype = 0;//0だとふつーので１だとZ固定
    Transform mainc;
    public Vector3 addrot = Vector3.zero;//追加回転

    // Use this for initialization
    void Start()
    {

        mainc = Camera.main.transform;

    }

    // Update is called once per frame
    void Update()
    {

        Vector3 posss = this.transform.position - mainc.position;
        Quaternion Rot = Quaternion.LookRotation(posss);

        if (oya != null)
        {

            switch (billtype)
            {
                case 0:
                    // billtype 0 applies the parent's full rotation, 1 applies only the angle of
                    // the parent's local +x axis in the XY plane, and other values add nothing.
                    Rot *= Quaternion.Euler(oya.rotation.eulerAngles);
                    break;
                case 1:
                    float sa = getZdir(oya.position, oya.TransformPoint(new Vector3(1, 0, 0)));//軸親座標を見せると親の向き
                    Rot *= Quaternion.Euler(0f, 0f, sa);
                    break;
                default:
                    break;
            }

        }


        Rot *= Quaternion.Euler(addrot);
        this.transform.rotation = Rot;


    }


    //---二点間を結ぶ角度をZ軸で返す。二点の位置と、回転ベース(引数はゾロ目だが違う)
    public float getZdir(Vector3 me, Vector3 you)
    {

        Vector3 er = you - me;  //自分から見た相手
        Vector2 er2 = new Vector2(er.x, er.y);
        Vector2 bas = new Vector2(1, 0);

        float zret = Vector2.Angle(er2, bas);
        if (Vector3.Cross(er2, bas).z > 0) { zret = 360 - zret; }

        return zret;
    }
}
