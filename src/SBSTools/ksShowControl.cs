namespace SBSTools
{
    /// <summary>
    /// How a child screen asks its owner to show or close it.
    /// </summary>
    public enum ksShowControl
    {
        Modal_Left
    }
}
