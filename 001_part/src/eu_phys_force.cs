/*
 * Launches a physics debris piece with a random velocity, and damps its speed and spin when they
 * grow large. It then fades the piece and destroys it after a random lifetime.
 */
using UnityEngine;

public class eu_phys_force : MonoBehaviour{
eu_stage_seigyo sg;
public SpriteRenderer sprren;
Rigidbody2D phyy;
Collider2D coll;
public Vector2 velo=new Vector2(1,1);
public bool ApplyKeyColor=true;
public float bai=1f;
int lifetime=200;
bool tenmetsu=false;
public bool FadeOut=true;
public bool bytimeDestroy=true;
void Start(){
phyy=gameObject.GetComponent<Rigidbody2D>();
coll=gameObject.GetComponent<Collider2D>();
SearchuEssencials();
if(phyy!=null){
// x lies in ±velo.x and y from 0 to velo.y, so y is never negative; both are then scaled by bai.
Vector2 velo_s=new Vector2(Random.Range(-velo.x,velo.x),Random.Range(0,velo.y));
phyy.velocity=velo_s*bai;
}
// The integer Range excludes 200, giving 100 to 199 steps before fading starts.
lifetime=Random.Range(100,200);
transform.parent=null;
}
void OnCollisionEnter2D(Collision2D aite){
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
// One random offset is shared by all three colour channels, and alpha is raised by 1.
ddd=Random.Range(-ddd,ddd);
sprren.color=sg.KeyColor_Stage+new Color(ddd,ddd,ddd,1f);
}
}
void FixedUpdate(){
if(phyy!=null && Mathf.Abs(phyy.velocity.x)>15f){
phyy.velocity*=0.9f;
}
if(phyy!=null && phyy.angularVelocity>40f){
phyy.angularVelocity*=0.9f;
}
lifetime--;
// Alpha falls 4% a step once lifetime passes 0, reaching about 0.017 of its start over the 100
// steps before removal.
if(FadeOut && lifetime<0 && sprren!=null){
Color ccc=sprren.color;
ccc.a*=0.96f;
sprren.color=ccc;
}
if(bytimeDestroy && lifetime<-100){
Destroy(gameObject);
}
}
}
