namespace XBSEOTools
{
    public class checkAssociativePage : SEOTools
    {
        public checkAssociativePage(string lname, string laddress) : base(lname, laddress) {}
        /// <summary>
        /// Always returns an empty string, so callers get no result text from this check.
        /// </summary>
        public override string exec()
        {
           string lv_mystatus = "";
            return lv_mystatus;
        }
        public override string getStatus()
        {
            string lv_status = "";
            return lv_status;
        }
    }
}
