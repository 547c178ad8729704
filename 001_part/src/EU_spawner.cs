/*
 * Moves an object along spd by a fixed step on each physics tick. When its z reaches 0.1 or less,
 * it emits a gem through mainc, instantiates pref, or activates the inactive Waker object.
 * Movement needs Goes, which starts true and is also set whenever the position is on screen.
 * instaok stops movement after the first spawn, and remains decides whether the spawner is kept as
 * a child of what it spawned or destroyed.
 */
using UnityEngine;

public class eu_spawner : MonoBehaviour
{
    public eu_stage_seigyo sg;
    eu_hero hr;
    public GameObject pref;
    public GameObject Waker;
    GameObject instancedpref;
    bool instaok;
    public bool remains;
    /// <summary>
    /// A fixed step per tick, independent of Time.fixedDeltaTime. With spd (0,0,-1) starting from z
    /// = 1, it takes 57 ticks to reach z &lt;= 0.1.
    /// </summary>
    private float _td=0.016f;
    public Vector3 spd=Vector3.back;
    public Vector3 nowpos=Vector3.zero;
    public bool Goes=true;
    public bool EmitGem;

    // Start is called before the first frame update
    void Start()
    {
        nowpos=transform.position;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
       if(SearchEssentials()==false)
       {
        return;
       }
        if(sg.mainc.IsPosOnScreen(transform.position)==true)
        {
            Goes=true;
        }
        run();
    }

    bool SearchEssentials()
    {
        bool ready=false;
        if(hr!=null)
        {
            ready=true;
        }
        if(ready==true)
        {
            return true;
        }
        if(sg!=null&&hr==null)
        {
            hr=sg.mainc.hr;
            ready=true;
        }
        return ready;
    }
    void run()
    {
        if(instaok==true)
        {
            return;
        }
        if(Goes==false)
        {
            return;
        }
        nowpos+=spd*_td;
        if(nowpos.z<=+0.1f)
        {
            nowpos.z=0;
            InstaEvent();
        }
        transform.position=nowpos;
    }
    void InstaEvent()
    {
        if(EmitGem==true)
        {
            hr.mainc.Gem_Emit(nowpos,0);
            Destroy(gameObject);
            return;
        }
        if(Waker==null)
        {
            instancedpref=Instantiate(pref,nowpos,transform.rotation);
            instaok=true;
            if(remains==true)
            {
                transform.parent=instancedpref.transform;
            }
            if(remains==false)
            {
                Destroy(gameObject);
            }
        }
        if(Waker!=null)
        {
            Waker.SetActive(true);
            instaok=true;
            if(remains==true)
            {
                transform.parent=Waker.transform;
            }
            if(remains==false)
            {
                Destroy(gameObject);
            }
        }
    }
}
