/*
 * Defines an SEOTools subclass whose exec and getStatus overrides both return an empty string.
 */
namespace XBSEOTools
{
    public class checkAssociativePage : SEOTools
    {
        /// <summary>
        /// Hands both arguments unchanged to the SEOTools constructor.
        /// </summary>
        public checkAssociativePage(string lname, string laddress) : base(lname, laddress) {}
        public override string exec()
        {
            return "";
        }
        public override string getStatus()
        {
            return "";
        }
    }
}
