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
            int code = 0;

            // ôte le www. de l'adresse
            getAddress(prefixAddress);
            setCurl(getAddress(1));
            getCurl(out code);
            if (code == 301 && getRedirect() == getAddress(2))
                _status = "Redirection permanente (301) de " + getAddress(1) + " vers " + getAddress(2) + " : OK";
            else
                _status = "Pas de redirection permanente de " + getAddress(1) + " vers " + getAddress(2) + " (code " + code + ")";
        }
        public override string exec()
        {
            check();
            return _status;
        }
        public override string getStatus()
        {
            return _status;
        }
    }
}
