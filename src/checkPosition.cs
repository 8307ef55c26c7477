namespace XBSEOTools
{
    /// <summary>
    /// classe pour le checkPositon
    /// </summary>
    public partial class checkPosition : SEOTools
    {
        //status de CheckPosition
        private string _status;
        //mot clé d'un site
        private string _keyword; 
        //position du site pour un mot clé
        private int _position;

        /// <summary>
        /// The address comes first here, unlike checkKeyword, where the keyword comes first.
        /// </summary>
        public checkPosition(string laddress, string lkeyword) : base("", laddress, -1)
        {
            _keyword = lkeyword;
        }

        public override string getStatus()
        {
            return _status;
        }
    }
}
