/*
 * Turns a diagnostic bitmap payload into a list of diagnostic entries, each holding a code, a
 * kind, a display name and a small per-item counter. The code, kind and name come from a fixed
 * static table of 256 rows, one per code from 0 to 255. ParseDiagInfo walks the payload bit by
 * bit, numbering bits from 1, and builds one object per set bit through the public constructor.
 * That constructor looks the number up in infoTable, or falls back to kind None and the name
 * "未定義", and it always starts the counter ChangeTrace at 5. Callers lower the counter one step at
 * a time with ChangeTraceDecrease, which stops at 1, or set a whole list to 0 with
 * ChangeTraceListClear. The table is a static field, so it is built through the private
 * constructor at type initialization, before any public constructor call can read it.
 */
using System.Collections.Generic;

namespace OBVELIX.DataModel
{
	/// <summary>
	/// 診療エラー情報アイテム
	/// </summary>
	public class DiagInfo
	{
		/// <summary>
		/// Kind of a diagnostic entry. The numbers are explicit from 0 to 4, so adding or
		/// reordering members does not shift the existing values.
		/// </summary>
		public enum DiagKinds
		{
			/// <summary>
			/// None is 0, so it is the default value of the type. It is also the kind stored in
			/// table rows that have an empty name and the kind given to codes outside the table.
			/// </summary>
			None = 0,
			Info = 1,
			Caution = 2,
			Fault = 3,
			Error = 4
		}

		/// <summary>回路間診療コード</summary>
		public int DiagNo { get; }
		/// <summary>故障種別</summary>
		public DiagKinds DiagKind { get; }
		/// <summary>診療名称</summary>
		public string DiagName { get; }

		/// <summary>画面遷移トレース用変数</summary>
		public int ChangeTrace { get; set; }

		/// <summary>
		/// Starting value of the counter, assigned by the public constructor. This is an instance
		/// field with an initializer, not a constant, so every object carries its own copy. The
		/// initializer runs before any constructor body, so the public constructor always sees 5
		/// here.
		/// </summary>
		private int TRACE_MAX = 5;
		/// <summary>
		/// Floor for ChangeTraceDecrease. The counter is lowered only while it is above this value,
		/// so decrementing never takes it below 1. A value already at or below 1, such as 0 after
		/// ChangeTraceListClear, is left as it is.
		/// </summary>
		private int TRACE_MIN = 1;


		/// <summary>
		/// Builds one table row from explicit values and leaves ChangeTrace at its default of 0.
		/// The public constructor copies only the three read-only values out of a row and never
		/// hands out the row object itself, so that 0 does not reach parsed items.
		/// </summary>
		private DiagInfo(int code, DiagKinds kind, string name)
		{
			DiagNo = code;
			DiagKind = kind;
			DiagName = name;
		}

        /// <summary>
		/// QCanIDを指定してインスタンスを初期化する。 
		/// コンストラクタ
		/// </summary>
		/// <param name="code">QCAN Diag Number</param>
		public DiagInfo(int code)
		{
			// Codes 0 through 255 are found in the table, and each row sits at the index equal to
			// its own code, so the copied DiagNo equals code. For example, code 10 reads row 10
			// and gets kind Fault with that row's name. An in-range row whose kind is None keeps
			// its empty name and does not take the "未定義" fallback.
			if (code < infoTable.Length)
			{
				DiagNo = infoTable[code].DiagNo;
				DiagKind = infoTable[code].DiagKind;
				DiagName = infoTable[code].DiagName;
			}
			else
			{
				// Codes from 256 up keep their number but get kind None and the fixed name.
				// ParseDiagInfo produces such codes for the top bit of the 32nd byte and for every
				// bit after it.
				DiagNo = code;
				DiagKind = DiagKinds.None;
				DiagName = "未定義";
			}

			// Every object built through this constructor starts its counter at the maximum of 5,
			// whether or not its code was found in the table.
			ChangeTrace = TRACE_MAX;


        }

        /// <summary>
        /// TraceCounter を１減らす。
        /// </summary>
        public void ChangeTraceDecrease()
        {
            // Example: starting from 5, four calls give 4, 3, 2 and 1. A fifth call sees 1, which
            // is not above TRACE_MIN, so the value stays at 1.
            if (ChangeTrace > TRACE_MIN)
            {
                ChangeTrace--;
            }
        }

