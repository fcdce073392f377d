/*
 * Shows a container after a delay with a fade-in and hides it with a fade-out that deactivates the
 * object once the fade ends; isScale mirrors the container on x.
 */
namespace App.View.Combat
{
  using App.Core.Effects;
  using App.Core.EventManager;
  using App.Core.GameObjectManager;
  using App.Core.TaskManager;
  using App.Data;
  using UnityEngine;

  public class DefectBox
  {
    GameObject _container;
    bool _isShow;
    Alpha _alpha;
    TaskExecutor _taskExecutor;

    public DefectBox(GameObject container, bool isScale)
    {
      _taskExecutor = new TaskExecutor();
      _container = container;
      GOManager.SetActive(_container, false);

      _alpha = new Alpha(_container);
      // Deactivating only after the fade-out completes lets Hide fade visibly instead of vanishing
      // at once.
      _alpha.OnFadeOut = () =>
      {
        GOManager.SetActive(_container, false);
      };

      if (_container == null)
        return;
      _container.transform.localScale = new Vector3((isScale) ? -1 : 1, _container.transform.localScale.y, _container.transform.localScale.z);
    }

    public void Show()
    {
      // Repeated Show calls do nothing until Hide runs, so only one delayed fade-in is queued per
      // show.
      if (_isShow)
        return;
      _isShow = true;

      _taskExecutor.Pause(40);
      _taskExecutor.AddInstantTask(new TaskAction(() =>
        {
          GOManager.SetActive(_container, true);
          _alpha.FadeIn(1, 10);
        })
      );
    }

    public void Hide()
    {
      if (!_isShow)
        return;

      _isShow = false;
      _alpha.FadeOut(0, 10);
    }
    public void Destruct()
    {
      _alpha.Destruct();
      _alpha = null;
      _taskExecutor.Destruct();
      _taskExecutor = null;
      _container = null;
    }
  }
}
