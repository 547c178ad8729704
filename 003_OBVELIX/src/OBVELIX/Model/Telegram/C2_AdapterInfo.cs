/*
 * Holds one adapter found by search or connection check: its address, instance codes and
 * identification strings.
 */
namespace OBVELIX.Model.Telegram
{
    /// <summary>
    /// 検索・接続確認で見つかったアダプタ（V2H）の情報
    /// </summary>
    public class C2_AdapterInfo
    {
        public string ip_address;
        public byte seoj_instancecode;
        public byte deoj_instancecode;
        public string maker_code;
        public string product_code;
        public string serial_number;
    }
}
