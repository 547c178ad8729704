/*
 * An empty base class with only a parameterless constructor, which BuilderUnitInfoData extends.
 */
namespace OBVELIX.DataModel
{
    public class BaseData
    {
        public BaseData() { }
    }
}
