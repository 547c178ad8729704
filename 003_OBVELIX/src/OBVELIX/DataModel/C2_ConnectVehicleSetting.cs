/*
 * Holds the connected vehicle type; getConnectVehicle casts it to a byte.
 */
namespace OBVELIX.DataModel
{
    /// <summary>
    /// C2 接続車両タイプ設定
    /// </summary>
    public class C2_ConnectVehicleSetting
    {
        public int ConnectVehicle { get; set; }

        public byte getConnectVehicle() { return (byte)ConnectVehicle; }
    }
}
