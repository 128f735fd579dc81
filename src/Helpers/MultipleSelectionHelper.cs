namespace Assets.Scripts.Helpers
{
    public class MultipleSelectionHelper
    {
    }
}