        /// <summary>
        /// Sets the counter of every item in the list to 0, which is below TRACE_MIN. Later
        /// ChangeTraceDecrease calls then leave those items at 0 until ChangeTrace is assigned
        /// again through its public setter. Only the items change, not the list, and a null list
        /// makes the foreach throw.
        /// </summary>
        public static void ChangeTraceListClear(List<DiagInfo> list)
        {
            foreach (DiagInfo item in list)
            {
                item.ChangeTrace = 0;
            }
        }

        /// <summary>
        /// ペイロードを個別エラー情報リストに変換して返す。
        /// </summary>
        public static List<DiagInfo> ParseDiagInfo(byte [] dat)
        {
            // Items are appended in ascending code order, one per set bit, so no code appears
            // twice in one result. An empty payload gives an empty list, and a null payload makes
            // the foreach throw.
            List<DiagInfo> diagnosEvent = new List<DiagInfo>();

            // Numbering starts at 1, not 0. Bit n of byte i, with n = 0 as the least significant
            // bit, maps to code 8*i + n + 1, so this method never produces table row 0.
            int qcanNo = 1;
            foreach (var v in dat)
            {
                // A zero byte has no set bits, so its eight codes are skipped in one step. Both
                // branches must advance qcanNo by exactly 8 for each byte, or every later code
                // would shift.
                if (v != 0)
                {
                    // Bits are read from least to most significant. Example: the payload {0x05,
                    // 0x00, 0x80} gives codes 1 and 3 from the first byte (bits 0 and 2). The
                    // second byte gives nothing and moves qcanNo from 9 to 17. The third byte
                    // gives code 24 from its bit 7.
                    for (int n = 0; n < 8; n++)
                    {
                        // Shifts the wanted bit down to position 0 and masks off the rest, so ans
                        // is 0 or 1.
                        byte ans = (byte)((v >> n) & 0x01);
                        if (ans == 1)
                        {
                            // Every set bit is added through the public constructor, even when its
                            // table row has kind None and an empty name. Each new item starts with
                            // ChangeTrace at 5.
                            diagnosEvent.Add(new DiagInfo(qcanNo));
                        }

                        // Advanced for every bit, set or clear, so the code stays in step with the
                        // bit position within the byte.
                        qcanNo++;
                    }
                }
                else
                {
                    qcanNo += 8;
                }
            }

            // The list is new on each call and holds newly built objects. Changing their counters
            // therefore does not touch the table or the items of earlier results.
            return diagnosEvent;
        }

