namespace XBSEOTools
{
    public class checkRedirect : SEOTools
    {
        private string _status;
        public checkRedirect(string lname, string laddress) : base(lname, laddress) {}
        public void check()
        {
            string lv_status = null;

            lv_status = "";
        }
        /// <summary>
        /// Nothing in this class assigns _status, so this always returns null rather than an empty
        /// string.
        /// </summary>
        public override string getStatus()
        {
            string lv_status = _status;
            return lv_status;
        }
    }
}
