/*
 * Declares an orientation hold switch that returns a ManualRotationTypes value, which has one
 * member.
 */
namespace OBVELIX.Interface
{
    public enum ManualRotationTypes
    {
        ManualRotationTypesPortrait,
    }

    public interface IOrientationControl
    {
        ManualRotationTypes setOrientationHold(bool hold);
    }
}
