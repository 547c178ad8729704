/*
 * Runs the in-game pause menu and the settings pages as a state machine, once per Update. sct
 * holds the current section, one of the p constants. movesct switches sections and clears incre,
 * so each section's first frame runs its setup block: pause or resume time, show the right objects
 * from gams, and play the open animation. Run first turns godde's raw key values into per-frame
 * hold counters with auto-repeat. The current section then reads those counters, edits
 * godde.loaded_cfg._dat in place, moves a cursor with IdouCur and rewrites the texxx labels.
 * Confirm sections branch to a back or a next section, and the proceed sections hand control to
 * mainc.
 */
using UnityEngine;
using UnityEngine.UI;

public class eu_settingmenu : MonoBehaviour
{
    public ud_god godde;
    public eu_maincontrol mainc;

	
    /// <summary>
    /// Unscaled seconds since the last section switch. movesct only switches when this is above the
    /// requested threshold, and it keeps counting while Time.timeScale is 0.
    /// </summary>
    float grd;
    /// <summary>
    /// Current section, one of the p constants below. It starts at 0, which is pNone, so the menu
    /// begins closed.
    /// </summary>
    int sct;
    
    /// <summary>
    /// Is 0 on a section's first frame and 1 after that. Each section runs its one-time setup only
    /// while this is 0, and movesct sets it back to 0.
    /// </summary>
    int incre;
    /// <summary>
    /// Placeholder for the confirm screen's targets until one of its four cases picks the real
    /// ones.
    /// </summary>
    const int pStart_ = -10000;

    /// <summary>
    /// Section ids compared against sct. Values at or above pPause count as an open menu, which
    /// makes Run poll input through godde itself.
    /// </summary>
    const int pNone = 0;
    const int pPause = 100; //ポーズ画面：操作待機
    const int pPause_Restartcon = 110; //ポーズ画面：リスタート確認
    const int pPause_Quitcon = 120;//ポーズ画面：中断確認
    const int pSetting_General = 200;//設定メニュー：一般設定
    const int pSetting_General_Resetcon = 210; //設定メニュー：リセット確認
    const int pSetting_Control = 300;//設定メニュー：操作設定
    const int pSetting_Control_Resetcon = 310; //設定メニュー：リセット確認
    const int pSetting_WaitKey = 400;//設定メニュー：キー入力待機
    const int pProceed_Restart = 1000; //リトライ処理
    const int pProceed_ReChapter = 2000; //リチャプ処理
    const int pProceed_Quit = 3000;//タイトルに戻る処理
    const int pEND = 99999999;

    /// <summary>
    /// With 0, the menu key opens the pause page. With 1, the pause page is never used: general
    /// settings open only on TriggerMenu, and leaving settings closes the menu instead of returning
    /// to pause.
    /// </summary>
    public int Menutype;

    /// <summary>
    /// Held-frame counters, one per key. Each is 1 on the first frame of a press and 0 once
    /// released, and sections act on == 1 so that a held key fires once.
    /// </summary>
    int Kaccept;
    int Kcancel;
    int Kmenu;
    /// <summary>
    /// Direction counters fed from the menu axes. The auto-repeat in Run drops them back to 0 while
    /// a direction is held, so they reach 1 again.
    /// </summary>
    int KRight;
    int KLeft;
    int KUp;
    int KDown;
    bool J_up;
    bool J_down;
    bool J_left;
    bool J_right;
    /// <summary>
    /// LockOpenMenu stops the closed menu from opening. TriggerMenu is a one-shot request that is
    /// read only when Menutype is 1 and is cleared once used.
    /// </summary>
    public bool LockOpenMenu = false;
    public bool TriggerMenu = false;
    /// <summary>
    /// Seconds any direction has been held, in unscaled time, used for the auto-repeat.
    /// </summary>
    float renda;

    /// <summary>
    /// Cursor rows: i_Pause for the pause page, i_Pause_con for the confirm dialog (0 yes, 1 no),
    /// and i_general and i_control for the two settings pages.
    /// </summary>
    int i_Pause;
    int i_Pause_con;
    int i_general;
    int i_control;
    int menunum_config;

    public ud_soundmanager sndmg;
    /// <summary>
    /// Arrays filled in the inspector. gams holds the page objects, anime[0] the pause animator,
    /// RCurs the cursors, Recttt the row targets and texxx the labels. Run indexes anime, RCurs,
    /// Recttt and texxx directly, so each needs every slot its sections use; Recttt, for example,
    /// runs up to 91.
    /// </summary>
    public Transform [] pos_pos=new Transform[1];
    public GameObject[] gams=new GameObject[1];
    public Animator[] anime=new Animator[1];
    public RectTransform[] RCurs=new RectTransform[1];
    public RectTransform[] Recttt=new RectTransform[1];
    public Text[] texxx=new Text[1];

