using Assets.Scripts.Components.Elements;

namespace Assets.Scripts.Components.ClientTasks
{
    /// <summary>
    /// A task as the task list shows it.
    /// </summary>
    public class TaskItemModel
    {
        public string Id { get; set; }
        public string Info { get; set; }
        public int ValueActuel { get; set; }
        public int ValueMax { get; set; }
        public UiElement UiElement { get; set; }
    }
}
