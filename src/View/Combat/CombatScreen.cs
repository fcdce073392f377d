/*
 * Runs one combat on this screen. InitChilds builds the panel, result and completion views through
 * a paced task queue. Show with a MissionData then starts a scripted sequence on that same queue:
 * it requests the combat from the server, loads the panel, builds and loads both teams, subscribes
 * to server status events and starts the teams. The team controller calls back into
 * ShowResultCombat, which appends the ending steps to the same queue: report the outcome, wait for
 * the server's finish or unexpected-finish event, then show the result view or leave the scene.
 * Because every stage shares _loadManager, steps run in the order queued.
 */
namespace App.View.Combat
{
  using App.Controller.Audio;
  using App.Controller.Combat;
  using App.Controller.Locations;
  using App.Controller.Quests;
  using App.Controller.User;
  using App.Core;
  using App.Core.EventManager;
  using App.Core.TaskManager;
  using App.Data;
  using App.View.Combat.Result;
  using App.View.Screens;
  using DevTools.DebugConsole;
  using static App.View.Gui;
  using System;
  using UnityEngine;

  public class CombatScreen : ScreenComponent
  {
    MissionData _missionData;
    CombatStatusData _combatStatus;
    CombatPanel _combatPanel = new CombatPanel();
    TeamControll _teamControll;
    /// <summary>
    /// The one task queue for child creation, the start sequence and the ending sequence; Pause
    /// calls space the steps out, and TaskFunction steps are given checks such as
    /// IsCompleteServerRequest that this screen uses as wait points.
    /// </summary>
    TaskExecutor _loadManager;
    /// <summary>
    /// Set by StartCombat and cleared only by StopCombat; while it is true, further StartCombat
    /// calls return immediately.
    /// </summary>
    bool _isStart;
    bool _completeLoad;
    bool _completeServerRequest;
    bool _unexpectedFinishCombat;
    CombatRequestData _combatRequest;
    CombatResult _combatResult = new CombatResult();
    CombatComplete _combatComplete = new CombatComplete();
    /// <summary>
    /// Becomes true as the last queued step of InitChilds, after all three child views exist;
    /// StartCombat refuses to run until then.
    /// </summary>
    bool _isLoad;
    int _counter;

    public CombatScreen()
      : base(string.Empty, 800)
    {
    }

    /// <summary>
    /// Static, so it is shared across instances; it is reset when the start sequence finishes
    /// loading, and ShowResultCombat measures the fight's length from it.
    /// </summary>
    static DateTime _startDate = DateTime.Now;
    /// <summary>
    /// Reset to false at the start of every combat.
    /// </summary>
    public static bool IsSurrender = false;

    public override void PreInit()
    {
      SetBundlPrefab("gui", "CombatContainer");
    }

    /// <summary>
    /// Child views are created one per queued step with pauses between them, and the z-indices 50,
    /// -210 and -230 give the combat panel the highest of the three.
    /// </summary>
    protected override void InitChilds()
    {
      _isLoad = false;
      _loadManager = new TaskExecutor();
      _loadManager.Pause(2);
      _loadManager.AddInstantTask(new TaskAction(() => { _combatPanel.Init(0); _combatPanel.SetParent(_clip); _combatPanel.SetZIndex(50); }));//50
      _loadManager.Pause(2);
      _loadManager.AddInstantTask(new TaskAction(() => { _combatResult.Init(0); _combatResult.SetParent(_clip); _combatResult.SetZIndex(-210); }));//-210
      _loadManager.Pause(2);
      _loadManager.AddInstantTask(new TaskAction(() => { _combatComplete.Init(0); _combatComplete.SetParent(_clip); _combatComplete.SetZIndex(-230); }));//-230
      _loadManager.AddInstantTask(new TaskAction(() => { _isLoad = true; }));
    }

    protected override void DestructChilds()
    {
      _loadManager.Destruct();
      _loadManager = null;

      _combatResult.Destruct();
      _combatComplete.Destruct();
      _combatPanel.Destruct();
      // Cleared so that StartCombat waits for a fresh InitChilds.
      _isLoad = false;
    }

    protected override void OnShow()
    {
      // Escape is routed to OnEscape while the screen is shown.
      AddOnEscapeAction(OnEscape);
      base.OnShow();

      AudioController.Instance.PlayAudio(AudioController.M_BATTLE_1, AudioController.ChannelTypeE.Music, true, true);
    }

    /// <summary>
    /// Hiding stops any running combat and drops the mission, status and request references, so
    /// nothing from the previous mission carries into the next Show.
    /// </summary>
    protected override void OnHide()
    {
      base.OnHide();
      AudioController.Instance.FadeOutChannel(AudioController.M_BATTLE_1, false);

      StopCombat();
      _missionData = null;
      _combatStatus = null;
      _combatRequest = null;
    }

