namespace OBVELIX.DataModel
{
    public class ActionGenParam1
    {
        public string type;
        public bool chk;

        /// <summary>
        /// p1 becomes type and p2 becomes chk, in that order.
        /// </summary>
        public ActionGenParam1(string p1, bool p2)
        {
            type = p1;
            chk = p2;
        }
    }
}
