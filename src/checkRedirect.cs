namespace XBSEOTools
{
    public class checkRedirect : SEOTools
    {
        private string _status;
        public checkRedirect(string lname, string laddress) : base(lname, laddress) {}
        /// <summary>
        /// demander l'adresse sans www. et voir si elle redirige en 301 vers l'adresse avec www.
        /// </summary>
        public void check()
        {
            string lv_status = null;
            int lv_code = 0;

            lv_status = "";
            getAddress(prefixAddress);
            setCurl(getAddress(1));
            getCurl(out lv_code);
            if (lv_code == 301 && getRedirect() == getAddress(2))
                lv_status = "Redirection permanente (301) de " + getAddress(1) + " vers " + getAddress(2) + " : OK";
            else
                lv_status = "Pas de redirection permanente de " + getAddress(1) + " vers " + getAddress(2) + " (code " + lv_code + ")";
            _status = lv_status;
        }
        public override string exec()
        {
            check();
            return _status;
        }
        public override string getStatus()
        {
            string lv_status = _status;
            return lv_status;
        }
    }
}
