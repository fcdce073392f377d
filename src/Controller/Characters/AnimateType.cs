/*
 * Lists combat animation and turn-step kinds with implicit values from None as zero, so inserting
 * a member shifts the value of every later one.
 */
using System;

namespace App.Controller.Characters
{
    public enum AnimateType
    {
        None,
        Attack,
        Action,
        Hit,
        Die,
        Fire,
        Block,
        ToFinish,
        WaitAnimate,
        WaitAnimateShot,
        WaitAnimateHit,
        PauseHit,
        LightWhite,
        Effect,
        DisplaySkill,
        UpdateAttackTurn,
        CheckTeamIsDie,
        UpdateStatus,
        UpdateStatus2,

        SetDebug
    }
}
