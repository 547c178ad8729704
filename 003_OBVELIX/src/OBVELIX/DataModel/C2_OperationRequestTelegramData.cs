/*
 * Carries a single integer operation request code, without deriving from BaseData.
 */
namespace OBVELIX.DataModel
{
	public class C2_OperationRequestTelegramData
	{
		public int OperationRequest { get; set; }
	}
}
