/*
 * Plays speech bubbles in turn, with sct indexing Serifu_objs. Each bubble opens at grd 1, closes
 * at its duration and hands over five steps later; past the last entry, nothing more is shown.
 */
using UnityEngine;

[System.Serializable]
public class serifues{
public Animator ser;
public int duration=200;
}
public class eu_serifu_seigyo : ud_basic {
public serifues[] Serifu_objs=new serifues[1];
void FixedUpdate(){
if(Serifu_objs.Length>0){
openserifu_dur();
}
run();
}
void openserifu_dur(){
int ss=sct;
if(ss >= Serifu_objs.Length){
return;
}
if(grd==1){
Serifu_objs[ss].ser.gameObject.SetActive(true);
Serifu_objs[ss].ser.Play("in");
}
if(grd==Serifu_objs[ss].duration){
Serifu_objs[ss].ser.Play("out");
}
if(grd==Serifu_objs[ss].duration+5){
movesct_inc();
}
}
}
