using UnityEngine;

/// <summary>
/// The <see cref="tk2dUISpriteAnimator"/> is a <see cref="tk2dSpriteAnimator"/> that is 
/// unaffected by Unity's <see cref="Time.timeScale"/>. 
/// </summary>
[AddComponentMenu("2D Toolkit/UI/Core/tk2dUISpriteAnimator")]
public class tk2dUISpriteAnimator : tk2dSpriteAnimator
{
    /// <summary>
    /// Steps the animation by the UI clock rather than Time.deltaTime, so it keeps moving while
    /// timeScale is zero.
    /// </summary>
    override public void LateUpdate()
    {
        UpdateAnimation(tk2dUITime.deltaTime);
    }   
}
