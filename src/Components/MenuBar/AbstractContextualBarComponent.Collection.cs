/*
 * The crossbar entries for categories, groups, home modules and multiple selection. Each entry
 * builds the coroutine of the matching helper on ValvatroController or ModulesComponent and starts
 * it through Run. When an action applies to one item, the entry passes Context.Source as a Button.
 * The cast uses as, so a source of another type reaches the helper as null. No entry waits for its
 * job, so the helper owns its dialogs and the reload that follows.
 */
using System;
using System.Collections;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Applications;
using Valvatro.Api.Common;
using Button = Valvatro.Api.Common.Button;

namespace Assets.Scripts.Components.MenuBar
{
    /// <summary>
    /// The crossbar entries that act on categories, groups, home modules and multi-selection.
    /// </summary>
    public abstract partial class AbstractContextualBarComponent
    {
        public void AddModule()
        {
            // Takes no source, since the module to add is chosen inside the coroutine.
            Run(ModulesComponent.Instance.AddModuleCoroutine());
        }

        public void CategoryToVideoTypeToggle()
        {
            // Toggles the category of the source button through the category helper.
            Run(ValvatroController.Instance.CategoryHelper.CategoryToVideoTypeCoroutine(Context.Source as Button));
        }

        public void CreateCategory()
        {
            Run(ValvatroController.Instance.CategoryHelper.CreateCategoryCoroutine());
        }

        public void DeleteCategory()
        {
            Run(ValvatroController.Instance.CategoryHelper.DeleteCategoryCoroutine(Context.Source as Button));
        }

        public void DeleteFromGroup()
        {
            // Removes the source button from its group through the group controller.
            Run(ValvatroController.Instance.GroupController.DeleteFromGroupCoroutine(Context.Source as Button));
        }

        public void DisableModule()
        {
            // Disables the source module; ModulesComponent then reselects the first remaining
            // module.
            Run(ModulesComponent.Instance.DisableModuleCoroutine(Context.Source as Button));
        }

        public void EditCategory()
        {
            Run(ValvatroController.Instance.CategoryHelper.EditCategoryCoroutine(Context.Source as Button));
        }

        public void EditCategoryLinks()
        {
            Run(ValvatroController.Instance.CategoryHelper.EditCategoryLinksCoroutine(Context.Source as Button));
        }

        public void MoveCategory()
        {
            Run(ValvatroController.Instance.CategoryHelper.MoveCategoryCoroutine(Context.Source as Button));
        }

        public void MoveModule()
        {
            // Moves the source module to a position chosen among the current modules.
            Run(ModulesComponent.Instance.MoveModuleCoroutine(Context.Source as Button));
        }

        public void MultipleAddForChildrenOperation()
        {
            // True sets the allowed-for-children flag on the multiple selection; the matching
            // remove entry passes false.
            Run(ValvatroController.Instance.MultipleSelectionHelper.SetAllowedForChildrenCoroutine(true));
        }

        public void MultipleAddToCategory()
        {
            Run(ValvatroController.Instance.CategoryHelper.MultipleAddToCategoryCoroutine(Context.Source as Button));
        }

        public void MultipleAddToGroup()
        {
            Run(ValvatroController.Instance.GroupController.MultipleAddToGroupCoroutine(Context.Source as Button));
        }

        public void MultipleRemoveForChildrenOperation()
        {
            Run(ValvatroController.Instance.MultipleSelectionHelper.SetAllowedForChildrenCoroutine(false));
        }

        public void MultipleRemoveFromCategory()
        {
            Run(ValvatroController.Instance.CategoryHelper.MultipleRemoveFromCategoryCoroutine(Context.Source as Button));
        }

        public void MultipleRemoveFromGroup()
        {
            Run(ValvatroController.Instance.GroupController.MultipleRemoveFromGroupCoroutine(Context.Source as Button));
        }

        public void MultipleSetStateAsSeenOperation()
        {
            // Marks the whole selection as seen; the unseen entry below passes SeenState.Unseen.
            Run(ValvatroController.Instance.MultipleSelectionHelper.SetStateCoroutine(SeenState.Seen));
        }

        public void MultipleSetStateAsUnseenOperation()
        {
            Run(ValvatroController.Instance.MultipleSelectionHelper.SetStateCoroutine(SeenState.Unseen));
        }

        public void ResetCategories()
        {
            // Takes no source, since the reset applies to all categories after a confirmation in
            // the helper.
            Run(ValvatroController.Instance.CategoryHelper.ResetCategoriesCoroutine());
        }

        public void ResetModules()
        {
            Run(ModulesComponent.Instance.ResetModulesCoroutine());
        }

        public void SelectShowcasedModule()
        {
            Run(ModulesComponent.Instance.SelectShowcasedModuleCoroutine());
        }

        public void UpdateGroup()
        {
            // Despite the entry's name, this renames the group of the source button.
            Run(ValvatroController.Instance.GroupController.RenameGroupCoroutine(Context.Source as Button));
        }

        /// <summary>
        /// The entries' jobs run on the application controller, which outlives the bar's items.
        /// </summary>
        private static void Run(IEnumerator job)
        {
            // Started on ValvatroController, because a coroutine on the bar would stop if the bar
            // were disabled or destroyed while its dialogs are open.
            ValvatroController.Instance.StartCoroutine(job);
        }
    }
}
