using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Serializable container for player settings; the values live in _dat.
/// </summary>
[System.Serializable]
public class Configs {
	public ConfigData_moto _dat;
    [System.Serializable]
	public class ConfigData_moto {
        public bool first_sousa_confirmed;
        public int language_type;
		public bool isfullscreen;
		public int resolution_type;
		public int LeverL_hantentype;
		public int LeverR_hantentype;
		public int Joystick_IsXBOX;
        public int Mouse_Movetype;
        public int Mouse_Locktype;
        public bool bosscutin = true;
        public bool no_continue_enabled;

		/// <summary>
		/// keyznum and keyzstr are parallel ten-entry arrays (slots 0-9 of ud_god.GetInput_Player;
		/// 7 decide, 8 cancel, 9 menu), so index i of one pairs with index i of the other.
		/// </summary>
		public int[] keyznum = new int[]{0,1,2,3,4,5,6,0,1,7};
		public string[] keyzstr = new string[]{"z","x","escape","v","b","n","m","z","x","q"};
		public int Lever_Sensitivity = 16;
		public int Mouse_Sensitivity = 16;
		/// <summary>
		/// Volumes run from 0 upward; ud_sound multiplies them by 0.05, so the default of 10 gives
		/// half of the clip's own volume.
		/// </summary>
		public int sound_msc_vol = 10;
		public int sound_snd_vol = 10;
		public int sound_vce_vol = 10;
		public int camera_shake_strength = 10;
	}
}
