namespace OBVELIX.DataModel
{
    public class ActionGenParam1
    {
        public string type;
        public bool chk;

        /// <summary>
        /// The first argument becomes type and the second chk, in that order.
        /// </summary>
        public ActionGenParam1(string type, bool chk)
        {
            this.type = type;
            this.chk = chk;
        }
    }
}