    private void OnEscape()
    {
      DevTools.DebugConsole.DebugConsole.Log(UserController.IsFinishTutorual().ToString());
      // Escape only reaches the panel's ExitListener after the tutorial is finished; the flag is
      // logged to the debug console first.
      if (_combatPanel != null && UserController.IsFinishTutorual())
        _combatPanel.ExitListener();
    }

    public override void Show(object data)
    {
      // Data that is not a MissionData is ignored and nothing starts.
      var missionData = data as MissionData;
      if (missionData != null)
        StartCombat(missionData);
    }

    private void StartCombat(MissionData missionData)
    {
      // Ignored unless the screen is initialised, its child views have loaded and no combat is
      // running.
      if (!_isInit || !_isLoad || _isStart)
        return;

      _unexpectedFinishCombat = false;
      IsSurrender = false;

      _missionData = missionData;
      LocationController.SetLastAttackMission(_missionData);
      _isStart = true;
      _completeLoad = false;

      Show();

      // The queue waits here until the ServerCombat event sets _completeServerRequest or an
      // unexpected finish is flagged.
      _loadManager.Pause(3);
      _loadManager.AddInstantTask(new TaskAction(SendServerRequest));
      _loadManager.AddTask(new TaskFunction(IsCompleteServerRequest));

      _loadManager.Pause(3);
      _loadManager.AddInstantTask(new TaskAction(() =>
      {
        _combatPanel.Show();
        _combatPanel.SetActive(true);
        _combatPanel.SetData(_missionData);
      }));

      _loadManager.Pause(1);
      // Panel loading is started, and the queue waits on the panel's own IsCompleteLoad before any
      // team is built.
      _loadManager.AddInstantTask(new TaskAction(_combatPanel.StartLoad));
      _loadManager.AddTask(new TaskFunction(_combatPanel.IsCompleteLoad));

      _loadManager.Pause(3);
      _loadManager.AddInstantTask(new TaskAction(() => {
        // ShowResultCombat is handed to the team controller as its result callback, which is how
        // the end of the fight re-enters this screen.
        _teamControll = new TeamControll(_missionData, _combatPanel, ShowResultCombat);
      }));

      _loadManager.Pause(3);
      _loadManager.AddInstantTask(new TaskAction(() => {
        _teamControll.CreateTeam(false);
      }));
      _loadManager.Pause(3);
      _loadManager.AddInstantTask(new TaskAction(() => {
        _teamControll.CreateTeam(true);
      }));
      // Queues Load(1) then Load(2); temp copies i because a C# for-loop variable is shared by all
      // closures, and without the copy both steps would call Load(3).
      for (int i = 1; i <= 2; i++)
      {
        _loadManager.Pause(3);
        int temp = i;
        _loadManager.AddInstantTask(new TaskAction(() => {
          _teamControll.Load(temp);
        }));
      }
      _loadManager.Pause(60);
      _loadManager.AddInstantTask(new TaskAction(() => {
        _teamControll.Init();
      }));
      _loadManager.Pause(3);
      _loadManager.AddInstantTask(new TaskAction(() => {
        _teamControll.SetStartCondition();
      }));

      _loadManager.Pause(5);
      // From here the combat counts as loaded: the timer restarts, server status and result events
      // are subscribed (StopCombat removes them), and UpdateCombatStatus runs once directly
      // instead of waiting for the first event.
      _loadManager.AddInstantTask(new TaskAction(() =>
      {
        _completeLoad = true;
        _startDate = DateTime.Now;
        AppEvents.AddListener(AppEventType.ServerCombatStatus, UpdateCombatStatus, false);
        AppEvents.AddListener(AppEventType.ServerCombatResult, CompleteBossCombat, false);
        UpdateCombatStatus();
      }));


      _loadManager.Pause(2);
      _loadManager.AddInstantTask(new TaskAction(() => {
        _teamControll.Start(1);
      }));
      _loadManager.Pause(30);
      // Team 2 starts only after a longer pause than team 1, and the gesture block is lifted at
      // that point.
      _loadManager.AddInstantTask(new TaskAction(() => {
        GestureBlock.Hide();
        _teamControll.Start(2);
      }));
      // _isShowResult stays true from a previous combat until this last step, so a result reported
      // before the sequence ends is ignored.
      _loadManager.AddInstantTask(new TaskAction(() => {
        _isShowResult = false;
      }));

    }

    void UpdateCombatStatus()
    {
      _teamControll.UpdateCombatStatus();
    }

