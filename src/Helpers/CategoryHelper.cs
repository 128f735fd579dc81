namespace Assets.Scripts.Helpers
{
    public class CategoryHelper
    {
    }
}
