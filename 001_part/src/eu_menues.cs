/*
 * Runs a key-driven button menu. Each Update moves the selection with godde.KeyUp_ALL, wrapping at
 * both ends, and marks the selected button active and the rest stopped. On keyz==1 it records the
 * pushed index in MenuState, which stays until ResetState clears it. Each eu_buttons plays its own
 * animations from its counters.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class eu_buttons{
public GameObject gams;
Animator btn_anim;
int stopped;
int activated;
int pushed;
public int GoRight,GoLeft,GoUp,GoDown;
public void btn_scan(){
btn_anim=gams.GetComponent<Animator>();
}

public void btn_Activated(){
stopped=0;
activated++;
}
public void btn_Clicked(){
// A click starts a 60-step lockout, and buttons_isOkaytopush refuses until the lockout counts down
// or the button is deselected.
if(pushed<=0){
stopped=0;
pushed=60;
}
}
public void btn_Stopped(){
activated=0;
pushed=0;
}
public bool buttons_isOkaytopush(){
bool ok=false;
if(pushed==0){
ok=true;
}
return(ok);
}

public void buttons_Drive(){
// Animations fire only on transitions: activate on the first selected frame, clicked at pushed 60,
// and stop on the first idle frame.
if(activated==0 && pushed==0){
stopped++;
}
if(activated==1){
btn_anim.Play("activate",0,0.000f);
}
if(pushed==60){
btn_anim.Play("clicked",0,0.000f);
}
if(stopped==1){
btn_anim.Play("stop",0,0.000f);
}
if(pushed>0){
pushed--;
}
}
}

public class eu_menues : MonoBehaviour{
public eu_maincontrol mainc;
public bool IsActive;
float Touched_Mouse;
Vector3 cursorpos;
public eu_buttons[] btns=(new eu_buttons[2]);
public int btns_recent_number=-1;
int btns_recent_number_past=-1;
public int MenuState=-1;
private void searchEssentials(){
if(mainc==null){
mainc=GameObject.Find("maincontrol").GetComponent<eu_maincontrol>();
}
// Runs every Update, so each Animator is fetched again each frame.
for(int i=0;i<btns.Length;i++){
btns[i].btn_scan();
}
}
private void search_Btns_Key(){
int btnmax=btns.Length-1;
if(btns_recent_number<0){
btns_recent_number=0;
}
// KeyUp_ALL 1 moves to a lower index and -1 to a higher one. With two buttons, moving up from 0
// wraps to 1.
if(mainc.godde.KeyUp_ALL==1){
btns_recent_number--;
Snd_decide_hover();
if(btns_recent_number<0){
btns_recent_number=btnmax;
}
}
if(mainc.godde.KeyUp_ALL==-1){
btns_recent_number++;
Snd_decide_hover();
if(btns_recent_number>btnmax){
btns_recent_number=0;
}
}
}
public void wakebuttons(){
IsActive=true;
}
public void sleepbuttons(){
IsActive=false;
}
void Update(){
searchEssentials();
if(!IsActive){
return;
}
if(Touched_Mouse>0){
Touched_Mouse-=Time.unscaledDeltaTime;
}
search_Btns_Key();
for(int i=0;i<btns.Length;i++){
if(i!=btns_recent_number){
btns[i].btn_Stopped();
}
}
if(btns_recent_number>=0){
btns[btns_recent_number].btn_Activated();
// The push is handled before buttons_Drive, so the clicked animation starts in the same Update.
if(mainc.godde.keyz==1 && btns[btns_recent_number].buttons_isOkaytopush()){
Button_Pushed_Event(btns_recent_number);
}
}
for(int i=0;i<btns.Length;i++){
btns[i].buttons_Drive();
}
}
void Button_Pushed_Event(int num){
btns[num].btn_Clicked();
Snd_accept();
MenuState=num;
}
public void ResetState(){
MenuState=-1;
}
void Snd_decide_hover(){
if(btns_recent_number!=btns_recent_number_past){
btns_recent_number_past=btns_recent_number;
Snd_hover();
}
}
void Snd_hover(){
mainc.plsnd_ez(84);
}
void Snd_accept(){
mainc.plsnd_ez(82);
}
void Snd_next(){
mainc.plsnd_ez(81);
}
void Snd_cancel(){
mainc.plsnd_ez(83);
}
}
