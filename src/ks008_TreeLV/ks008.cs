namespace ks008_TreeLV
{
    public class ks008
    {
        /// <summary>
        /// The tree node a screen belongs to.
        /// </summary>
        public class TreeObject
        {
        }
    }
}