    // Start is called before the first frame update
    void Start()
    {
        seearchessentials();
       
    }
    /// <summary>
    /// Falls back to finding the object named god when godde was not set in the inspector. Update
    /// calls this every frame, but the lookup runs only while godde is null.
    /// </summary>
    void seearchessentials()
    {
        if(godde==null)
        {
            godde=GameObject.Find("god").GetComponent<ud_god>();
        }
    }
    // Update is called once per frame
    void Update()
    {
        seearchessentials();
        Run();
    }
    /// <summary>
    /// Activates one page object. An empty array, an index past the end or an empty slot is
    /// ignored, so the fixed index lists in Run work with partly filled arrays.
    /// </summary>
    public void wakegams(int i//GameObjectをアクティブにする
    )
    {
        if(gams.Length==0)
        {
            return;
        }
        if(i>gams.Length-1)
        {
            return;
        }
        if(gams[i]==null)
        {
            return;
        }
        gams[i].SetActive(true);
    }
    /// <summary>
    /// Uses the same guards as wakegams but hides the object.
    /// </summary>
    public void slpgams(int i//GameObjectを非アクティブにする
    )
    {
        if(gams.Length==0)
        {
            return;
        }
        if(i>gams.Length-1)
        {
            return;
        }
        if(gams[i]==null)
        {
            return;
        }
        gams[i].SetActive(false);
    }


    /// <summary>
    /// Switches section only when grd exceeds gradee, then restarts grd and clears incre so the new
    /// section runs its setup on the next frame. Every call here uses the default 0, so any frame
    /// with elapsed unscaled time allows the switch. A call passing 0.3 would be ignored until 0.3
    /// seconds had passed since the last switch.
    /// </summary>
    void movesct(int sections//遷移先セクション
    ,float gradee=0f//遷移後リキャストの数値
    )
    {
        if(grd>gradee)//リキャストを遷移後に上書き
        {
            grd=0;
            incre=0;
            sct=sections;
        }
    }







