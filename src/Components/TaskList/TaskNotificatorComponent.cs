/*
 * Shows a single task list under this object. It lists the client tasks of ClientTasksController,
 * each with its progress and, when its element is a button, that button, followed by the server's
 * task ids as translated labels. Show creates the view once and starts PollServer, which reads the
 * server every second or on AskToRefresh. PollServer closes the view when no client task is left
 * and CheckDestroyModal, or IsRequiredTaskOver by default, accepts the server list. Update redraws
 * every frame, and entries whose key is no longer listed are removed; offline, the server list is
 * taken as empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components.ClientTasks;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Controllers;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.TaskList
{
    /// <summary>
    /// The task list view: the client tasks (ClientTasksController) with their progress and their
    /// button, then the server's tasks. It polls the server while it is open and closes once the
    /// tasks are over. A task's button takes the focus; Escape gives it back, the tasks going on.
    /// </summary>
    public class TaskNotificatorComponent : MonoBehaviour
    {
        private const float ServerPollSeconds = 1f;

        /// <summary>
        /// Set in Awake; with several instances, the last one awakened is kept.
        /// </summary>
        public static TaskNotificatorComponent Instance { get; private set; }

        /// <summary>
        /// Tells whether the modal task list may close.
        /// </summary>
        public Func<TaskListResult, bool> CheckDestroyModal { get; set; }

        private GameObject _view;
        private TaskListResult _serverTasks;
        private bool _isRefreshAsked;
        /// <summary>
        /// Keyed by the client task object or by the server task id, so an entry and its button
        /// survive redraws.
        /// </summary>
        private readonly Dictionary<object, GameObject> _entries = new Dictionary<object, GameObject>();

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Opens the list (or keeps it open) and hands back this view once the tasks are read.
        /// </summary>
        public IEnumerator Show(string collection, Action<TaskNotificatorComponent> onLoaded)
        {
            if (_view == null)
            {
                _view = new GameObject("TaskList");
                _view.transform.SetParent(transform);
                new GameObject("Title").transform.SetParent(_view.transform);
                _view.transform.GetChild(0).gameObject.AddComponent<Text>().text = LocalizationComponent.TranslateText("Task.Title");
                _view.AddComponent<ListView>();
                // Each new view starts with the default close rule and no server list, so a rule
                // set for an earlier list does not carry over.
                CheckDestroyModal = null;
                _serverTasks = null;
                StartCoroutine(PollServer());
            }

            // Runs on every call, even when the view already existed, so onLoaded sees fresh
            // server tasks.
            yield return ReadServerTasks();
            Draw();
            if (onLoaded != null) onLoaded(this);
        }

        public void AskToRefresh()
        {
            _isRefreshAsked = true;
        }

        /// <summary>
        /// The required tasks are over when the server answers and runs no task any more.
        /// </summary>
        public static bool IsRequiredTaskOver(TaskListResult taskList)
        {
            // A null result, an error code or any listed task keeps the list open. For example, an
            // answer with an empty or null TaskArrays and no error lets it close.
            return taskList != null && taskList.ErrorCode == ErrorCode.None && (taskList.TaskArrays == null || taskList.TaskArrays.Length == 0);
        }

        private void Update()
        {
            Draw();
        }

        private IEnumerator PollServer()
        {
            // The loop belongs to this view only; once Close sets _view to null, the loop ends.
            var view = _view;
            float nextPoll = Time.time + ServerPollSeconds;
            while (_view != null && _view == view)
            {
                if (_isRefreshAsked || Time.time >= nextPoll)
                {
                    _isRefreshAsked = false;
                    yield return ReadServerTasks();
                    nextPoll = Time.time + ServerPollSeconds;
                    // Reading the server spans frames, so the view may have closed in the
                    // meantime.
                    if (_view != view) yield break;
                    Draw();
                    var canClose = CheckDestroyModal ?? IsRequiredTaskOver;
                    if (ClientTasksController.Instance.Count == 0 && canClose(_serverTasks))
                    {
                        Close();
                        yield break;
                    }
                }
                // Waits one frame between checks.
                yield return null;
            }
        }

        private IEnumerator ReadServerTasks()
        {
            if (ValvatroBusiness.Instance.Configuration.IsOffline)
            {
                _serverTasks = new TaskListResult { TaskArrays = new TaskInfo[0] };
                yield break;
            }

            TaskListResult result = null;
            yield return ValvatroClient.GetTaskList(k => result = k);
            _serverTasks = result;
        }

        private void Draw()
        {
            if (_view == null) return;
            var shown = new List<object>();
            foreach (var task in ClientTasksController.Instance.Tasks)
            {
                var model = task.TaskItemModel;
                if (model == null) continue;
                shown.Add(task);
                var entry = GetEntry(task, model.UiElement);
                // For example, Info copy with ValueActuel 3 and ValueMax 10 shows copy 3/10; with
                // ValueMax 0 only Info is shown.
                entry.GetComponent<Text>().text = model.ValueMax > 0
                    ? model.Info + " " + model.ValueActuel + "/" + model.ValueMax
                    : model.Info;
                // The task button is the entry's first child, and its visibility follows the
                // element's IsVisible on every frame.
                if (model.UiElement != null && model.UiElement.IsVisible != null && entry.transform.childCount > 0)
                {
                    entry.transform.GetChild(0).gameObject.SetActive(model.UiElement.IsVisible());
                }
            }

            if (_serverTasks != null && _serverTasks.TaskArrays != null)
            {
                foreach (var serverTask in _serverTasks.TaskArrays)
                {
                    shown.Add(serverTask.Id);
                    GetEntry(serverTask.Id, null).GetComponent<Text>().text = LocalizationComponent.TranslateText("Task." + serverTask.Id);
                }
            }

            // ToList copies the keys so entries can be removed from the dictionary while looping.
            foreach (var gone in _entries.Keys.Where(k => !shown.Contains(k)).ToList())
            {
                Destroy(_entries[gone]);
                _entries.Remove(gone);
            }
        }

        private GameObject GetEntry(object key, Elements.UiElement uiElement)
        {
            GameObject entry;
            // An existing entry is returned as it is; the button is only built together with a new
            // entry.
            if (_entries.TryGetValue(key, out entry)) return entry;

            entry = new GameObject("Task");
            entry.transform.SetParent(_view.transform);
            entry.AddComponent<Text>();
            _entries.Add(key, entry);
            if (uiElement != null && uiElement.Type == Elements.UiElementTypes.Button)
            {
                var buttonObject = new GameObject("TaskButton");
                buttonObject.transform.SetParent(entry.transform);
                buttonObject.AddComponent<Text>().text = uiElement.Caption;
                buttonObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                {
                    if (uiElement.OnClickAction != null) uiElement.OnClickAction();
                    // Asking for a refresh makes the next poll read the server at once instead of
                    // waiting for the next second.
                    AskToRefresh();
                });
                // A task with a button takes the focus when its entry first appears.
                _view.GetComponent<ViewComponent>().FocusIn();
            }
            return entry;
        }

        private void Close()
        {
            // The list's view, destroyed, gives the focus back when it has it.
            _entries.Clear();
            // Destroying the view also destroys the entries under it, which is why the map is
            // simply cleared.
            Destroy(_view);
            _view = null;
        }

        /// <summary>
        /// Escape on the list: the focus goes back to where it was when the list took it.
        /// </summary>
        private class ListView : ViewComponent, ICancelHandler
        {
            public void OnCancel(BaseEventData eventData)
            {
                FocusOut();
            }
        }
    }
}
