/*
 * Drives one play scene. Each FixedUpdate it counts on-screen enemies, moves the camera toward the
 * hero within limits and applies shake, steps through the result and gem sequences, and updates
 * the score and time counters. When the shared state sct equals pGotoNextStage, it fades out and
 * loads a scene. Init unloads any stage scenes that determinestagename names and additively loads
 * the one for godde.nowstage. Other objects change sct, whose values the p* constants number,
 * through the Movelevel_, ShowResult, GotGem, cutscene and quake methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class eu_maincontrol : ud_basic {
public ud_god godde;
public eu_hero hr;
public eu_stage_seigyo stgctr;
public eu_settingmenu sttmenu;
/// <summary>
/// State numbers compared with sct. The Movelevel_ methods refuse to act once sct is pGotoNextStage
/// or higher, and that range also holds pGotoDieandRetry and pEnd.
/// </summary>
const int pStart = -10000;
const int pNormal = 0;
const int pResult_Mini_Start = 1000;
const int pResult_Mini_title = 1001;
const int pResult_Mini_hake = 1002;
const int pGemEmit = 2000;
const int pResult_boss_gemdasu = 2001;
const int pGemGet = 2002;
const int pResult_Finalboss = 2003;
const int pResult_boss_count = 2004;
const int pResult_boss_end = 2005;
const int pCutscene = 5000;
const int pGotoNextStage = 10000;
const int pGotoDieandRetry = 20000;
const int pEnd = 9999999;
bool initializesd;
int score_actual;
int score_mok;
int time_actual;
public ParticleSystem Blood_Green, Blood_Red;
public eu_text txt_daihon;
public eu_textfader txt;
float gaugebai_lerp;
public int Number_of_Enemy, Number_of_Spawners;
public Text debugtext, debugtext_lever;

public Vector3 MousePoint_Hud=Vector3.zero;
public Vector3 MousePoint_Now=Vector3.zero;
public ud_suuji_ui[] scorenums=(new ud_suuji_ui[4]);
public 	Vector2[] Hero_Limit=(new Vector2[2]);
public 		Vector2[] Camera_Limit=(new Vector2[2]);
/// <summary>
/// Half-extents of the camera view in world units. Recalc_Camera_Zone insets the hero limits by
/// these, and IsPosOnScreen enlarges them by 10% for its on-screen box.
/// </summary>
Vector2 Camera_Siz=(new Vector2(20.35f,11.30f));
public int finalbossscore;
Transform SCamerapos_Local;
Transform Camera_tmp;
public Transform Trs_Camera_Parent,Trs_Camera_Quake;
bool camerazone_calced;
int Camera_quake_long;
float Camera_quake_haba;
bool quakedotti_X,quakedotti_Y;
public ud_numbers nums_score,nums_time;
public ud_numbers nums_result_score_sml;
public ud_numbers nums_result_big_score,nums_result_big_time,nums_result_big_deaths;
void Start(){
Init();
}
/// <summary>
/// Only ids 51, 110, 120, 130 and 210 have a scene name. Any other id gives an empty string, which
/// LoadStage and UnloadAllStage skip.
/// </summary>
string determinestagename(int i=0){
string str=string.Empty;
switch(i){
	case 51:str="stage051";break;
	case 110:str="stage110";break;
	case 120:str="stage120";break;
	case 130:str="stage130";break;
	case 210:str="stage210";break;
}
return(str);
}
/// <summary>
/// Sleeps the hero groups and finds missing references, then swaps stage scenes. It marks itself
/// done only at the end, so Update and FixedUpdate call it again while initializesd is still false.
/// </summary>
void Init(){
SlpHeroes();
seearchessentials();
UnloadAllStage();
LoadStage(godde.nowstage);
initializesd=true;
anime[1].Play("fadein");
hr.set_Normal();
WakeHuds();
}
void Update(){
if(!initializesd){
Init();return;
}
UPD_Hud_update();
debugment();
}
void FixedUpdate(){
if(!initializesd){
Init();return;
}
Count_the_Enemies();
CameraControl();
Results_Displays();
ManageTimeCount();
if(sct==pGotoNextStage){
GotoNextStage();
}
run();
}
void ManageTimeCount(){
// Rolls the shown score toward the real one in steps sized by the gap. A gap of 250 adds 1+8+98 =
// 107 this frame, then 107 again, leaving 36. Any gap of 5 or less, including any drop, snaps
// straight to the target.
score_mok=(int)godde.now_score;
int s_sa=score_mok-score_actual;
if(s_sa>0){
score_actual++;
}
if(s_sa>10){
score_actual+=8;
}
if(s_sa>100){
score_actual+=98;
}
if(s_sa>1000){
score_actual+=998;
}
if(s_sa>10000){
score_actual+=9898;
}
if(s_sa<=5){
score_actual=score_mok;
}
// The frame clock stands still while the hero's sct is in 5000-5999 or at 200000 and above.
bool flame_incable=true;
if(hr.sct >= 5000 && hr.sct<6000){
flame_incable=false;
}
if(hr.sct >= 200000){
flame_incable=false;
}
if(flame_incable){
godde.now_frame++;
}
int t_time=godde.now_frame;
// Packs frames into a six-digit display: 3725 frames gives 5, 2 and 1 for the three places, so
// 1*10000 + 2*100 + 5 = 10205.
int tb=(t_time)%60;
int tc=(t_time/60)%60;
int tm=(t_time/(60*60))%60;
int time_main=tm*10000+tc*100+tb;
time_actual=time_main;
nums_score.allnum=score_actual;
nums_time.allnum=time_main;
nums_result_big_score.allnum=score_mok;
nums_result_big_time.allnum=time_main;
nums_result_big_deaths.allnum=godde.deathcount;
}
public void EnterCutscene(){
movesct(pCutscene);
}
public void ExitCutscene(){
movesct(pNormal);
}
public void ShowSHI(){
wakegams(9);
}
/// <summary>
/// Hero limits are opened wide, and camera limits collapse to the given point (with y at 0 if
/// asked). camerazone_calced is cleared, so IsPosOnScreen and IsPosOnHeroLimit report false until
/// Recalc_Camera_Zone runs.
/// </summary>
public void Force_set_Hero_Position(Transform trsssss,bool CameraYzero=false){
camerazone_calced=false;
Vector3 pos_tmp=trsssss.position;
Hero_Limit[0]=new Vector2(-99990f, -99990f);
Hero_Limit[1]=new Vector2(99990f, 99990f);
pos_pos[0].position = pos_tmp;
if(CameraYzero){
pos_tmp.y=0;
}
Camera_Limit[0].x=pos_tmp.x;
Camera_Limit[0].y=pos_tmp.y;
Camera_Limit[1].x=pos_tmp.x;
Camera_Limit[1].y=pos_tmp.y;
pos_pos[1].position = pos_tmp;
}
/// <summary>
/// Moves the shared particle system to the transform and emits there. collr 1 picks red, and any
/// other value picks green.
/// </summary>
public void EmitPar_Blood(Transform Traans,int num=10,int collr=0){
ParticleSystem Par_o = Blood_Green;
if(collr==1){
Par_o = Blood_Red;
}
Par_o.transform.position = Traans.position;
Par_o.transform.rotation = Traans.rotation;
Par_o.Emit(num);
}
private void seearchessentials(){
if(godde==null){
godde=GameObject.Find("god").GetComponent<ud_god>();
}
if(hr==null){
hr=GameObject.Find("hero").GetComponent<eu_hero>();
}
}
public void SlpHeroes(){
slpgams(1);
slpgams(2);
slpgams(3);
}
void WakeHuds(){
wakegams(3);
}
/// <summary>
/// Each Movelevel_ method takes only the first request: once sct reaches pGotoNextStage, later
/// calls return. The scene change itself happens in GotoNextStage.
/// </summary>
public void Movelevel_Next(){
if(sct>=pGotoNextStage){
return;
}
godde.nowstage=godde.nextstage;
godde.nowlife=hr.life;
movesct(pGotoNextStage);
}
public void Movelevel_StageCleared(bool resetstate=false){
if(sct>=pGotoNextStage){
return;
}
godde.nowstage=godde.nextstage;
movesct(pGotoNextStage);
}
public void Movelevel_RestartStage(bool resetstate=false){
if(sct>=pGotoNextStage){
return;
}
// A death resets life, halves the score and counts the death. With resetstate the whole run is
// wiped instead, so the death just counted is cleared too.
godde.nowlife=godde.deflife;
godde.now_score/=2;
godde.deathcount++;
if(resetstate){
godde.didCheckpointPassed=0;
godde.deathcount=0;
godde.now_score=0;
godde.past_score=0;
godde.section_score=0;
godde.zanki=3;
}
movesct(pGotoNextStage);
}
public void Movelevel_ReturnToTitle(){
if(sct>=pGotoNextStage){
return;
}
music_fadeout();
// GotoNextStage maps stage id 1 to the title scene.
godde.nowstage=1;
movesct(pGotoNextStage);
}
public void music_fadeout(){
// Returns quietly when the playing-music object or its ud_sound is missing.
GameObject GAM_musicses_play=GameObject.Find("music_background_playing");
if(GAM_musicses_play==null){
return;
}
ud_sound Soundes=GAM_musicses_play.GetComponent<ud_sound>();
if(Soundes==null){
return;
}
Soundes.kyokuid=-10;
Soundes.fadeout=true;
}
public void AddScore(int k){
// Negative amounts are clamped to 0, so this call never lowers the score.
k=Mathf.Max(k,0);
godde.now_score+=k;
}
/// <summary>
/// Runs each FixedUpdate while sct is pGotoNextStage. At grd 1 it starts the fade-out, and at grd
/// 30 (150 with FakeLoadinganime) it loads a scene chosen from godde.nowstage, defaulting to
/// eu_play.
/// </summary>
void GotoNextStage(bool FakeLoadinganime=false){
bool LoadActually=false;
if(grd == 1){
anime[1].Play("fadeout");
}
if(!FakeLoadinganime && grd==30){
LoadActually=true;
}
if(FakeLoadinganime && grd==150){
LoadActually=true;
}
if(LoadActually){
string str="eu_play";
switch(godde.nowstage){
case 001:str="eu_title";break;
case 100:str="stage100_story";break;
case 125:str="stage125_story";break;
case 10000:str="ending";break;
}
SceneManager.LoadScene(str);
}
}
/// <summary>
/// Ids 0-999 are scanned, which covers every stage id determinestagename knows.
/// </summary>
void UnloadAllStage(){
for(int i=0;i<1000;i++){
string str=determinestagename(i);
if(str==string.Empty){
continue;
}
// GetSceneByName gives an invalid scene for a name that is not loaded, and its isLoaded is false,
// so only loaded stages are unloaded.
if(SceneManager.GetSceneByName(str).isLoaded){
SceneManager.UnloadScene(SceneManager.GetSceneByName(str));
}
}
}
void LoadStage(int num=0){
string str=determinestagename(num);
if(str==string.Empty){
return;
}
if(!SceneManager.GetSceneByName(str).isLoaded){
// Loaded additively, so the stage sits beside the scene holding this controller.
SceneManager.LoadScene(str,LoadSceneMode.Additive);
}
}
public void Gem_Emit(Vector3 gpos,int gemtype=0){
wakegams(13);
pos_pos[13].position=gpos;
}
void UPD_Hud_update(){
// Smooths the life gauge. With a ratio of 3/6 = 0.5, a shown 1.0 and a deltaTime of 0.016, the
// gauge becomes 1 + (0.5 - 1) * 0.16 = 0.92 this frame; the x scale of part 10 then follows it.
float ritu=((float)hr.life/(float)hr.firstlife);
ritu=Mathf.Clamp01(ritu);
gaugebai_lerp += ((ritu)-gaugebai_lerp) *10f * Time.deltaTime;
pos_parts[10].localScale=new Vector3(gaugebai_lerp,1,1);
}
void Count_the_Enemies(){
// Enemies are recounted when cnt % 40 == 1 and spawners when cnt % 45 == 1. Enemies with deadtimer
// above 0 or off screen are left out, so the enemy count stays 0 until the camera zone is
// calculated.
if(cnt%40==1){
Number_of_Enemy=0;
eu_enemy[] ene_s = FindObjectsOfType(typeof(eu_enemy)) as eu_enemy[];
foreach(eu_enemy eaa in ene_s){
if(eaa.deadtimer>0){
 continue;
}
if(!IsPosOnScreen(eaa.nowpos)){
 continue;
}
Number_of_Enemy++;
}
}
if(cnt%45==1){
Number_of_Spawners=0;
eu_spawner[] spawn_s = FindObjectsOfType(typeof(eu_spawner)) as eu_spawner[];
foreach(eu_spawner eaa in spawn_s){
Number_of_Spawners++;
}
}
}
void debugment(){
}
public void ShowResult(int i=0){
// 0 starts the small score result and 1 starts the gem sequence; other values do nothing.
if(i==0){
movesct(pResult_Mini_Start);
}
if(i==1){
movesct(pGemEmit);
}
}
public void GotGem(){
// Reacts only before pGemGet, so repeat calls during the gem and boss result steps are ignored.
if(sct<pGemGet){
hr.Gem_Got();
movesct(pGemGet);
}
}
void Results_Displays(){
// Each block runs for one sct value. The tests on grd at 1 and at later values stage the actions
// inside each block.
if(sct==pResult_Mini_Start){
movesct(pResult_Mini_title,150);
}
if(sct==pResult_Mini_title){
if(grd==1){
wakegams(11);
anime[8].Play("in");
plsnd_ez(77);
nums_result_score_sml.allnum=finalbossscore;
}
// The bonus is added at grd 60, the same point from which the decide key may skip ahead, so
// skipping never loses it. Without a key press the step ends after grd 180.
if(grd==60){
AddScore(finalbossscore);
}
if(grd > 180){
movesct_inc();
}
if(grd > 60 && hr.godde.key_decide>0){
movesct_inc();
}
}
if(sct==pResult_Mini_hake){
if(grd==1){
plsnd_ez(78);
anime[8].Play("out");
}
movesct_inc(60);
}
if(sct==pResult_Mini_hake+1){
slpgams(11);
movesct(pNormal);
}
if(sct==pGemEmit){
wakegams(13);
}
if(sct==pGemGet){
if(grd==1){
hr.Gem_Got();
plsnd_ez(12);
}
movesct(pResult_Finalboss,200);
}
if(sct==pResult_Finalboss){
if(grd==1){
// The settings menu is locked here, and the result waits for the decide key after grd 120.
// pResult_boss_end then fades sound 79 and clears the stage at grd 30.
sttmenu.LockOpenMenu=true;
plsnd_ez(80);
wakegams(10);
}
if(grd==10){
plsnd_ez(79);
}
if(grd>120 && hr.godde.key_decide>0){
movesct(pResult_boss_end);
}
}
if(sct==pResult_boss_end){
fadesnd(79);
if(grd==30){
Movelevel_StageCleared();
}
}
}
void Camera_Get_Main(){
if(Camera_tmp==null){
Camera_tmp=Camera.main.transform;
}
}
/// <summary>
/// Tests a box of 1.1 times Camera_Siz around the camera, about 22.39 by 12.43 half-widths, with
/// strict edges. Returns false before the camera zone is calculated.
/// </summary>
public bool IsPosOnScreen(Vector3 posit){
bool inside=false;
if(!camerazone_calced){
return(false);
}
Camera_Get_Main();
Vector2 Cameraposxy=Camera_tmp.position;
Vector2 Camera_Sizexy = Camera_Siz *1.10f;
if(posit.x > Cameraposxy.x - Camera_Sizexy.x && posit.x < Cameraposxy.x + Camera_Sizexy.x && posit.y > Cameraposxy.y - Camera_Sizexy.y && posit.y < Cameraposxy.y + Camera_Sizexy.y){
inside=true;
}
return(inside);
}
public bool IsPosOnHeroLimit(Vector3 posit){
// Bounds are inclusive, and the result is false until the camera zone is calculated.
if(!camerazone_calced){
return(false);
}
bool inside=false;
if(posit.x >= Hero_Limit[0].x && posit.x <= Hero_Limit[1].x && posit.y >= Hero_Limit[0].y && posit.y <= Hero_Limit[1].y){
inside=true;
}
return(inside);
}
public void Recalc_Camera_Zone(){
// Insets the hero limits by the view half-size so the view stays inside them. When the area is
// narrower than the view, the upper bound is raised to the lower one: x limits of -10..30 give
// 10.35 and 9.65, so the camera stays fixed at x 10.35.
Camera_Limit[0]=Hero_Limit[0]+Camera_Siz;
Camera_Limit[1]=Hero_Limit[1]-Camera_Siz;
if(Camera_Limit[0].x>Camera_Limit[1].x){
Camera_Limit[1].x = Camera_Limit[0].x;
}
if(Camera_Limit[0].y>Camera_Limit[1].y){
Camera_Limit[1].y = Camera_Limit[0].y;
}
camerazone_calced=true;
}
void CameraControl(){
// Follow state 0 clamps the hero position to the camera limits and moves 15% of the remaining
// distance each FixedUpdate. State 1 pins the camera to scenematic_campos, which is looked up
// until found and then kept.
if(hr.Camera_FollowState == 0){
Vector3 targetpos=hr.nowpos;
targetpos.x = Mathf.Clamp(targetpos.x, Camera_Limit[0].x, Camera_Limit[1].x);
targetpos.y = Mathf.Clamp(targetpos.y, Camera_Limit[0].y, Camera_Limit[1].y);
Vector3 campos=Trs_Camera_Parent.position;
campos+=(targetpos-campos)*0.150f;
Trs_Camera_Parent.position=campos;
}
if(hr.Camera_FollowState == 1){
if(SCamerapos_Local==null){
GameObject GOO=GameObject.Find("scenematic_campos");
if(GOO!=null){
SCamerapos_Local=GOO.transform;
}
}
if(SCamerapos_Local!=null){
Trs_Camera_Parent.position=SCamerapos_Local.position;
}
}
//quake
if(Camera_quake_long>1){
// Y flips every 4 frames and X every 3. The offset is ±haba sideways and ±0.3 haba vertically, and
// haba shrinks 4% each frame.
Camera_quake_long--;
if(Camera_quake_long%4==1){
quakedotti_Y=!quakedotti_Y;
}
if(Camera_quake_long%3==1){
quakedotti_X=!quakedotti_X;
}
Vector3 camepobi=Vector3.zero;
if(!quakedotti_X){
camepobi.x=-Camera_quake_haba;
}
if(quakedotti_X){
camepobi.x=Camera_quake_haba;
}			
if(!quakedotti_Y){
camepobi.y=-Camera_quake_haba*0.30f;
}
if(quakedotti_Y){
camepobi.y=Camera_quake_haba*0.30f;
}
Trs_Camera_Quake.localPosition=camepobi;
Camera_quake_haba*=0.96f;
}
// When the count reaches 1, the offset is zeroed. A count of 2 drops to 1 above and is cleared in
// the same call.
if(Camera_quake_long==1){
Camera_quake_long=0;
Trs_Camera_Quake.localPosition=Vector3.zero;
}
}
public void CameraQuake(int quakelong=30,float quakehaba=3f){
// Takes the larger of the new and current length and strength, so a weak quake never cuts a strong
// one short.
Camera_quake_long=Mathf.Max(quakelong,Camera_quake_long);
Camera_quake_haba=Mathf.Max(quakehaba,Camera_quake_haba);
}
}
