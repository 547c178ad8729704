/*
 * Lays out the g_parts transforms along a cubic Bezier curve through the four control points every
 * frame, in edit mode as well. It adds a time-based wobble, stacks the parts along z and shrinks
 * later parts. zettai selects whether points are read and parts placed in local or world
 * coordinates.
 */
using UnityEngine;
[ExecuteInEditMode]
public class ud_bezier : MonoBehaviour
{

    //---4つのコントロールポイント制御
    public Transform[] controlpoint = new Transform[4];
    public Transform[] g_parts = new Transform[6];


    public float zoffset = 0.1f;
    public float scaleminus = 0f;
    public float sinspd = 1f;
    public float sinhaba = 0.2f;
    public bool zettai = false;


    void Update()
    {

        //位置
        //---点の出現ポイントを配列に入れる
        Vector3[] points = new Vector3[4];

        if (zettai == false)
        {
            for (int i = 0; i < 4; i++)
            {
                points[i] = controlpoint[i].localPosition;
            }
        }

        if (zettai == true)
        {
            for (int i = 0; i < 4; i++)
            {
                points[i] = controlpoint[i].position;
            }
        }

        //---ワームを線形補間してセット
        for (int i = 0; i < g_parts.Length; i++)
        {

            float scaleper = 1.0f;
            // Spreads the parts evenly along the curve parameter: with 6 parts, sgm is 0, 0.2,
            // 0.4, 0.6, 0.8 and 1, so the first and last parts sit on control points 0 and 3.
            float sgm = i * (1.0f / (g_parts.Length - 1));
            Vector3 position = Vector3.zero;

            // Cubic Bezier weights (1-t)^3, 3(1-t)^2 t, 3(1-t)t^2 and t^3, which sum to 1.
            position.x =
              (Mathf.Pow(1.0f - sgm, 3) * points[0].x +
              Mathf.Pow(1.0f - sgm, 2) * 3.0f * sgm * points[1].x +
              (1.0f - sgm) * 3.0f * Mathf.Pow(sgm, 2) * points[2].x +
              Mathf.Pow(sgm, 3) * points[3].x);

            position.y =
                (Mathf.Pow(1.0f - sgm, 3) * points[0].y +
                Mathf.Pow(1.0f - sgm, 2) * 3.0f * sgm * points[1].y +
                (1.0f - sgm) * 3.0f * Mathf.Pow(sgm, 2) * points[2].y +
                Mathf.Pow(sgm, 3) * points[3].y);

            // The phase shifts by 0.1 per index, so each part lags the one before and the wobble
            // travels along the chain.
            position.x += Mathf.Sin((Time.time * sinspd - 0.10f * i) * 5.0f) * sinhaba;
            position.y += Mathf.Cos((Time.time * sinspd - 0.10f * i) * 8.0f) * sinhaba;

            position.z = i * zoffset;

            //枝部分はスケール落とすのがランダム多数取り回しええか
            scaleper -= scaleminus * i;

            if (zettai == false)
            {
                g_parts[i].localPosition = position;
            }

            if (zettai == true)
            {
                g_parts[i].position = position;
            }

            g_parts[i].localScale = new Vector3(scaleper, scaleper, scaleper);

        }
    }
}
