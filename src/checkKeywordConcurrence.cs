namespace XBSEOTools
{
    public partial class checkKeywordConcurrence : SEOTools
    {
        private string keyword;
        public override string getStatus()
        {
            // Always empty.
            string status = "";
            return status;
        }
    }
}