    /// <summary>
    /// Does all of the menu's work for one frame: input counters first, then the block for the
    /// current section. Every switch is followed by a return, so a new section starts acting on the
    /// next frame.
    /// </summary>
    void Run()
    {
        // Without godde there are no key values to read, so the menu does nothing.
        if(godde==null)
        {
            return;
        }
        // Unscaled time keeps the switch gate and the auto-repeat running while the pause has
        // Time.timeScale at 0.
        grd+=Time.unscaledDeltaTime;
        // Input is polled here only while a menu section is open. In pNone the counters use
        // whatever values godde already holds.
        if(sct>=pPause)
        {
        godde.GetInput_Player();
        }
        // Each key value becomes a held-frame count. The count grows by one per frame while the
        // value is positive and drops to 0 otherwise, so == 1 marks the frame of the press.
        if(godde.key_decide>0)
        {
            Kaccept+=1;
        }
        if(godde.key_decide<=0)
        {
            Kaccept=0;
        }
        if(godde.key_cancel>0)
        {
            Kcancel+=1;
        }
        if(godde.key_cancel<=0)
        {
            Kcancel=0;
        }
        if(godde.key_Menu>0)
        {
            Kmenu+=1;
        }
        if(godde.key_Menu<=0)
        {
            Kmenu=0;
        }
        // One axis feeds two counters: a positive horizontal value counts as right and a negative
        // one as left, and the vertical axis works the same way for up and down.
        if(godde.keyRight_MENU>0)
        {
            KRight+=1;
        }
                if(godde.keyRight_MENU<0)
        {
            KLeft+=1;
        }
                if(godde.KeyUp_MENU>0)
        {
            KUp+=1;
        }
                if(godde.KeyUp_MENU<0)
        {
            KDown+=1;
        }


        // A centred axis clears both counters for that axis.
        if(godde.keyRight_MENU==0)
        {
            KRight=0;
        }
        if(godde.keyRight_MENU==0)
        {
            KLeft=0;
        }
        if(godde.KeyUp_MENU==0)
        {
            KUp=0;
        }
        if(godde.KeyUp_MENU==0)
        {
            KDown=0;
        }


        // Auto-repeat: renda counts held time. Once it passes 0.5 s, the held counter is set back
        // to 0 and renda to 0.4, so the next frame sees 1 again, and so does every further 0.1 s.
        // Holding down therefore moves the cursor at 0 s, at about 0.5 s, at about 0.6 s and so
        // on.
        if(KRight>0||KLeft>0||KUp>0||KDown>0)
        {
            renda+=Time.unscaledDeltaTime;
        }
        if(KRight==0&&KLeft==0&&KUp==0&&KDown==0)
        {
            renda=0;
        }
        if(KUp>0)
        {
            if(renda>0.5f)
            {
                KUp=0;
                renda=0.4f;
            }
            
        }
        if(KDown>0)
        {
            if(renda>0.5f)
            {
                KDown=0;
                renda=0.4f;
            }
            
        }
        if(KLeft>0)
        {
            if(renda>0.5f)
            {
                KLeft=0;
                renda=0.4f;
            }
            
        }
        if(KRight>0)
        {
            if(renda>0.5f)
            {
                KRight=0;
                renda=0.4f;
            }
            
        }
        //セクション：設定関連ここから↓
        if(sct==pNone)
        {
            // On closing, normal time is restored and all six page objects are hidden, once per
            // entry.
            if(incre==0)
            {
                TImeResume();
                slpgams(0);
                slpgams(1);
                slpgams(2);
                slpgams(3);
                slpgams(4);
                slpgams(5);
                incre+=1;
            }
            // While locked, the closed menu ignores both ways of opening.
            if(LockOpenMenu==true)
            {
                return;
            }
            // With Menutype 0, the pause page opens on the press frame of the menu key.
            if(Kmenu==1&&Menutype==0)
            {
                movesct(pPause); 
                snd_accept();
                return;
            }
            // An outside TriggerMenu request opens general settings directly, and the flag is
            // cleared so that it fires only once.
            if(Menutype==1&&TriggerMenu==true)
            {
                movesct(pSetting_General); 
                snd_accept();
                TriggerMenu=false;
                return;
            }
        }
        if(sct==pPause)
        {
            // Stops time, shows objects 0 and 1 and hides the rest, plays the open animation and
            // puts the cursor back on the first row.
            if(incre==0)
            {
                TImeSTOP();
                wakegams(0);
                wakegams(1);
                slpgams(2);
                slpgams(3);
                slpgams(4);
                slpgams(5);
                anime[0].Play("in");
                incre+=1;
                i_Pause=0;
            }
            // Cancel or the menu key closes the pause page, and pNone's setup resumes time on the
            // next frame.
            if(Kcancel==1||Kmenu==1)
            {
                snd_cancel();
                movesct(pNone);
                anime[0].Play("out");
                return;
            }
            // Down and up wrap over rows 0 to 4 but step over 2: down from 1 lands on 3 and up
            // from 3 lands on 1, so the cursor cycles 0, 1, 3, 4.
            if(KDown==1)
            {
                snd_hover();
                i_Pause+=1;
                if(i_Pause==2)
                {
                    i_Pause=3;
                }
                if(i_Pause>4)
                {
                    i_Pause=0;
                }
            }
            if(KUp==1)
            {
                snd_hover();
                i_Pause-=1;
                if(i_Pause==2)
                {
                    i_Pause=1;
                }
                if(i_Pause<0)
                {
                    i_Pause=4;
                }
            }

            // Recttt[0] to Recttt[4] are the pause rows, so the row number serves directly as the
            // index.
            IdouCur(0,i_Pause);

            // Row 0 resumes play the same way cancel does. Rows 2 and 4 go through a confirm
            // dialog, while row 1 restarts at once.
            if(Kaccept== 1)
            {
                if(i_Pause==0)
                {
                    snd_cancel();
                    movesct(pNone);
                    anime[0].Play("out");
                    return;
                }
                if(i_Pause==1)//チェックポイントからやりなおし
                {
                    snd_question();
                    movesct(pProceed_Restart);
                    return;
                }
                if(i_Pause==2)//最初からやり直す
                {
                    snd_question();
                    movesct(pPause_Restartcon);
                    return;
                }
                if(i_Pause==3)//設定
                {
                    snd_accept();
                    movesct(pSetting_General);
                    return;
                }
                if(i_Pause==4)//ゲームを辞める
                {
                    snd_question();
                    movesct(pPause_Quitcon);
                    return;
                }
                
            }
            // The help line follows the selected row and is rewritten on every frame the page
            // stays open.
            string moji=string.Empty;
            if(i_Pause==0)
            {
                moji="ポーズを解除しゲームに戻ります";
            }
            if(i_Pause==1)
            {
                moji="直前のチェックポイントからやり直します（ミス扱い）";
            }
            if(i_Pause==2)
            {
                moji="チャプターの最初からやり直します";
            }
            if(i_Pause==3)
            {
                moji="各種設定を行います";
            }
             if(i_Pause==4)
            {
                moji="ゲームを終了しタイトルに戻ります";
            }
            texxx[0].text=moji;
        }
        if(sct==pSetting_General)
        {
            // Shows objects 0 and 2. Time is stopped here too, which covers opening straight from
            // pNone when Menutype is 1.
            if(incre==0)
            {
                TImeSTOP();
                wakegams(0);
                slpgams(1);
                wakegams(2);
                slpgams(3);
                slpgams(4);
                slpgams(5);
                incre+=1;
            }
            // Leaving applies the display settings, then returns to pause for Menutype 0 or closes
            // the menu for Menutype 1. Unlike the save row, this keeps i_general, so the cursor
            // comes back on the same row.
            if(Kcancel==1||Kmenu==1)
            {
                snd_cancel();
                if(Menutype==0)
                {
                    movesct(pPause);
                }
                if(Menutype==1)
                {
                    movesct(pNone);
                }
                
                godde.SetResolution_and_Fullscreen();
                return;
            }
            // Rows are 0 to 4 and 10 to 15. Down from 4 jumps to 10 and up from 10 jumps to 4, and
            // both ends wrap: down from 15 goes to 0 and up from 0 goes to 15.
            if(KDown==1)
            {
                snd_hover();
                i_general+=1;
                if(i_general==5)
                {
                    i_general=10;
                }
                if(i_general==16)
                {
                    i_general=0;
                }
            }
            if(KUp==1)
            {
                snd_hover();
                i_general-=1;
                if(i_general==-1)
                {
                    i_general=15;
                }
                if(i_general==9)
                {
                    i_general=4;
                }
            }
            // Volumes are clamped to 0 to 20 and shown multiplied by 5, so each step is 5 on
            // screen and 16 appears as 80.
            if(i_general==0)
            {
                if(KRight==1)
                {
                    snd_hover();
                    godde.loaded_cfg._dat.sound_snd_vol+=1;
                }
                if(KLeft==1)
                {
                    snd_hover();
                    godde.loaded_cfg._dat.sound_snd_vol-=1;
                }
                if(godde.loaded_cfg._dat.sound_snd_vol>20)
                {
                    godde.loaded_cfg._dat.sound_snd_vol=20;
                }
                if(godde.loaded_cfg._dat.sound_snd_vol<0)
                {
                    godde.loaded_cfg._dat.sound_snd_vol=0;
                }
            }
            if(i_general==1)
            {
                if(KRight==1)
                {
                    snd_hover();
                    godde.loaded_cfg._dat.sound_vce_vol+=1;
                }
                if(KLeft==1)
                {
                    snd_hover();
                    godde.loaded_cfg._dat.sound_vce_vol-=1;
                }
                if(godde.loaded_cfg._dat.sound_vce_vol>20)
                {
                    godde.loaded_cfg._dat.sound_vce_vol=20;
                }
                if(godde.loaded_cfg._dat.sound_vce_vol<0)
                {
                    godde.loaded_cfg._dat.sound_vce_vol=0;
                }
            }
            if(i_general==2)
            {
                if(KRight==1)
                {
                    snd_hover();
                    godde.loaded_cfg._dat.sound_msc_vol+=1;
                }
                if(KLeft==1)
                {
                    snd_hover();
                    godde.loaded_cfg._dat.sound_msc_vol-=1;
                }
                if(godde.loaded_cfg._dat.sound_msc_vol>20)
                {
                    godde.loaded_cfg._dat.sound_msc_vol=20;
                }
                if(godde.loaded_cfg._dat.sound_msc_vol<0)
                {
                    godde.loaded_cfg._dat.sound_msc_vol=0;
                }
            }
            // Right always sets fullscreen on and left always sets it off; neither toggles.
            if(i_general==3)
            {
                if(KRight==1)
                {
                    snd_hover();
                    godde.loaded_cfg._dat.isfullscreen=true;
                }
                if(KLeft==1)
                {
                    snd_hover();
                    godde.loaded_cfg._dat.isfullscreen=false;
                }
            }
             // resolution_type is clamped to -2 to 2, and the label code below names each of those
             // values.
             if(i_general==4)
            {
                if(KRight==1)
                {
                    snd_hover();
                    godde.loaded_cfg._dat.resolution_type+=1;
                }
                if(KLeft==1)
                {
                    snd_hover();
                    godde.loaded_cfg._dat.resolution_type-=1;
                }
                if(godde.loaded_cfg._dat.resolution_type<-2)
                {
                    godde.loaded_cfg._dat.resolution_type=-2;
                }
                if(godde.loaded_cfg._dat.resolution_type>2)
                {
                    godde.loaded_cfg._dat.resolution_type=2;
                }
            }
            // Row 15 applies the display settings before leaving and resets the cursor to row 0
            // for the next visit.
            if(Kaccept==1)
            {
                if(i_general==13)
                {
                    snd_accept();
                    movesct(pSetting_Control);
                    return;
                }
                 if(i_general==14)
                {
                    snd_question();
                    movesct(pSetting_General_Resetcon);
                    return;
                }
                if(i_general==15)
                {
                    godde.SetResolution_and_Fullscreen();//環境設定を保存する
                    snd_cancel();
                    if(Menutype==0)
                    {
                        movesct(pPause);
                    }
                    if(Menutype==1)
                    {
                        movesct(pNone);
                    }
                    i_general=0;
                    return;
                }
            }
            // The +20 offset maps rows to Recttt[20] to Recttt[24] and Recttt[30] to Recttt[35],
            // so the gap in row numbers matches a gap in the target array.
            IdouCur(1,i_general+20);
            // texxx[1] lists the values one per line in row order, with one empty line between the
            // volumes and the fullscreen value.
            string snd=godde.loaded_cfg._dat.sound_snd_vol*5+"\n";
            string vce=godde.loaded_cfg._dat.sound_vce_vol*5+"\n";
            string msc=godde.loaded_cfg._dat.sound_msc_vol*5+"\n";
            string ful="ON"+"\n";
            // Defaults to the label for type 2 and is replaced for the values -2 to 1.
            string reso="1920*1080"+"\n";
            if(godde.loaded_cfg._dat.isfullscreen==false)
            {
                ful="OFF"+"\n";
            }
            if(godde.loaded_cfg._dat.resolution_type==-2)
            {
                reso="384*216(x1)"+"\n";
            }
            if(godde.loaded_cfg._dat.resolution_type==-1)
            {
                reso="768*432(x2)"+"\n";
            }
            if(godde.loaded_cfg._dat.resolution_type==0)
            {
                reso="1152*648(x3)"+"\n";
            }
            if(godde.loaded_cfg._dat.resolution_type==1)
            {
                reso="1280*720"+"\n";
            }
            if(godde.loaded_cfg._dat.resolution_type==2)
            {
                reso="1920*1080"+"\n";
            }
            texxx[1].text=snd+vce+msc+"\n"+ful+reso;
            string moji=string.Empty;
            if(i_general==0)
            {
                moji="効果音のボリュームを調整します";
            }
            if(i_general==1)
            {
                moji="ボイスのボリュームを調整します";
            }
            if(i_general==2)
            {
                moji="音楽のボリュームを調整します";
            }
            if(i_general==3)
            {
                moji="フルスクリーンの切り替えを行います";
            }
             if(i_general==4)
            {
                moji="表示解像度の切り替えを行います";
            }
            if(i_general==10)
            {
                moji="OFFにするとチュートリアルをスキップします";
            }
            if(i_general==11)
            {
                moji="OFFにするとカットシーンをスキップします";
            }
            if(i_general==12)
            {
                moji="OFFにすると戦闘中のセリフを無効にします";
            }
            if(i_general==13)
            {
                moji="入力関連の設定を行います";
            }
            if(i_general==14)
            {
                moji="このページの設定をデフォルトに戻します";
            }
            if(i_general==15)
            {
                moji="保存して戻ります";
            }
            texxx[0].text=moji;
        }
        if(sct==pSetting_Control)
        {
            // Shows objects 0 and 3. i_control is not reset here, so the cursor keeps its row
            // until the exit row resets it.
            if(incre==0)
            {
                TImeSTOP();
                wakegams(0);
                slpgams(1);
                slpgams(2);
                wakegams(3);
                slpgams(4);
                slpgams(5);
                incre+=1;
            }
            // Cancel leaves this page only when the cursor is below the bindings (index 8 or
            // more). On a binding row, cancel is presumably left to the key-binding calls below.
            if(Kcancel==1||Kmenu==1)
            {
                if(i_control>7)
                {
                    snd_cancel();
                    movesct(pSetting_General);
                    return;
                }
                
            }
            // Twelve rows, 0 to 11, wrapping at both ends.
            if(KDown==1)
            {
                snd_hover();
                i_control+=1;
                if(i_control==12)
                {
                    i_control=0;
                }
            }
            if(KUp==1)
            {
                snd_hover();
                i_control-=1;
                if(i_control==-1)
                {
                    i_control=11;
                }
            }
            // Binding rows 0 to 7 map to slots 0, 1, 2, 3, 4, 9, 7 and 8 of the config's key
            // arrays; the labels and the reset below use the same mapping. The numeric binding
            // call runs first, then the string one. A true result from either ends the frame here,
            // skipping the cursor and label updates.
            if(i_control>=0&&i_control<8)
            {
                switch (i_control)
                {
                    case 0:
                    if(godde.SetKeyzNum(0))
                    {
                        return;
                    }
                    break;
                    case 1:
                    if(godde.SetKeyzNum(1))
                    {
                        return;
                    }
                    break;
                    case 2:
                    if(godde.SetKeyzNum(2))
                    {
                        return;
                    }
                    break;
                    case 3:
                    if(godde.SetKeyzNum(3))
                    {
                        return;
                    }
                    break;
                    case 4:
                    if(godde.SetKeyzNum(4))
                    {
                        return;
                    }
                    break;
                    case 5:
                    if(godde.SetKeyzNum(9))
                    {
                        return;
                    }
                    break;
                    case 6:
                    if(godde.SetKeyzNum(7))
                    {
                        return;
                    }
                    break;
                    case 7:
                    if(godde.SetKeyzNum(8))
                    {
                        return;
                    }
                    break;
                }
                switch (i_control)
                {
                    case 0:
                    if(godde.SetKeyzStr(0))
                    {
                        return;
                    }
                    break;
                    case 1:
                    if(godde.SetKeyzStr(1))
                    {
                        return;
                    }
                    break;
                    case 2:
                    if(godde.SetKeyzStr(2))
                    {
                        return;
                    }
                    break;
                    case 3:
                    if(godde.SetKeyzStr(3))
                    {
                        return;
                    }
                    break;
                    case 4:
                    if(godde.SetKeyzStr(4))
                    {
                        return;
                    }
                    break;
                    case 5:
                    if(godde.SetKeyzStr(9))
                    {
                        return;
                    }
                    break;
                    case 6:
                    if(godde.SetKeyzStr(7))
                    {
                        return;
                    }
                    break;
                    case 7:
                    if(godde.SetKeyzStr(8))
                    {
                        return;
                    }
                    break;

                }

            }
            // Sensitivity uses the same 0 to 20 range and the same times-5 display as the volumes.
            if(i_control==9)
            {
                if(KRight==1)
                {
                    snd_hover();
                    godde.loaded_cfg._dat.Lever_Sensitivity+=1;
                }
                if(KLeft==1)
                {
                    snd_hover();
                    godde.loaded_cfg._dat.Lever_Sensitivity-=1;
                }
                if(godde.loaded_cfg._dat.Lever_Sensitivity>20)
                {
                    godde.loaded_cfg._dat.Lever_Sensitivity=20;
                }
                if(godde.loaded_cfg._dat.Lever_Sensitivity<0)
                {
                    godde.loaded_cfg._dat.Lever_Sensitivity=0;
                }
            }
            // Row 11 resets the cursor to row 0 before returning to general settings.
            if(Kaccept==1)
            {
                 if(i_control==10)
                {
                    snd_question();
                    movesct(pSetting_Control_Resetcon);
                    return;
                }
                if(i_control==11)
                {
                    snd_cancel();
                    movesct(pSetting_General);
                    i_control=0;
                    return;
                }
            }
            // Control rows use Recttt[40] to Recttt[51] with cursor 2.
            IdouCur(2,i_control+40);
            string a="X";string b="A";string c="B";string d="Y";string e="RT";string f="OPT";string g="A";string h="B";
            string ia="X";string ja="A";string ka="B";string la="Y";string ma="RT";string na="OPT";string oa="A";string pa="B";
            string sa="XB1";string ta="20";
            // texxx[3] gets the numeric bindings and texxx[4] the string bindings, both in row
            // order through the slot mapping above.
            a=godde.loaded_cfg._dat.keyznum[0].ToString();
            b=godde.loaded_cfg._dat.keyznum[1].ToString();
            c=godde.loaded_cfg._dat.keyznum[2].ToString();
            d=godde.loaded_cfg._dat.keyznum[3].ToString();
            e=godde.loaded_cfg._dat.keyznum[4].ToString();
            f=godde.loaded_cfg._dat.keyznum[9].ToString();
            g=godde.loaded_cfg._dat.keyznum[7].ToString();
            h=godde.loaded_cfg._dat.keyznum[8].ToString();
            ia=godde.loaded_cfg._dat.keyzstr[0].ToString();
            ja=godde.loaded_cfg._dat.keyzstr[1].ToString();
            ka=godde.loaded_cfg._dat.keyzstr[2].ToString();
            la=godde.loaded_cfg._dat.keyzstr[3].ToString();
            ma=godde.loaded_cfg._dat.keyzstr[4].ToString();
            na=godde.loaded_cfg._dat.keyzstr[9].ToString();
            oa=godde.loaded_cfg._dat.keyzstr[7].ToString();
            pa=godde.loaded_cfg._dat.keyzstr[8].ToString();
            ta=(godde.loaded_cfg._dat.Lever_Sensitivity*5).ToString();
            string tex=a+"\n"+b+"\n"+c+"\n"+d+"\n"+e+"\n"+f+"\n"+g+"\n"+h+"\n";
            texxx[3].text=tex;
            tex=ia+"\n"+ja+"\n"+ka+"\n"+la+"\n"+ma+"\n"+na+"\n"+oa+"\n"+pa+"\n";
            texxx[4].text=tex;
            // texxx[5] shows the fixed text in sa for row 8 and the sensitivity times 5 for row 9.
            tex=sa+"\n"+ta;
            texxx[5].text=tex;
            string moji=string.Empty;
            if(i_control==0)
            {
                moji="[攻撃]ボタンを設定します";
            }
            if(i_control==1)
            {
                moji="[ジャンプ]ボタンを設定します";
            }
            if(i_control==2)
            {
                moji="[ダッシュ]ボタンを設定します";
            }
            if(i_control==3)
            {
                moji="[武器切り替え]ボタンを設定します";
            }
            if(i_control==4)
            {
                moji="[狙い撃ち]ボタンを設定します";
            }
            if(i_control==5)
            {
                moji="[ポーズメニュー]ボタンを設定します";
            }
            if(i_control==6)
            {
                moji="[決定]ボタンを設定します";
            }
            if(i_control==7)
            {
                moji="[キャンセル]ボタンを設定します";
            }
            if(i_control==8)
            {
                moji="ジョイスティックの種類を設定します";
            }
            if(i_control==9)
            {
                moji="アナログスティックのしきい値を設定します";
            }
            if(i_control==10)
            {
                moji="このページの設定をデフォルトに戻します";
            }
            if(i_control==11)
            {
                moji="保存して戻ります";
            }
            texxx[0].text=moji;
        }
        // A shared yes/no confirm screen. backset is the section to return to on no or cancel, and
        // nextset is the section to go to on yes. Both resets go back to their own page.
        if(sct==pPause_Restartcon||sct==pPause_Quitcon||sct==pSetting_Control_Resetcon||sct==pSetting_General_Resetcon)
        {
            int nextset=pStart_;
            int backset=pStart_;
            if(sct==pPause_Restartcon)
            {
                backset=pPause;
                nextset=pProceed_ReChapter;
            }
            if(sct==pPause_Quitcon)
            {
                backset=pPause;
                nextset=pProceed_Quit;
            }
            if(sct==pSetting_General_Resetcon)
            {
                backset=pSetting_General;
                nextset=pSetting_General;
            }
            if(sct==pSetting_Control_Resetcon)
            {
                backset=pSetting_Control;
                nextset=pSetting_Control;
            }
            // Shows only object 5 and leaves the current page's objects visible underneath. Each
            // page's own setup hides object 5 again on return.
            if(incre==0)
            {
                TImeSTOP();
                wakegams(5);
                incre+=1;
            }
            // Left picks yes (0) and right picks no (1). i_Pause_con is not reset on entry, so the
            // last choice stays selected.
            if(KLeft==1)
            {
                snd_hover();
                i_Pause_con=0;
            }
            if(KRight==1)
            {
                snd_hover();
                i_Pause_con=1;
            }

            // Only cancel backs out here; the menu key has no effect on this screen.
            if(Kcancel==1)
            {
                snd_cancel();
                movesct(backset);
                return;
            }
            if(Kaccept==1)
            {
                // Yes on a reset writes the defaults into the loaded config and returns to the
                // same page, whose setup runs again. The general reset also applies the display
                // settings at once.
                if(i_Pause_con==0)
                {
                    snd_accept();
                    if(sct==pSetting_General_Resetcon)//環境設定を全リセットする
                    {
                        godde.loaded_cfg._dat.sound_snd_vol=16;
                        godde.loaded_cfg._dat.sound_vce_vol=16;
                        godde.loaded_cfg._dat.sound_msc_vol=12;
                        godde.loaded_cfg._dat.isfullscreen=false;
                        godde.loaded_cfg._dat.resolution_type=0;
                        godde.SetResolution_and_Fullscreen();
                    }
                    if(sct==pSetting_Control_Resetcon)//環境設定を全リセットする
                    {
                        godde.loaded_cfg._dat.keyznum[0]=2;
                        godde.loaded_cfg._dat.keyznum[1]=0;
                        godde.loaded_cfg._dat.keyznum[2]=1;
                        godde.loaded_cfg._dat.keyznum[3]=3;
                        godde.loaded_cfg._dat.keyznum[4]=4;
                        godde.loaded_cfg._dat.keyznum[9]=7;
                        godde.loaded_cfg._dat.keyznum[7]=0;
                        godde.loaded_cfg._dat.keyznum[8]=1;
                        godde.loaded_cfg._dat.keyzstr[0]="x";
                        godde.loaded_cfg._dat.keyzstr[1]="z";
                        godde.loaded_cfg._dat.keyzstr[2]="c";
                        godde.loaded_cfg._dat.keyzstr[3]="v";
                        godde.loaded_cfg._dat.keyzstr[4]="b";
                        godde.loaded_cfg._dat.keyzstr[9]="q";
                        godde.loaded_cfg._dat.keyzstr[7]="z";
                        godde.loaded_cfg._dat.keyzstr[8]="x";
                        // A value of 4 appears as 20 on the control page.
                        godde.loaded_cfg._dat.Lever_Sensitivity=4;
                    }
                    movesct(nextset);
                    return;
                }
                else if(i_Pause_con==1)
                {
                    snd_cancel();
                    movesct(backset);
                    return;
                }
            }
            // Recttt[90] and Recttt[91] are the yes and no targets for cursor 4.
            IdouCur(4,i_Pause_con+90);

        }
        if(sct==pProceed_Restart||sct==pProceed_ReChapter||sct==pProceed_Quit)
        {
            // Resumes time and hides every page before asking mainc to reload or leave; incre
            // limits that call to the section's first frame.
            if(incre==0)
            {
                TImeResume();
                slpgams(0);
                slpgams(1);
                slpgams(2);
                slpgams(3);
                slpgams(4);
                slpgams(5);
                if(sct==pProceed_Restart)
                {
                    mainc.Movelevel_RestartStage(false);
                }
                if(sct==pProceed_ReChapter)
                {
                    mainc.Movelevel_RestartStage(false);
                }
                if(sct==pProceed_Quit)
                {
                    mainc.Movelevel_ReturnToTitle();
                }
                
                  incre+=1;
            }
        }
    }

