using App.Controller;
using App.Controller.Characters;
using UnityEngine;

namespace App.View.Combat.Effects
{
    /// <summary>
    /// Adds nothing to HitEffect; only the class name differs.
    /// </summary>
    public class PoisonHitEffect : HitEffect
    {
    }
}
