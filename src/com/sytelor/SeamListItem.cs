namespace com.sytelor
{
    /// <summary>
    /// The grout colour chosen last for an area (PavingAreaScheme.LastSeam).
    /// </summary>
    public class SeamListItem : SeamColorItem
    {
    }
}