    /// <summary>
    /// Entry point for outside callers. It goes through movesct, so it switches only when grd is
    /// above 0, and the general page's setup stops time on the next frame.
    /// </summary>
    public void OpenSettingGeneral()
    {
        movesct(pSetting_General);
        snd_accept();
    }











    /// <summary>
    /// A Time.timeScale of 0 freezes scaled time and FixedUpdate but not Update, so the menu keeps
    /// running on unscaled time.
    /// </summary>
    void TImeSTOP()
    {
        Time.timeScale=0;
    }
    void TImeResume()
    {
        Time.timeScale=1f;
    }


 /// <summary>
 /// Menu sounds are indices into sndmg's list: 0 accept, 1 cancel, 2 hover and 3 question.
 /// </summary>
 void snd_accept()
    {
        sndmg.playsnd(0);
    }
 void snd_question()
    {
        sndmg.playsnd(3);
    }

 void snd_cancel()
    {
        sndmg.playsnd(1);
    }
 void snd_hover()
    {
        sndmg.playsnd(2);
    }
    void snd_configed()
    {
        sndmg.playsnd(10);
    }
    /// <summary>
    /// Snaps cursor cur onto the local position of row target i, but moves its x scale only halfway
    /// toward the target's on each call, so the width eases over frames. Going from 1.0 toward 2.0,
    /// it reads 1.5, then 1.75, then 1.875. Y and z scale are forced to 1.
    /// </summary>
    void IdouCur(int cur,int i)
    {
       float sa=Recttt[i].localScale.x-RCurs[cur].localScale.x;
        Vector3 dis=Recttt[i].localPosition-RCurs[cur].localPosition;
        RCurs[cur].localPosition=Recttt[i].localPosition;
        RCurs[cur].localScale= new Vector3(RCurs[cur].localScale.x+
        (sa*0.5f)
        ,1,1);
       
    }
}
