/*
 * Holds the plug-holder button-disable value; getButtonDis casts it to a telegram byte.
 */
namespace OBVELIX.DataModel
{
    /// <summary>
    /// C2 プラグホルダ ボタン無効設定（0～6、IDS_C2_DETAILTXT_DISKEY_SENTENCE_n）
    /// </summary>
    public class C2_ButtonDisSetting
    {
        public int ButtonDis { get; set; }

        public byte getButtonDis() { return (byte)ButtonDis; }
    }
}
