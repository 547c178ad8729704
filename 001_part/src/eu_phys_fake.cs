/*
 * Moves a debris sprite by hand rather than through its Rigidbody2D. It starts with an upward
 * speed near firstvec.y, loses 0.56*bai each FixedUpdate, and is translated by 0.016 of its speed
 * per step.
 */
using UnityEngine;

public class eu_phys_fake : MonoBehaviour{
eu_stage_seigyo sg;
public SpriteRenderer sprren;
Rigidbody2D phyy;
Collider2D coll;
public bool ApplyKeyColor=true;
public float bai=1f;
public float xvec=2f;
public bool xvec_rand=false;
public Vector2 firstvec=new Vector2(8,16);
float grav_now=3f;
const float _td=0.016f;
int lifetime=200;
bool tenmetsu=false;
void Start(){
phyy=gameObject.GetComponent<Rigidbody2D>();
coll=gameObject.GetComponent<Collider2D>();
SearchuEssencials();
transform.parent=null;
if(xvec_rand){
float xxx=firstvec.x;
firstvec.x=Random.Range(-xxx,xxx);
}
// Starting vertical speed is within ±10% of firstvec.y. With 16 and bai 1, it peaks after about 29
// steps.
grav_now=Random.Range(firstvec.y*0.9f,firstvec.y*1.1f);
}
void OnTriggerEnter2D(Collider2D aite){
if(aite.gameObject.layer==13 || aite.gameObject.layer==16){
// Bounces once on layer 13 or 16 while falling, then disables its collider.
if(grav_now<0.1f){
grav_now=10;
coll.enabled=false;
}
}
}
private void SearchuEssencials(){
if(sg!=null){
return;
}
GameObject GAM_localcontrol=GameObject.Find("localcontrol");
if(GAM_localcontrol!=null){
sg=GAM_localcontrol.GetComponent<eu_stage_seigyo>();
}
if(sprren!=null && ApplyKeyColor && sg!=null){
float ddd=0.1f;
// The same random offset goes to all three channels, so pieces differ only in brightness.
ddd=Random.Range(-ddd,ddd);
// The key colour comes from the localcontrol object's eu_stage_seigyo, when there is one.
sprren.color=sg.KeyColor_Stage+new Color(ddd,ddd,ddd,1f);
}
}
void FixedUpdate(){
grav_now-=0.56f*bai;
Vector3 movv=new Vector3(firstvec.x,grav_now,0);
movv*=_td;
transform.Translate(movv);
lifetime--;
// lifetime starts at 200, so the object is destroyed after 301 FixedUpdates.
if(lifetime<-100){
Destroy(gameObject);
}
}
}