    public void StopCombat()
    {
      // Does nothing when no combat is running, so OnHide can call it on every hide.
      if (!_isStart)
        return;

      _isStart = false;
      Hide();

      AppEvents.RemoveListener(AppEventType.ServerCombatStatus, UpdateCombatStatus);
      AppEvents.RemoveListener(AppEventType.ServerCombatResult, CompleteBossCombat);

      // The shared queue is cleaned before the team is destroyed, because the queued steps refer
      // to _teamControll.
      _loadManager.Clean();
      if (_teamControll != null)
        _teamControll.Destruct();
      _teamControll = null;
      _combatResult.Hide();
      _combatPanel.Hide();
      _combatComplete.Hide();
      GestureBlock.Hide();
    }


    private void CompleteBossCombat()
    {
    }

    private void SendServerRequest()
    {
      // The flag is cleared before the request goes out, so an earlier completion cannot satisfy
      // the wait queued after this step; tournament missions use the PVP call and all others use
      // the mission call.
      _completeServerRequest = false;
      if (_missionData.IsTournament())
        CombatController.StartPVPCombat(_missionData);
      else
        CombatController.StartMissionCombat(_missionData);
      AppEvents.AddListener(AppEventType.ServerCombat, CompleteServerRequest, true);
    }

    private void CompleteServerRequest()
    {
      _completeServerRequest = true;
    }

    private void UnexpectedFinishCombat()
    {
      _unexpectedFinishCombat = true;
    }

    private bool IsCompleteServerRequest()
    {
      // Either the normal server reply or an unexpected finish lets the waiting queue continue.
      return _completeServerRequest || _unexpectedFinishCombat;
    }

    bool _isShowResult;
    public void ShowResultCombat(bool winner)
    {
      // Only the first result per combat is handled; the flag is cleared again at the end of the
      // next start sequence.
      if (_isShowResult) return;
      _isShowResult = true; 
      Debug.Log(1);
      CombatController.IsLastCombatWin = winner;
      GestureBlock.Show();
      // The duration is taken now, not when the queued report runs, and it is rounded up to whole
      // seconds, so 47.2 s is sent as 48.
      TimeSpan delta = DateTime.Now - _startDate;
      if (winner)
        TriggerController.Add("client_mission_win", _missionData.Id.ToString());
      else
        TriggerController.Add("client_mission_loss", _missionData.Id.ToString());

      _loadManager.Pause(5);
      // Waits until QuestController.CompleteShowDialog returns true before the outcome is
      // reported.
      _loadManager.AddTask(new TaskFunction(QuestController.CompleteShowDialog));

      if (_missionData.IsTournament())
        _loadManager.AddInstantTask(new TaskAction(() =>
        {
          CombatController.CompletePvpCombat(winner, Mathf.CeilToInt((float)delta.TotalSeconds));
        }));
      else
        _loadManager.AddInstantTask(new TaskAction(() =>
        {
          CombatController.CompleteMissionCombat(_missionData.Id, winner, Mathf.CeilToInt((float)delta.TotalSeconds));
        }));

      _loadManager.AddInstantTask(new TaskAction(() =>
      {
        _combatComplete.ShowResult(winner);
        // Reset here so the earlier ServerCombat reply does not count; the queue now waits for
        // ServerFinishCombat or ServerUnexpectedFinishCombat.
        _completeServerRequest = false;
        AppEvents.AddListener(AppEventType.ServerFinishCombat, CompleteServerRequest, true);
        AppEvents.AddListener(AppEventType.ServerUnexpectedFinishCombat, UnexpectedFinishCombat, true);
      }));

      _loadManager.Pause(60);
      _loadManager.AddTask(new TaskFunction(IsCompleteServerRequest));

      _loadManager.AddInstantTask(new TaskAction(() =>
      {
        _combatComplete.HideResult(() =>
        {
          // After the completion view hides, an unexpected finish leaves the combat scene. If
          // AppData.CombatResult holds at least one character, a shadow transition switches to the
          // result view. An empty result also leaves the scene.
          if (_unexpectedFinishCombat)
          {
            GestureBlock.Hide();
            Gui.HideCombatScene();
          }
          else if (AppData.CombatResult.Characters.Count > 0)
            Gui.Shadow.ShowAndHide(() =>
            {
              _combatPanel.Hide();
              _combatComplete.Hide();
              _combatResult.Show(_missionData);
              GestureBlock.Hide();
            }, null, false, null);
          else
            Gui.HideCombatScene();
        });
      }));
    }

    public bool IsCompleteLoad()
    {
      return _completeLoad;
    }

    public bool IsStart()
    {
      return _isStart;
    }
    public bool IsLoad()
    {
      // Also requires the base IsInit, unlike the plain _isLoad flag.
      return IsInit() && _isLoad;
    }

    protected override void OnShowWithOutExit()
    {
      // Only the result view reacts to these without-exit calls.
      _combatResult.ShowWithOutExit();
    }

    protected override void OnHideWithOutExit()
    {
      Debug.Log("OnHideWithOutExit");
      _combatResult.HideWithOutExit();
    }
  }
}
