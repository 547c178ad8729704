/*
 * Acts as one long-lived game object that survives scene loads and holds run state (score, lives,
 * stage flags), polled input and two saved settings files. Start removes duplicates, reads the
 * screen size, loads the achievement and config XML from the application data folder and applies
 * the saved resolution; quitting writes both files back. GetInput_Player turns keyboard, stick and
 * button state into per-key counters that other code reads: a positive count is the number of
 * polls held, and zero means released. Each Update adds play time and the launch count to the
 * achievement data, and getscore adds score and grants extra lives at score thresholds.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System;
using System.Xml.Serialization;
using System.Text;

public class ud_god : MonoBehaviour {

	public bool nowdebug;
	public int nowstage;
	public int nextstage;
	public int jikitype;
	public int itemcnt;

	/// <summary>
	/// Set only on the first surviving instance; dedupli uses it to tell the kept object from later
	/// copies.
	/// </summary>
	public bool imborn;

	public int deathcount;
	public int killcount;

	public float section_time_count;
	public int section_score;
	public int allscore;

	public long now_score;
	public long past_score;

	public int nowcredit = 2;

	public int nowlife = 1000;
	public int deflife = 1000;

	/// <summary>
	/// Points still needed before the next extra life; getscore counts it down and refills it from
	/// nextextend_second after each threshold is crossed.
	/// </summary>
	public long extendmade = 300000;
	public long nextextend_first = 300000;
	public long nextextend_second = 500000;

	public int now_frame;

	/// <summary>
	/// Stock of extra lives; getscore raises it by one per threshold, but not past 5.
	/// </summary>
	public int zanki = 2;

	/// <summary>
	/// Indexed 0 to 16 by GetDidPlayedStages; any other index throws.
	/// </summary>
	public bool[] DidPlayedStages = new bool[17];

	public int record_stage;
	public bool be_continued;
	public bool be_damaged;

	public int gameflowtype;

	public int didCheckpointPassed;
	public bool didIdied = false;

	public int bomb;
	public int powerup_level;

	public bool didclearshowed;
	public bool didherounlocked;

	public int gametype;
	public int nannidotype;
	public bool seihin_ba_n;

	public Camera ScenesMainCamera;

	public bool smafo;

	/// <summary>
	/// Held counters for the combined stick: positive while right (or up), negative while left (or
	/// down), zero inside the dead zone. The _MENU pair counts only when the direction falls in a
	/// 60-degree cone around an axis.
	/// </summary>
	public int keyRight_ALL;
	public int keyRight_MENU;
	public int KeyUp_ALL;
	public int KeyUp_MENU;
	public bool Joystick_Activated;

	public int keyz_R;

	public int key_decide;
	public int key_cancel;
	public int key_Menu;

	public int keyz;
	public int keyx;
	public int keyc;
	public int keyv;
	public int keyb;
	public int keyn;
	public int keym;
	public int key_RT;
	public int key_LT;

	public float LeverDir_float_ALL;
	public Vector3 LeverDir_key = Vector3.zero;
	public Vector3 LeverDir_D = Vector3.zero;
	public Vector3 LeverDir_P = Vector3.zero;
	public Vector3 LeverDir_ALL = Vector3.zero;
	public Vector3 LeverDir_R = Vector3.zero;

	public float leverdir_float_R;

	public int LeverL_Touched;
	public int LeverR_Touched;

	/// <summary>
	/// Number of polls still to skip; setnohannnou sets it and GetInput_Player counts it down at
	/// its start.
	/// </summary>
	public int Buttons_DontDetect;
	public int Mouse_Touched;

	public Vector3 mouseposition = Vector3.zero;
	public Vector3 mouseposition_percent = Vector3.zero;

	public Vector3 Mouseposition_On_ZequalZero = Vector3.zero;
	public Vector3 Mouseposition_On_ZequalZero_Hud = Vector3.zero;

	public float mouse_sensitive_project_baisuu = 1.0f;

	public Vector3 Gamen_Pixel_Size = new Vector3 (448, 252, 0.0f);
	public Vector3 Gamen_Screen_Size = new Vector3 (1280, 720, 0.0f);
	private float Gamen_Vary_Baisuu = 1.0f;

	public int joystick_LeftLever_Touched;
	public int joystick_RightLever_Touched;

	private Vector2 tmpAxis_Joy_LTRT_PS = Vector2.zero;
	private Vector2 tmpAxis_Joy_LTRT_XB = Vector2.zero;

	/// <summary>
	/// Guards the launch counter so it is raised and saved once per instance, on the first Update
	/// that counts play time.
	/// </summary>
	private bool kidousita;

	/// <summary>
	/// When false, FixedUpdate polls input, so the counters advance once per physics step; when
	/// true, nothing in this class polls input.
	/// </summary>
	public bool GetInput_on_Update_or_Fixed;
	public bool count_playtime = true;

	public int nowtekicnt;
	public bool AlreadyLoadedHero;

	private float mouse_sense = 1.0f;
	private Vector3 pastmousepoint = Vector3.zero;
	private Vector3 pastvirtmouseposition = Vector3.zero;

	public Configs loaded_cfg;
	public Achieves loaded_ach;

	/// <summary>
	/// Set in Start to Application.dataPath; every load and save path is built from it, so loading
	/// must come after that assignment.
	/// </summary>
	private string _FileLocation;
	public string _FileName;
	public string _FileName_ach;
	/// <summary>
	/// Last XML text read or written; stays null until a file is read or data is saved.
	/// </summary>
	private string str_data_cfg;
	private string str_data_ach;

	/// <summary>
	/// Set once count_thecredit adds a credit; nothing in this class clears it, so at most one
	/// credit is added per instance.
	/// </summary>
	private bool credit_fuetakana;


	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (gameObject);
		dedupli ();
		getgamensiz ();

		// The first extra life comes at nextextend_first; getscore uses nextextend_second for
		// every later one.
		extendmade = nextextend_first;

		_FileLocation = Application.dataPath; //Assets folder

		// Loading must come before SetResolution_and_Fullscreen, which reads the resolution and
		// fullscreen flag from loaded_cfg.
		lets_data_load_zenbu ();
		SetResolution_and_Fullscreen ();
	}

	/// <summary>
	/// Looks up Camera.main only while no camera is held, so a camera set in the inspector or found
	/// earlier is kept; a destroyed camera compares equal to null in Unity, so the next call looks
	/// it up again.
	/// </summary>
	void GetMainCamera()
	{
		if( ScenesMainCamera == null )
		{
			ScenesMainCamera = Camera.main;
		}
	}

	void OnApplicationQuit ()
	{
		lets_data_save_zenbu ();
	}

	/// <summary>
	/// Finds every object tagged "god" and destroys this one if any of them already has imborn set;
	/// otherwise this one becomes the kept instance. Each tagged object must carry a ud_god
	/// component, or GetComponent returns null and the check throws. Destroy is deferred to the end
	/// of the frame, so a duplicate still runs the rest of Start.
	/// </summary>
	void dedupli () {
		GameObject[] bros = GameObject.FindGameObjectsWithTag ("god");

		bool soreyo = false;
		for (int x = 0; x < bros.Length; x++) {
			if (bros [x].GetComponent<ud_god> ().imborn) {
				soreyo = true;
			}
		}

		if (soreyo) { Destroy (gameObject); }
		else { imborn = true; }
	}

	/// <summary>
	/// Polls all devices once and updates the shared counters. Arrow keys and stick axes are summed
	/// into LeverDir_ALL, so a key and a stick pushed the same way add up. setSense is the dead
	/// zone: with Lever_Sensitivity 4 it is 0.2, the left stick is zeroed below length 0.2, and a
	/// menu direction is read only when the summed vector's squared length exceeds 0.2. Each button
	/// counter grows by one per poll while its button or key is held and drops to 0 on release.
	/// </summary>
	public void GetInput_Player() {

		// With a skip count of 3, the first two calls only count down (3 to 2, then 2 to 1) and
		// return, and the third call reads input; the counters keep their last values while polls
		// are skipped.
		if ( Buttons_DontDetect > 0 ) { Buttons_DontDetect--; }
		if ( Buttons_DontDetect > 0 ) { return; }

		Vector2 tmpAxis_Key = Vector2.zero;
		Vector2 tmpAxis_Joy_L = Vector2.zero;

		Vector2 tmpAxis_Joy_corrctnum_PS = Vector2.zero;
		Vector2 tmpAxis_Joy_corrctnum_XB = Vector2.zero;

		// LeverL_hantentype sets axis inversion for the left stick only: 1 flips Y, 2 flips X, 3
		// flips both, and any other value flips neither.
		int wise_Y = 1;
		int wise_X = 1;
		if (loaded_cfg._dat.LeverL_hantentype == 1) { wise_Y = -1; }
		if (loaded_cfg._dat.LeverL_hantentype == 2) { wise_X = -1; }
		if (loaded_cfg._dat.LeverL_hantentype == 3) {
			wise_Y = -1;
			wise_X = -1;
		}

		tmpAxis_Key.x = Input.GetAxisRaw ("Horizontal");
		tmpAxis_Key.y = Input.GetAxisRaw ("Vertical");
		tmpAxis_Joy_L.x = Input.GetAxisRaw ("Horizontal_joy") * wise_X;
		tmpAxis_Joy_L.y = Input.GetAxisRaw ("Vertical_joy") * wise_Y;
		tmpAxis_Joy_corrctnum_PS.x = Input.GetAxisRaw ("yoko_PS");
		tmpAxis_Joy_corrctnum_PS.y = Input.GetAxisRaw ("tate_PS");
		tmpAxis_Joy_corrctnum_XB.x = Input.GetAxisRaw ("yoko_XB");
		tmpAxis_Joy_corrctnum_XB.y = Input.GetAxisRaw ("tate_XB");

		tmpAxis_Joy_LTRT_PS.x = Input.GetAxisRaw ("TriggerL");
		tmpAxis_Joy_LTRT_PS.y = Input.GetAxisRaw ("TriggerR");
		tmpAxis_Joy_LTRT_XB.x = Input.GetAxisRaw ("TriggerL_XB");
		tmpAxis_Joy_LTRT_XB.y = Input.GetAxisRaw ("TriggerR_XB");

		float setSense = loaded_cfg._dat.Lever_Sensitivity * 0.05f;

		float tmp_flt_Key = tmpAxis_Key.magnitude;
		float tmp_flt_Joy_L = tmpAxis_Joy_L.magnitude;

		if ( tmp_flt_Joy_L < setSense ) { tmpAxis_Joy_L = Vector2.zero; }

		Vector2 final_synthesize_vector = Vector2.zero;

		// Only the values 0 and 1 update the direction and the triggers; any other value leaves
		// LeverDir_ALL and the trigger counters as they were. A trigger counts as held while its
		// axis is above 0.1.
		if (loaded_cfg._dat.Joystick_IsXBOX == 0) {
			LeverDir_ALL = tmpAxis_Key + tmpAxis_Joy_L + tmpAxis_Joy_corrctnum_PS;
			if ( tmpAxis_Joy_LTRT_PS.x > 0.1f ) { key_LT++; }
			if ( tmpAxis_Joy_LTRT_PS.x <=0.1f ) { key_LT = 0; }
			if ( tmpAxis_Joy_LTRT_PS.y > 0.1f ) { key_RT++; }
			if ( tmpAxis_Joy_LTRT_PS.y <=0.1f ) { key_RT = 0; }
		}
		if (loaded_cfg._dat.Joystick_IsXBOX == 1) {
			LeverDir_ALL = tmpAxis_Key + tmpAxis_Joy_L + tmpAxis_Joy_corrctnum_XB;
			if ( tmpAxis_Joy_LTRT_XB.x > 0.1f ) { key_LT++; }
			if ( tmpAxis_Joy_LTRT_XB.x <=0.1f ) { key_LT = 0; }
			if ( tmpAxis_Joy_LTRT_XB.y > 0.1f ) { key_RT++; }
			if ( tmpAxis_Joy_LTRT_XB.y <=0.1f ) { key_RT = 0; }
		}

		final_synthesize_vector = LeverDir_ALL;

		// -1 means no menu direction. getZdir gives degrees counterclockwise from +X, and each
		// axis owns a cone of plus or minus 30 degrees: 0 right, 2 up, 4 left, 6 down. For
		// example, 100 degrees gives 2, while 45 degrees falls between cones and stays -1, which
		// clears both menu counters.
		int VirtualJoyStickDir = -1;
		if ( final_synthesize_vector.sqrMagnitude > setSense ) {
			float deg = getZdir (Vector3.zero, final_synthesize_vector);
			LeverDir_float_ALL = deg;
			float dist = 30.0f;
			if ( deg < dist || deg >(360 - dist) ) { VirtualJoyStickDir=0; }
			if ( deg < (180.0f+dist) && deg > (180.0f-dist) ) { VirtualJoyStickDir=4; }
			if ( deg < (90.0f+dist) && deg > (90.0f-dist) ) { VirtualJoyStickDir=2; }
			if ( deg < (270.0f+dist) && deg > (270.0f-dist) ) { VirtualJoyStickDir=6; }
		}

		// Reversing direction restarts the count: after three polls held right keyRight_ALL is 3,
		// and the first poll held left sets it to 0 and then -1.
		if ( final_synthesize_vector.x > setSense ) { if ( keyRight_ALL < 0 ) { keyRight_ALL = 0; } keyRight_ALL++; }
		if ( final_synthesize_vector.x < -setSense ) { if ( keyRight_ALL > 0 ) { keyRight_ALL = 0; } keyRight_ALL--; }
		if ( final_synthesize_vector.x >= -setSense && final_synthesize_vector.x <=  setSense ) { keyRight_ALL = 0; }
		if ( final_synthesize_vector.y > setSense ) { if ( KeyUp_ALL < 0 ) { KeyUp_ALL = 0; } KeyUp_ALL++; }
		if ( final_synthesize_vector.y < -setSense ) { if ( KeyUp_ALL > 0 ) { KeyUp_ALL = 0; } KeyUp_ALL--; }
		if ( final_synthesize_vector.y >= -setSense && final_synthesize_vector.y <= setSense ) { KeyUp_ALL = 0; }

		if ( VirtualJoyStickDir == 0 ) { keyRight_MENU = Mathf.Max (keyRight_MENU,0); keyRight_MENU++; }
		if ( VirtualJoyStickDir == 4 ) { keyRight_MENU = Mathf.Min (keyRight_MENU,0); keyRight_MENU--; }
		if ( VirtualJoyStickDir == 2 ) { KeyUp_MENU = Mathf.Max (KeyUp_MENU,0); KeyUp_MENU++; }
		if ( VirtualJoyStickDir == 6 ) { KeyUp_MENU = Mathf.Min (KeyUp_MENU,0); KeyUp_MENU--; }
		if ( VirtualJoyStickDir == -1 ) {
			KeyUp_MENU = 0;
			keyRight_MENU = 0;
		}

		// The slot number indexes keyznum and keyzstr, so both arrays need ten entries. A slot
		// counts as held if its joystick button ("Fire" plus its number) or its bound key name is
		// down.
		int use_key_num = 0;
		if ( Input.GetButton ("Fire"+loaded_cfg._dat.keyznum[use_key_num].ToString()) || Input.GetKey(loaded_cfg._dat.keyzstr[use_key_num]) ) { keyz++; }
		if ( (!Input.GetButton ("Fire"+loaded_cfg._dat.keyznum[use_key_num].ToString()) && !Input.GetKey(loaded_cfg._dat.keyzstr[use_key_num])) ) { keyz = 0; }

		use_key_num = 1;
		if ( Input.GetButton ("Fire"+loaded_cfg._dat.keyznum[use_key_num].ToString()) || Input.GetKey(loaded_cfg._dat.keyzstr[use_key_num]) ) { keyx++; }
		if ( (!Input.GetButton ("Fire"+loaded_cfg._dat.keyznum[use_key_num].ToString()) && !Input.GetKey(loaded_cfg._dat.keyzstr[use_key_num])) ) { keyx = 0; }

		use_key_num = 2;
		if ( Input.GetButton ("Fire"+loaded_cfg._dat.keyznum[use_key_num].ToString()) || Input.GetKey(loaded_cfg._dat.keyzstr[use_key_num]) ) { keyc++; }
		if ( (!Input.GetButton ("Fire"+loaded_cfg._dat.keyznum[use_key_num].ToString()) && !Input.GetKey(loaded_cfg._dat.keyzstr[use_key_num])) ) { keyc = 0; }

		use_key_num = 3;
		if ( Input.GetButton ("Fire"+loaded_cfg._dat.keyznum[use_key_num].ToString()) || Input.GetKey(loaded_cfg._dat.keyzstr[use_key_num]) ) { keyv++; }
		if ( (!Input.GetButton ("Fire"+loaded_cfg._dat.keyznum[use_key_num].ToString()) && !Input.GetKey(loaded_cfg._dat.keyzstr[use_key_num])) ) { keyv = 0; }

		use_key_num = 4;
		if ( Input.GetButton ("Fire"+loaded_cfg._dat.keyznum[use_key_num].ToString()) || Input.GetKey(loaded_cfg._dat.keyzstr[use_key_num]) ) { keyb++; }
		if ( (!Input.GetButton ("Fire"+loaded_cfg._dat.keyznum[use_key_num].ToString()) && !Input.GetKey(loaded_cfg._dat.keyzstr[use_key_num])) ) { keyb = 0; }

		use_key_num = 5;
		if ( Input.GetButton ("Fire"+loaded_cfg._dat.keyznum[use_key_num].ToString()) || Input.GetKey(loaded_cfg._dat.keyzstr[use_key_num]) ) { keyn++; }
		if ( (!Input.GetButton ("Fire"+loaded_cfg._dat.keyznum[use_key_num].ToString()) && !Input.GetKey(loaded_cfg._dat.keyzstr[use_key_num])) ) { keyn = 0; }

		use_key_num = 6;
		if ( Input.GetButton ("Fire"+loaded_cfg._dat.keyznum[use_key_num].ToString()) || Input.GetKey(loaded_cfg._dat.keyzstr[use_key_num]) ) { keym++; }
		if ( (!Input.GetButton ("Fire"+loaded_cfg._dat.keyznum[use_key_num].ToString()) && !Input.GetKey(loaded_cfg._dat.keyzstr[use_key_num])) ) { keym = 0; }

		// Slots 7 to 9 feed decide, cancel and menu; both reset layouts give them the same buttons
		// as slots 1, 2 and 6.
		use_key_num = 7;
		if ( Input.GetButton ("Fire"+loaded_cfg._dat.keyznum[use_key_num].ToString()) || Input.GetKey(loaded_cfg._dat.keyzstr[use_key_num]) ) { key_decide++; }
		if ( (!Input.GetButton ("Fire"+loaded_cfg._dat.keyznum[use_key_num].ToString()) && !Input.GetKey(loaded_cfg._dat.keyzstr[use_key_num])) ) { key_decide = 0; }

		use_key_num = 8;
		if ( Input.GetButton ("Fire"+loaded_cfg._dat.keyznum[use_key_num].ToString()) || Input.GetKey(loaded_cfg._dat.keyzstr[use_key_num]) ) { key_cancel++; }
		if ( (!Input.GetButton ("Fire"+loaded_cfg._dat.keyznum[use_key_num].ToString()) && !Input.GetKey(loaded_cfg._dat.keyzstr[use_key_num])) ) { key_cancel = 0; }

		use_key_num = 9;
		if ( Input.GetButton ("Fire"+loaded_cfg._dat.keyznum[use_key_num].ToString()) || Input.GetKey(loaded_cfg._dat.keyzstr[use_key_num]) ) { key_Menu++; }
		if ( (!Input.GetButton ("Fire"+loaded_cfg._dat.keyznum[use_key_num].ToString()) && !Input.GetKey(loaded_cfg._dat.keyzstr[use_key_num])) ) { key_Menu = 0; }

	}

	/// <summary>
	/// Returns the direction from me to you in degrees counterclockwise from +X, ignoring Z.
	/// Vector2.Angle only gives 0 to 180, so the Z of the cross product, which is the negative Y of
	/// the offset, picks the lower half: offset (0,-1) has angle 90 and Z 1, giving 270, while
	/// (0,1) stays 90.
	/// </summary>
	public float getZdir(Vector3 me,Vector3 you){
		Vector3 subPos = you - me;
		Vector2 gethoge = new Vector2 (subPos.x, subPos.y);
		Vector2 cont = new Vector2 (1, 0);
		float zret = Vector2.Angle (gethoge,cont);
		if (Vector3.Cross(gethoge, cont).z > 0)
		{
			zret = 360 - zret;
		}
		return zret;
	}

	/// <summary>
	/// Binds the key typed this frame to keyboard slot numbr and returns true, or returns false and
	/// changes nothing. Movement letters, arrow names, any active movement axis and anything that
	/// is not one printable character are refused first. The later list then accepts its letters
	/// and punctuation even while a movement axis is held. On success, input polling is skipped for
	/// the next two polls.
	/// </summary>
	public bool SetKeyzStr( int numbr = 0 ) {
		bool ret = false;
		if (Input.anyKeyDown) {
			bool gokiso = true;
			if ( Input.inputString == "w" ) { gokiso = false; }
			if ( Input.inputString == "a" ) { gokiso = false; }
			if ( Input.inputString == "s" ) { gokiso = false; }
			if ( Input.inputString == "d" ) { gokiso = false; }
			if ( Input.inputString == "right arrow" ) { gokiso = false; }
			if ( Input.inputString == "left arrow" ) { gokiso = false; }
			if ( Input.inputString == "up arrow" ) { gokiso = false; }
			if ( Input.inputString == "down arrow" ) { gokiso = false; }

			if ( Input.GetAxisRaw("Horizontal") != 0 ) { gokiso = false; }
			if ( Input.GetAxisRaw("Vertical") != 0 ) { gokiso = false; }
			// Keys that type no key name (Shift, function keys, Space, Enter) are refused too.
			if ( Input.inputString.Length != 1 || Input.inputString[0] <= ' ' ) { gokiso = false; }

			if ( Input.inputString == "q" ) { gokiso = true; }
			if ( Input.inputString == "e" ) { gokiso = true; }
			if ( Input.inputString == "r" ) { gokiso = true; }
			if ( Input.inputString == "t" ) { gokiso = true; }
			if ( Input.inputString == "y" ) { gokiso = true; }
			if ( Input.inputString == "u" ) { gokiso = true; }
			if ( Input.inputString == "i" ) { gokiso = true; }
			if ( Input.inputString == "o" ) { gokiso = true; }
			if ( Input.inputString == "p" ) { gokiso = true; }
			if ( Input.inputString == "f" ) { gokiso = true; }
			if ( Input.inputString == "g" ) { gokiso = true; }
			if ( Input.inputString == "h" ) { gokiso = true; }
			if ( Input.inputString == "j" ) { gokiso = true; }
			if ( Input.inputString == "k" ) { gokiso = true; }
			if ( Input.inputString == "l" ) { gokiso = true; }
			if ( Input.inputString == "z" ) { gokiso = true; }
			if ( Input.inputString == "x" ) { gokiso = true; }
			if ( Input.inputString == "c" ) { gokiso = true; }
			if ( Input.inputString == "v" ) { gokiso = true; }
			if ( Input.inputString == "b" ) { gokiso = true; }
			if ( Input.inputString == "n" ) { gokiso = true; }
			if ( Input.inputString == "m" ) { gokiso = true; }
			if ( Input.inputString == "," ) { gokiso = true; }
			if ( Input.inputString == "." ) { gokiso = true; }
			if ( Input.inputString == ";" ) { gokiso = true; }
			if ( Input.inputString == ":" ) { gokiso = true; }
			if ( Input.inputString == "@" ) { gokiso = true; }

			if ( gokiso ) {
				setnohannnou (3);
				loaded_cfg._dat.keyzstr [numbr] = Input.inputString;
				ret = true;
			}
		}

		return ret;
	}

	/// <summary>
	/// Binds the joystick button pressed this frame to slot numbr by scanning Fire0 to Fire15. If
	/// several buttons go down together, the highest number wins because later matches overwrite
	/// earlier ones. Returns false when none was pressed.
	/// </summary>
	public bool SetKeyzNum( int numbr = 0 ) {
		bool ret = false;

		int dekitearu = -1;
		for (int i = 0; i < 16; i++) {
			if ( Input.GetButtonDown( "Fire" + i.ToString() ) ) { dekitearu = i; }
		}
		if ( dekitearu > -1 ) {
			setnohannnou (3);
			loaded_cfg._dat.keyznum [numbr] = dekitearu;
			ret = true;
		}

		return ret;
	}

	/// <summary>
	/// The default of 4 skips three polls; see the countdown in GetInput_Player.
	/// </summary>
	public void setnohannnou(int fr = 4)
	{
		Buttons_DontDetect = fr;
	}

	/// <summary>
	/// Both reset layouts write the same button numbers and differ only in Joystick_IsXBOX, which
	/// chooses the stick and trigger axes GetInput_Player reads.
	/// </summary>
	private void setButtonReset_PS4() {
		loaded_cfg._dat.Joystick_IsXBOX = 0;
		loaded_cfg._dat.keyznum [0] = 2;
		loaded_cfg._dat.keyznum [1] = 0;
		loaded_cfg._dat.keyznum [2] = 1;
		loaded_cfg._dat.keyznum [3] = 3;
		loaded_cfg._dat.keyznum [4] = 4;
		loaded_cfg._dat.keyznum [5] = 5;
		loaded_cfg._dat.keyznum [6] = 6;
		loaded_cfg._dat.keyznum [7] = 0;
		loaded_cfg._dat.keyznum [8] = 1;
		loaded_cfg._dat.keyznum [9] = 6;
	}

	private void setButtonReset_XB() {
		loaded_cfg._dat.Joystick_IsXBOX = 1;
		loaded_cfg._dat.keyznum [0] = 2;
		loaded_cfg._dat.keyznum [1] = 0;
		loaded_cfg._dat.keyznum [2] = 1;
		loaded_cfg._dat.keyznum [3] = 3;
		loaded_cfg._dat.keyznum [4] = 4;
		loaded_cfg._dat.keyznum [5] = 5;
		loaded_cfg._dat.keyznum [6] = 6;
		loaded_cfg._dat.keyznum [7] = 0;
		loaded_cfg._dat.keyznum [8] = 1;
		loaded_cfg._dat.keyznum [9] = 6;
	}

	/// <summary>
	/// Mouse_Locktype 0 locks and hides the cursor, 1 frees and shows it, 2 frees and hides it;
	/// other values leave the cursor as it is.
	/// </summary>
	private void InitMouseLock()
	{
		if ( loaded_cfg._dat.Mouse_Locktype == 0 )
		{
			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;
		}
		if ( loaded_cfg._dat.Mouse_Locktype == 1 )
		{
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
		}
		if ( loaded_cfg._dat.Mouse_Locktype == 2 )
		{
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = false;
		}
	}

	/// <summary>
	/// Steps Mouse_Movetype and keeps it in 0 to 1, but chooses the lock mode from the unclamped
	/// value. Stepping up from 1 gives 2, so Movetype stays 1 with lock mode 2. Stepping down from
	/// 0 gives -1, which matches no branch and keeps the current lock mode. The lock mode is
	/// applied to the cursor at once.
	/// </summary>
	public void SetMouseMoveType ( bool prev = false ) {
		if ( !prev ) { loaded_cfg._dat.Mouse_Movetype++; }
		if ( prev ) { loaded_cfg._dat.Mouse_Movetype--; }
		int numer = loaded_cfg._dat.Mouse_Movetype;
		loaded_cfg._dat.Mouse_Movetype = Mathf.Clamp ( numer, 0, 1 );
		if ( numer == 0 ) {
			loaded_cfg._dat.Mouse_Locktype = 0;
		}
		if ( numer == 1 ) {
			loaded_cfg._dat.Mouse_Locktype = 2;
		}
		if ( numer == 2 ) {
			loaded_cfg._dat.Mouse_Locktype = 2;
		}
		InitMouseLock();
	}

	private void InitMouse() {
		
	}

	/// <summary>
	/// Stores the main camera's pixel size in Gamen_Pixel_Size on each call, and Update calls it
	/// every frame. Without a main camera it returns before assigning, so the previous value is
	/// kept.
	/// </summary>
	private void getgamensiz() {

		Vector3 get_screen_size = new Vector3( 640, 480, 0.0f );

		if (Camera.main == null) { return; }
		get_screen_size = new Vector3( Camera.main.pixelWidth, Camera.main.pixelHeight, 0.0f );

		Gamen_Pixel_Size = get_screen_size;
	}

	private void run() {

	}

	/// <summary>
	/// Clears per-run values and refills life from deflife; zanki, extendmade and the stage fields
	/// are left as they are.
	/// </summary>
	public void ResetHeroValues () {
		now_score = 0;
		now_frame = 0;
		nowlife = deflife;
		deathcount = 0;
		didCheckpointPassed = 0;
		didIdied = false;
	}

	// Update is called once per frame
	void Update () {
		GetMainCamera();

		// Play time counts only Update frames while count_playtime is set.
		if ( count_playtime ) {
			if ( !kidousita ) {
				kidousita = true;
				loaded_ach._dat.kidounum++;
				lets_data_save_ach ();
			}
			count_thetime ();
		}

		getgamensiz ();
	}

	/// <summary>
	/// resolution_type -2 to 2 picks a 16:9 size from 384x216 up to 1920x1080; for example, 1 gives
	/// 1280x720. Other values keep the current resolution. Fullscreen is then set separately, so it
	/// follows the setting even when no size matched.
	/// </summary>
	public void SetResolution_and_Fullscreen () {

		if (loaded_cfg._dat.resolution_type == -2) {
			Screen.SetResolution (384, 216, loaded_cfg._dat.isfullscreen);
		}

		if (loaded_cfg._dat.resolution_type == -1) {
			Screen.SetResolution (768, 432, loaded_cfg._dat.isfullscreen);
		}

		if (loaded_cfg._dat.resolution_type == 0) {
			Screen.SetResolution (1152, 648, loaded_cfg._dat.isfullscreen);
		}

		if (loaded_cfg._dat.resolution_type == 1) {
			Screen.SetResolution (1280, 720, loaded_cfg._dat.isfullscreen);
		}

		if (loaded_cfg._dat.resolution_type == 2) {
			Screen.SetResolution (1920, 1080, loaded_cfg._dat.isfullscreen);
		}

		if (loaded_cfg._dat.isfullscreen != Screen.fullScreen) {
			Screen.fullScreen = loaded_cfg._dat.isfullscreen;
		}

	}

	private void debugment() {
		if (Input.GetKeyDown (KeyCode.Alpha1)) {
			setButtonReset_PS4 ();
		}
		if (Input.GetKeyDown (KeyCode.Alpha2)) {
			setButtonReset_XB ();
		}

		if (Input.GetKeyDown (KeyCode.Alpha5)) {
			lets_data_save_zenbu ();
		}
		if (Input.GetKeyDown (KeyCode.Alpha7)) {
			lets_data_load_zenbu ();
		}
	}

	void FixedUpdate () {

		if ( !GetInput_on_Update_or_Fixed ) {
			GetInput_Player ();
		}

	}

	/// <summary>
	/// Adds sco to the score, subtracts it from extendmade, and returns true only when a life was
	/// actually added. Overshoot carries over: with 300000 left and sco 350000, extendmade goes to
	/// -50000, zanki rises if below 5, and the next target becomes 500000 - 50000 = 450000. At most
	/// one life is granted per call however large sco is, and crossing a threshold at 5 lives still
	/// resets the target.
	/// </summary>
	public bool getscore (long sco) {
		bool isextend = false;

		now_score += sco;
		long extendlostscore = extendmade - sco;
		extendmade -= sco;
		if ( extendlostscore <= 0 ) {
			if ( zanki < 5 ) {
				isextend = true;
				zanki++;
			}

			extendmade = nextextend_second;
			extendmade += extendlostscore;
		}

		return isextend;
	}

	public bool GetDidPlayedStages ( int i = 0 ) {
		bool di = false;

		if ( DidPlayedStages [i] ) {
			di = true;
		}

		return di;
	}

	/// <summary>
	/// Both save and load handle achievements before config.
	/// </summary>
	public void lets_data_save_zenbu () {
		lets_data_save_ach ();
		lets_data_save_cfg ();
	}

	public void lets_data_load_zenbu () {
		lets_data_load_ach ();
		lets_data_load_cfg ();
	}

	public void lets_data_save_cfg () {
		str_data_cfg = SerializeObject_cfg (loaded_cfg);
		CreateXML_cfg ();
	}

	/// <summary>
	/// If no file is found, str_data_cfg keeps whatever it held before, so text from an earlier
	/// read or save is deserialized again; if it is still null, loaded_cfg keeps its current
	/// object.
	/// </summary>
	public void lets_data_load_cfg () {
		LoadXML_cfg ();
		if ( str_data_cfg != null ) {
			loaded_cfg = (Configs)DeserializeObject_cfg (str_data_cfg);
		}
	}

	public void lets_data_save_ach () {
		str_data_ach = SerializeObject_ach (loaded_ach);
		CreateXML_ach ();
	}

	/// <summary>
	/// Follows the same rule as lets_data_load_cfg, using the achievement file and str_data_ach.
	/// </summary>
	public void lets_data_load_ach () {
		LoadXML_ach ();
		if ( str_data_ach != null ) {
			loaded_ach = (Achieves)DeserializeObject_ach (str_data_ach);
		}
	}

	/// <summary>
	/// Counts credit_increase_time down by frame time in seconds; when it drops below zero, a
	/// credit is added and the timer restarts at 1800.
	/// </summary>
	public void count_thecredit ( ) {
		loaded_ach._dat.credit_increase_time-= Time.deltaTime;
		if ( ( loaded_ach._dat.credit_increase_time < 0 ) && !credit_fuetakana ) {
			loaded_ach._dat.credit_increase_time = 1800;
			loaded_ach._dat.creditnum++;
			credit_fuetakana = true;
		}
	}

	/// <summary>
	/// Keeps a day, hour, minute and second clock in the achievement data. A full minute resets
	/// seconds to 0 instead of keeping the excess, so 59.99 plus 0.02 becomes 0 with the minute
	/// raised. Each larger unit rolls over at most once per call.
	/// </summary>
	public void count_thetime () {
		loaded_ach._dat.k_second += Time.deltaTime;
		if (loaded_ach._dat.k_second >= 60.0f) {
			loaded_ach._dat.k_second = 0.0f;
			loaded_ach._dat.k_minute++;
		}
		if (loaded_ach._dat.k_minute >= 60) {
			loaded_ach._dat.k_minute= 0;
			loaded_ach._dat.k_hour++;
		}
		if (loaded_ach._dat.k_hour >= 24) {
			loaded_ach._dat.k_hour= 0;
			loaded_ach._dat.k_day++;
		}
	}

	void OnGUI () {
	}

	public int pushranking () {
		int ret = 20;
		string kinjituu = System.DateTime.Now.Year.ToString() + "/" + System.DateTime.Now.Month.ToString() + "/" + System.DateTime.Now.Day.ToString() + "/" + System.DateTime.Now.Hour.ToString() + ":" + System.DateTime.Now.Minute.ToString();
		string tmp = "DAY " + (record_stage+1);
		if ( gametype == 0 && record_stage >= 7 ) { tmp = "ALL"; if (!be_damaged) { tmp = "NO MISS"; } }

		return ret;
	}

	private string UTF8ByteArrayToString(byte[] characters) {
		
		UTF8Encoding encoding = new UTF8Encoding();
		return encoding.GetString(characters);
		
	}

	private byte[] StringToUTF8ByteArray(string pXmlString) {
		
		UTF8Encoding encoding = new UTF8Encoding();
		return encoding.GetBytes(pXmlString);
		
	}

	/// <summary>
	/// Serializes the object as Configs to UTF-8 XML in memory and returns the decoded text; the
	/// cast back from BaseStream works because the writer was built on that MemoryStream.
	/// </summary>
	private string SerializeObject_cfg(object pObject) {
		
		MemoryStream memoryStream = new MemoryStream();
		XmlSerializer xs = new XmlSerializer(typeof(Configs));
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
		xs.Serialize(xmlTextWriter, pObject);
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		return UTF8ByteArrayToString(memoryStream.ToArray());
	}

	/// <summary>
	/// Parses XML text back into a Configs object; XmlSerializer throws InvalidOperationException
	/// on malformed text.
	/// </summary>
	private object DeserializeObject_cfg(string pXmlizedString) {
		
		XmlSerializer xs = new XmlSerializer(typeof(Configs));
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
		return xs.Deserialize(memoryStream);
	}


	/// <summary>
	/// Works like SerializeObject_cfg, for the Achieves type.
	/// </summary>
	private string SerializeObject_ach(object pObject) {
		
		MemoryStream memoryStream = new MemoryStream();
		XmlSerializer xs = new XmlSerializer(typeof(Achieves));
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
		xs.Serialize(xmlTextWriter, pObject);
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		return UTF8ByteArrayToString(memoryStream.ToArray());
	}

	private object DeserializeObject_ach(string pXmlizedString) {
		
		XmlSerializer xs = new XmlSerializer(typeof(Achieves));
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
		return xs.Deserialize(memoryStream);
	}

	/// <summary>
	/// Any existing file is deleted before it is recreated, so the file holds only the latest data.
	/// The path is joined with the platform's separator.
	/// </summary>
	private void CreateXML_cfg () {
		StreamWriter writer;
		FileInfo t = new FileInfo (Path.Combine(_FileLocation, _FileName));
		if(!t.Exists)
		{
			writer = t.CreateText();
		}
		else
		{
			t.Delete();
			writer = t.CreateText();
		}
		writer.Write(str_data_cfg);
		writer.Close();
		Debug.Log("File-cfg written.");
	}

	/// <summary>
	/// Reads the whole file as text when it exists; with no file, nothing changes.
	/// </summary>
	private void LoadXML_cfg () {
		FileInfo t = new FileInfo(Path.Combine(_FileLocation, _FileName));
		if(t.Exists)
		{
			StreamReader r = t.OpenText();
			string data = r.ReadToEnd();
			r.Close();
			str_data_cfg = data;
			Debug.Log ( "File-cfg Read" );
		}
	}

	/// <summary>
	/// Writes str_data_ach to the achievement file the same way CreateXML_cfg writes the config.
	/// </summary>
	private void CreateXML_ach () {
		StreamWriter writer;
		FileInfo t = new FileInfo (Path.Combine(_FileLocation, _FileName_ach));
		if(!t.Exists)
		{
			writer = t.CreateText();
		}
		else
		{
			t.Delete();
			writer = t.CreateText();
		}
		writer.Write(str_data_ach);
		writer.Close();
		Debug.Log("File-ach written.");
	}

	private void LoadXML_ach () {
		FileInfo t = new FileInfo(Path.Combine(_FileLocation, _FileName_ach));
		if(t.Exists)
		{
			StreamReader r = t.OpenText();
			string data = r.ReadToEnd();
			r.Close();
			str_data_ach = data;
			Debug.Log ( "File-ach Read" );
		}
	}
		
}
