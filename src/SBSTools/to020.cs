namespace SBSTools
{
    public static class to020
    {
        /// <summary>
        /// The one global collection, created once and shared by every form.
        /// </summary>
        public static readonly Microsoft.VisualBasic.Collection GCL_Vars = new Microsoft.VisualBasic.Collection();
    }
}