        /// <summary>
		/// QCAN診療情報を初期化する。
		/// </summary>
		private static DiagInfo[] infoTable =
		{
			// 0    0x00  
			new DiagInfo( 0, DiagKinds.None , ""),

			// 1    0x01  
			new DiagInfo( 1, DiagKinds.Error , "地絡異常"),

			// 2    0x02  
			new DiagInfo( 2, DiagKinds.Error , "AC端子台温度異常"),

			// 3    0x03  
			new DiagInfo( 3, DiagKinds.Error , "DC端子台温度異常"),

			// 4    0x04
			new DiagInfo( 4, DiagKinds.None , ""),

			// 5    0x05  
			new DiagInfo( 5, DiagKinds.None , ""),

			// 6    0x06  
			new DiagInfo( 6, DiagKinds.Error , "電荷放電回路異常"),

			// 7    0x07  
			new DiagInfo( 7, DiagKinds.Error , "補助電源過電圧異常"),

			// 8    0x08
			new DiagInfo( 8, DiagKinds.None , ""),

			// 9    0x09  
			new DiagInfo( 9, DiagKinds.None , ""),

			// 10   0x0A  
			new DiagInfo( 10, DiagKinds.Fault , "QCAN通信異常"),

			// 11   0x0B  
			new DiagInfo( 11, DiagKinds.Fault , "非常停止"),

			// 12   0x0C  
			new DiagInfo( 12, DiagKinds.Error , "DC過電流異常"),

			// 13   0x0D  
			new DiagInfo( 13, DiagKinds.Fault , "DC過電圧異常"),

			// 14   0x0E  
			new DiagInfo( 14, DiagKinds.Fault , "DC低電圧異常"),

			// 15   0x0F  
			new DiagInfo( 15, DiagKinds.Fault , "車両充電電流超過"),

			// 16   0x10  
			new DiagInfo( 16, DiagKinds.Fault , "ブレーカートリップ"),

			// 17   0x11  
			new DiagInfo( 17, DiagKinds.Fault , "PCSエラー"),

			// 18   0x12  
			new DiagInfo( 18, DiagKinds.Fault , "PCS内部温度上昇警告（MCU）"),

			// 19   0x13  
			new DiagInfo( 19, DiagKinds.Fault , "PCS内部温度上昇警告（INV1）"),

			// 20   0x14  
			new DiagInfo( 20, DiagKinds.Fault , "PCS内部温度上昇警告（INV2）"),

			// 21   0x15  
			new DiagInfo( 21, DiagKinds.Fault , "PCS内部温度上昇警告（DCDC）"),

			// 22   0x16  
			new DiagInfo( 22, DiagKinds.Fault , "PCS内部温度上昇警告（チョッパ）"),

			// 23   0x17  
			new DiagInfo( 23, DiagKinds.Fault , "PCS CAN通信異常"),

			// 24   0x18  
			new DiagInfo( 24, DiagKinds.Fault , "PCSエラー通知確定"),

			// 25   0x19  
			new DiagInfo( 25, DiagKinds.Error , "充放電終了シーケンスタイムアウト"),

			// 26   0x1A  
			new DiagInfo( 26, DiagKinds.Fault , "充放電開始シーケンス途中の停電復電"),

			// 27   0x1B  
			new DiagInfo( 27, DiagKinds.Fault , "停電判定不一致"),

			// 28   0x1C  
			new DiagInfo( 28, DiagKinds.Fault , "PCS初期化失敗"),

			// 29   0x1D  
			new DiagInfo( 29, DiagKinds.Fault , "制御電源電圧警告"),

			// 30   0x1E  
			new DiagInfo( 30, DiagKinds.Info , "PCS過負荷"),

			// 31   0x1F  
			new DiagInfo( 31, DiagKinds.Info , "PCS出力抑制（温度）"),

			// 32   0x20  
			new DiagInfo( 32, DiagKinds.Info , "PCS出力抑制（系統電圧）"),

			// 33   0x21  
			new DiagInfo( 33, DiagKinds.Error , "FAN1異常"),

			// 34   0x22  
			new DiagInfo( 34, DiagKinds.Error , "FAN2異常"),

			// 35   0x23  
			new DiagInfo( 35, DiagKinds.Error , "FAN3-4異常"),

			// 36   0x24  
			new DiagInfo( 36, DiagKinds.Caution , "DC補助電源電圧警告"),

			// 37   0x25  
			new DiagInfo( 37, DiagKinds.Caution , "AC補助電源電圧警告"),

			// 38   0x26
			new DiagInfo( 38, DiagKinds.None , ""),

			// 39   0x27  
			new DiagInfo( 39, DiagKinds.Caution , "12V IN電圧警告"),

			// 40   0x28  
			new DiagInfo( 40, DiagKinds.Caution , "12V INリレー警告"),

			// 41   0x29  
			new DiagInfo( 41, DiagKinds.Caution , "充放電コネクタ電圧異常"),

			// 42   0x2A
			new DiagInfo( 42, DiagKinds.None , ""),

			// 43   0x2B  
			new DiagInfo( 43, DiagKinds.Error , "EEPROM読み込み異常"),

			// 44   0x2C
			new DiagInfo( 44, DiagKinds.None , ""),

			// 45   0x2D
			new DiagInfo( 45, DiagKinds.None , ""),

			// 46   0x2E
			new DiagInfo( 46, DiagKinds.None , ""),

			// 47  0x2F
			new DiagInfo( 47, DiagKinds.None , ""),

			// 48  0x30 
			new DiagInfo( 48, DiagKinds.Info , "U相過電流"),

			// 49  0x31 
			new DiagInfo( 49, DiagKinds.Info , "W相過電流"),

			// 50  0x32 
			new DiagInfo( 50, DiagKinds.Info , "IL1過電流"),

			// 51  0x33 
			new DiagInfo( 51, DiagKinds.Fault , "IL2過電流"),

			// 52  0x34 
			new DiagInfo( 52, DiagKinds.Fault , "瞬時DC過電流"),

			// 53  0x35 
			new DiagInfo( 53, DiagKinds.Fault , "PCS警告1"),

			// 54  0x36 
			new DiagInfo( 54, DiagKinds.Fault , "PCS警告2"),

			// 55  0x37 
			new DiagInfo( 55, DiagKinds.Fault , "PCS警告3"),

			// 56  0x38 
			new DiagInfo( 56, DiagKinds.Fault , "VL1L瞬時過電圧"),

			// 57  0x39 
			new DiagInfo( 57, DiagKinds.Fault , "VL1N瞬時過電圧"),

			// 58  0x3A 
			new DiagInfo( 58, DiagKinds.Fault , "VL2N瞬時過電圧"),

			// 59  0x3B 
			new DiagInfo( 59, DiagKinds.Fault , "系統U相瞬時過電圧"),

			// 60  0x3C 
			new DiagInfo( 60, DiagKinds.Fault , "系統W相瞬時過電圧"),

			// 61  0x3D 
			new DiagInfo( 61, DiagKinds.Fault , "DC瞬時過電圧"),

			// 62  0x3E 
			new DiagInfo( 62, DiagKinds.Fault , "VBat瞬時過電圧"),

			// 63  0x3F 
			new DiagInfo( 63, DiagKinds.Fault , "DCバス瞬時過電圧1"),

			// 64  0x40 
			new DiagInfo( 64, DiagKinds.Fault , "DCバス瞬時過電圧2"),

			// 65  0x41 
			new DiagInfo( 65, DiagKinds.Fault , "初期化警告1"),

			// 66  0x42 
			new DiagInfo( 66, DiagKinds.Fault , "初期化警告2"),

			// 67  0x43 
			new DiagInfo( 67, DiagKinds.Caution , "N相瞬時過電流"),

			// 68  0x44 
			new DiagInfo( 68, DiagKinds.Caution , "N相過電流"),

			// 69  0x45 
			new DiagInfo( 69, DiagKinds.Fault , "系統周波数低下"),

			// 70  0x46 
			new DiagInfo( 70, DiagKinds.Fault , "系統周波数上昇"),

			// 71  0x47 
			new DiagInfo( 71, DiagKinds.Fault , "直流分"),

			// 72  0x48 
			new DiagInfo( 72, DiagKinds.Fault , "DCバス低電圧"),

			// 73  0x49 
			new DiagInfo( 73, DiagKinds.Fault , "系統過電圧"),

			// 74  0x4A 
			new DiagInfo( 74, DiagKinds.Fault , "系統不足電圧"),

			// 75  0x4B 
			new DiagInfo( 75, DiagKinds.Fault , "DC瞬時低電圧"),

			// 76  0x4C 
			new DiagInfo( 76, DiagKinds.Fault , "DCバス過電圧1"),

			// 77  0x4D 
			new DiagInfo( 77, DiagKinds.Fault , "DCバス過電圧2"),

			// 78  0x4E 
			new DiagInfo( 78, DiagKinds.Fault , "DC過電圧異常"),

			// 79  0x4F
			new DiagInfo( 79, DiagKinds.None , ""),

			// 80  0x50 
			new DiagInfo( 80, DiagKinds.Fault , "DCバス低電圧2"),

			// 81  0x51 
			new DiagInfo( 81, DiagKinds.Fault , "瞬時不平衡過電圧"),

			// 82  0x52 
			new DiagInfo( 82, DiagKinds.Error , "AC電圧値乖離異常"),

			// 83  0x53 
			new DiagInfo( 83, DiagKinds.Error , "ACリレー異常"),

			// 84  0x54 
			new DiagInfo( 84, DiagKinds.Error , "連系リレー異常"),

			// 85  0x55 
			new DiagInfo( 85, DiagKinds.Error , "自立リレー異常"),

			// 86  0x56 
			new DiagInfo( 86, DiagKinds.Error , "DC電圧値乖離異常"),

			// 87  0x57 
			new DiagInfo( 87, DiagKinds.Error , "DCリレー異常"),

			// 88  0x58 
			new DiagInfo( 88, DiagKinds.Fault , "受動的単独運転"),

			// 89  0x59 
			new DiagInfo( 89, DiagKinds.Fault , "能動的単独運転"),

			// 90  0x5A 
			new DiagInfo( 90, DiagKinds.Fault , "AC過電流"),

			// 91  0x5B 
			new DiagInfo( 91, DiagKinds.Fault , "逆電力"),

			// 92  0x5C 
			new DiagInfo( 92, DiagKinds.Error , "DC突入防止ヒューズ異常"),

			// 93  0x5D 
			new DiagInfo( 93, DiagKinds.Error , "ACヒューズ異常"),

			// 94  0x5E 
			new DiagInfo( 94, DiagKinds.Error , "自立ヒューズ異常"),

			// 95  0x5F 
			new DiagInfo( 95, DiagKinds.Error , "DCバスヒューズ異常1"),

			// 96  0x60 
			new DiagInfo( 96, DiagKinds.Error , "DCヒューズ異常"),

			// 97  0x61 
			new DiagInfo( 97, DiagKinds.Error , "CT脱落"),

			// 98  0x62 
			new DiagInfo( 98, DiagKinds.Error , "CT誤取付"),

			// 99  0x63 
			new DiagInfo( 99, DiagKinds.Error , "効率異常"),

			// 100 0x64 
			new DiagInfo( 100, DiagKinds.Fault , "MCUエラー通知"),

			// 101 0x65 
			new DiagInfo( 101, DiagKinds.Fault , "非常停止"),

			// 102 0x66 
			new DiagInfo( 102, DiagKinds.Fault , "作動許可禁止警告"),

			// 103 0x67 
			new DiagInfo( 103, DiagKinds.Error , "系統配線誤接続"),

			// 104 0x68 
			new DiagInfo( 104, DiagKinds.Fault , "PCS CANバスオフ警告"),

			// 105 0x69 
			new DiagInfo( 105, DiagKinds.Fault , "シーケンスタイムアウト1"),

			// 106 0x6A 
			new DiagInfo( 106, DiagKinds.Fault , "シーケンスタイムアウト2"),

			// 107 0x6B 
			new DiagInfo( 107, DiagKinds.Fault , "シーケンスタイムアウト3"),

			// 108 0x6C 
			new DiagInfo( 108, DiagKinds.Error , "DC電圧センサ異常"),

			// 109 0x6D 
			new DiagInfo( 109, DiagKinds.Error , "AC電圧センサ異常"),

			// 110 0x6E 
			new DiagInfo( 110, DiagKinds.Fault , "シーケンスタイムアウト4"),

			// 111 0x6F
			new DiagInfo( 111, DiagKinds.None , ""),

			// 112 0x70 
			new DiagInfo( 112, DiagKinds.Fault , "突入過負荷警告"),

			// 113 0x71 
			new DiagInfo( 113, DiagKinds.Fault , "電力過負荷警告"),

			// 114 0x72 
			new DiagInfo( 114, DiagKinds.Error , "AC電流センサ異常"),

			// 115 0x73 
			new DiagInfo( 115, DiagKinds.Error , "DCバスセンサー異常"),

			// 116 0x74 
			new DiagInfo( 116, DiagKinds.Error , "DCバス過リップル異常"),

			// 117 0x75 
			new DiagInfo( 117, DiagKinds.Error , "DC電流センサ異常"),

			// 118 0x76 
			new DiagInfo( 118, DiagKinds.Fault , "シーケンス停止警告"),

			// 119 0x77 
			new DiagInfo( 119, DiagKinds.Fault , "Can指令値警告"),

			// 120 0x78 
			new DiagInfo( 120, DiagKinds.Error , "放電抵抗強制投入異常"),

			// 121 0x79 
			new DiagInfo( 121, DiagKinds.Error , "放電抵抗投入不可異常"),

			// 122 0x7A 
			new DiagInfo( 122, DiagKinds.Error , "放電不可異常"),

			// 123 0x7B 
			new DiagInfo( 123, DiagKinds.Fault , "負荷遮断検出"),

			// 124 0x7C 
			new DiagInfo( 124, DiagKinds.Fault , "系統電圧位相跳躍過大"),

			// 125 0x7D 
			new DiagInfo( 125, DiagKinds.Fault , "DC過電流"),

			// 126 0x7E
			new DiagInfo( 126, DiagKinds.None , ""),

			// 127 0x7F
			new DiagInfo( 127, DiagKinds.None , ""),

			// 128 0x80 
			new DiagInfo (128, DiagKinds.Fault, "AC瞬時過電流"),

			// 129 0x81 
			new DiagInfo (129, DiagKinds.Error, "AC瞬時過電流異常"),

			// 130 0x82 
			new DiagInfo (130, DiagKinds.Error, "IL2過電流異常"),

			// 131 0x83 
			new DiagInfo (131, DiagKinds.Error, "瞬時DC過電流異常"),

			// 132 0x84 
			new DiagInfo (132, DiagKinds.Error, "PCS異常1"),

			// 133 0x85 
			new DiagInfo (133, DiagKinds.Error, "PCS異常2"),

			// 134 0x86 
			new DiagInfo (134, DiagKinds.Error, "PCS異常3"),

			// 135 0x87 
			new DiagInfo (135, DiagKinds.Error, "VL1L2瞬時過電圧異常"),

			// 136 0x88 
			new DiagInfo (136, DiagKinds.Error, "VL1N瞬時過電圧異常"),

			// 137 0x89 
			new DiagInfo (137, DiagKinds.Error, "VL2N瞬時過電圧異常"),

			// 138 0x8A 
			new DiagInfo (138, DiagKinds.Error, "系統U相瞬時過電圧異常"),

			// 139 0x8B 
			new DiagInfo (139, DiagKinds.Error, "系統W相瞬時過電圧異常"),

			// 140 0x8C 
			new DiagInfo (140, DiagKinds.Error, "DC瞬時過電圧異常"),

			// 141 0x8D 
			new DiagInfo (141, DiagKinds.Error, "VBat瞬時過電圧異常"),

			// 142 0x8E 
			new DiagInfo (142, DiagKinds.Error, "DCバス瞬時過電圧異常1"),

			// 143 0x8F 
			new DiagInfo (143, DiagKinds.Error, "DCバス瞬時過電圧異常2"),

			// 144 0x90 
			new DiagInfo (144, DiagKinds.Error, "初期化異常1"),

			// 145 0x91 
			new DiagInfo (145, DiagKinds.Error, "初期化異常2"),

			// 146 0x92
			new DiagInfo (146, DiagKinds.None , ""),

			// 147 0x93
			new DiagInfo (147, DiagKinds.None , ""),

			// 148 0x94
			new DiagInfo( 148, DiagKinds.None , ""),

			// 149 0x95
			new DiagInfo( 149, DiagKinds.None , ""),

			// 150 0x96 
			new DiagInfo( 150, DiagKinds.Error , "直流分異常"),

			// 151 0x97 
			new DiagInfo( 151, DiagKinds.Error , "DCバス低電圧異常1"),

			// 152 0x98
			new DiagInfo( 152, DiagKinds.None , ""),

			// 153 0x99
			new DiagInfo( 153, DiagKinds.None , ""),

			// 154 0x9A 
			new DiagInfo( 154, DiagKinds.Error , "DC瞬時低電圧異常"),

			// 155 0x9B 
			new DiagInfo( 155, DiagKinds.Error , "DCバス過電圧異常1"),

			// 156 0x9C 
			new DiagInfo( 156, DiagKinds.Error , "DCバス過電圧異常2"),

			// 157 0x9D
			new DiagInfo( 157, DiagKinds.None , ""),

			// 158 0x9E
			new DiagInfo( 158, DiagKinds.None , ""),

			// 159 0x9F 
			new DiagInfo( 159, DiagKinds.Error , "DCバス低電圧異常2"),

			// 160 0xA0
			new DiagInfo( 160, DiagKinds.None , ""),

			// 161 0xA1
			new DiagInfo( 161, DiagKinds.None , ""),

			// 162 0xA2
			new DiagInfo( 162, DiagKinds.None , ""),

			// 163 0xA3
			new DiagInfo( 163, DiagKinds.None , ""),

			// 164 0xA4
			new DiagInfo( 164, DiagKinds.None , ""),

			// 165 0xA5
			new DiagInfo( 165, DiagKinds.None , ""),

			// 166 0xA6 
			new DiagInfo( 166, DiagKinds.Error , "逆電力異常"),

			// 167 0xA7
			new DiagInfo( 167, DiagKinds.None , ""),

			// 168 0xA8
			new DiagInfo( 168, DiagKinds.None , ""),

			// 169 0xA9
			new DiagInfo( 169, DiagKinds.None , ""),

			// 170 0xAA 
			new DiagInfo( 170, DiagKinds.Error , "シーケンスタイムアウト異常1"),

			// 171 0xAB 
			new DiagInfo( 171, DiagKinds.Error , "シーケンスタイムアウト異常2"),

			// 172 0xAC 
			new DiagInfo( 172, DiagKinds.Error , "シーケンスタイムアウト異常3"),

			// 173 0xAD 
			new DiagInfo( 173, DiagKinds.Error , "シーケンスタイムアウト異常4"),

			// 174 0xAE
			new DiagInfo( 174, DiagKinds.None , ""),

			// 175 0xAF
			new DiagInfo( 175, DiagKinds.None , ""),

			//176 0xB0
			new DiagInfo( 176, DiagKinds.None , ""),

			//177 0xB1
			new DiagInfo( 177, DiagKinds.None , ""),

			//178 0xB2
			new DiagInfo( 178, DiagKinds.None , ""),

			// 179 0xB3
			new DiagInfo( 179, DiagKinds.None , ""),

			// 180 0xB4
			new DiagInfo( 180, DiagKinds.None , ""),

			// 181 0xB5 
			new DiagInfo( 181, DiagKinds.Error , "シーケンス停止異常"),

			// 182 0xB6 
			new DiagInfo( 182, DiagKinds.Error , "Can指令値異常"),

			// 183 0xB7
			new DiagInfo( 183, DiagKinds.None , ""),

			// 184 0xB8
			new DiagInfo( 184, DiagKinds.None , ""),

			// 185 0xB9
			new DiagInfo( 185, DiagKinds.None , ""),

			// 186 0xBA
			new DiagInfo( 186, DiagKinds.None , ""),

			// 187 0xBB
			new DiagInfo( 187, DiagKinds.None , ""),

			// 188 0xBC 
			new DiagInfo( 188, DiagKinds.Fault , "DC電圧過変動警告"),

			// 189 0xBD
			new DiagInfo( 189, DiagKinds.None , ""),

			// 190 0xBE
			new DiagInfo( 190, DiagKinds.None , ""),

			// 191 0xBF
			new DiagInfo( 191, DiagKinds.None , ""),

			// 192 0xC0 
			new DiagInfo( 192, DiagKinds.Fault , "OFRStage1"),

			// 193 0xC1 
			new DiagInfo( 193, DiagKinds.Fault , "UFRStage1"),

			// 194 0xC2 
			new DiagInfo( 194, DiagKinds.Fault , "OVRStage1"),

			// 195 0xC3 
			new DiagInfo( 195, DiagKinds.Fault , "UVRStage1"),

			// 196 0xC4 
			new DiagInfo( 196, DiagKinds.Fault , "その他エラー"),

			// 197 0xC5 
			new DiagInfo( 197, DiagKinds.Fault , "RoCoF"),

			// 198 0xC6
			new DiagInfo( 198, DiagKinds.None , ""),

			// 199 0xC7
			new DiagInfo( 199, DiagKinds.None , ""),

			// 200 0xC8
			new DiagInfo( 200, DiagKinds.None , ""),

			// 201 0xC9
			new DiagInfo( 201, DiagKinds.None , ""),

			// 202 0xCA 
			new DiagInfo( 202, DiagKinds.Error , "DC電圧過変動異常"),

			// 203 0xCB
			new DiagInfo( 203, DiagKinds.None , ""),

			// 204 0xCC
			new DiagInfo( 204, DiagKinds.None , ""),

			// 205 0xCD
			new DiagInfo( 205, DiagKinds.None , ""),

			// 206 0xCE
			new DiagInfo( 206, DiagKinds.None , ""),

			// 207 0xCF
			new DiagInfo( 207, DiagKinds.None , ""),

			// 208 0xD0
			new DiagInfo( 208, DiagKinds.None , ""),

			// 209 0xD1
			new DiagInfo( 209, DiagKinds.None , ""),

			// 210 0xD2
			new DiagInfo( 210, DiagKinds.None , ""),

			// 211 0xD3
			new DiagInfo( 211, DiagKinds.None , ""),

			// 212 0xD4
			new DiagInfo( 212, DiagKinds.None , ""),

			// 213 0xD5
			new DiagInfo( 213, DiagKinds.None , ""),

			// 214 0xD6
			new DiagInfo( 214, DiagKinds.None , ""),

			// 215 0xD7
			new DiagInfo( 215, DiagKinds.None , ""),

			// 216 0xD8
			new DiagInfo( 216, DiagKinds.None , ""),

			// 217 0xD9
			new DiagInfo( 217, DiagKinds.None , ""),

			// 218 0xDA
			new DiagInfo( 218, DiagKinds.None , ""),

			// 219 0xDB
			new DiagInfo( 219, DiagKinds.None , ""),

			// 220 0xDC
			new DiagInfo( 220, DiagKinds.None , ""),

			// 221 0xDD
			new DiagInfo( 221, DiagKinds.None , ""),

			// 222 0xDE
			new DiagInfo( 222, DiagKinds.None , ""),

			// 223 0xDF
			new DiagInfo( 223, DiagKinds.None , ""),

			// 224 0xE0
			new DiagInfo( 224, DiagKinds.None , ""),

			// 225 0xE1
			new DiagInfo( 225, DiagKinds.None , ""),

			// 226 0xE2
			new DiagInfo( 226, DiagKinds.None , ""),

			// 227 0xE3
			new DiagInfo( 227, DiagKinds.None , ""),

			// 228 0xE4
			new DiagInfo( 228, DiagKinds.None , ""),

			// 229 0xE5
			new DiagInfo( 229, DiagKinds.None , ""),

			// 230 0xE6
			new DiagInfo( 230, DiagKinds.None , ""),

			// 231 0xE7
			new DiagInfo( 231, DiagKinds.None , ""),

			// 232 0xE8
			new DiagInfo( 232, DiagKinds.None , ""),

			// 233 0xE9
			new DiagInfo( 233, DiagKinds.None , ""),

			// 234 0xEA
			new DiagInfo( 234, DiagKinds.None , ""),

			// 235 0xEB
			new DiagInfo( 235, DiagKinds.None , ""),

			// 236 0xEC
			new DiagInfo( 236, DiagKinds.None , ""),

			// 237 0xED
			new DiagInfo( 237, DiagKinds.None , ""),

			// 238 0xEE
			new DiagInfo( 238, DiagKinds.None , ""),

			// 239 0xEF
			new DiagInfo( 239, DiagKinds.None , ""),

			// 240 0xF0
			new DiagInfo( 240, DiagKinds.None , ""),

			// 241 0xF1
			new DiagInfo( 241, DiagKinds.None , ""),

			// 242 0xF2
			new DiagInfo( 242, DiagKinds.None , ""),

			// 243 0xF3
			new DiagInfo( 243, DiagKinds.None , ""),

			// 244 0xF4
			new DiagInfo( 244, DiagKinds.None , ""),

			// 245 0xF5
			new DiagInfo( 245, DiagKinds.None , ""),

			// 246 0xF6
			new DiagInfo( 246, DiagKinds.None , ""),

			// 247 0xF7
			new DiagInfo( 247, DiagKinds.None , ""),

			// 248 0xF8
			new DiagInfo( 248, DiagKinds.None , ""),

			// 249 0xF9
			new DiagInfo( 249, DiagKinds.None , ""),

			// 250 0xFA
			new DiagInfo (250, DiagKinds.None, ""),

			// 251 0xFB
			new DiagInfo( 251, DiagKinds.None , ""),

			// 252 0xFC
			new DiagInfo( 252, DiagKinds.None , ""),

			// 253 0xFD
			new DiagInfo( 253, DiagKinds.None , ""),

			// 254 0xFE
			new DiagInfo( 254, DiagKinds.None , ""),

			// 255 0xFF
			new DiagInfo( 255, DiagKinds.None , ""),

		};
	}
}
