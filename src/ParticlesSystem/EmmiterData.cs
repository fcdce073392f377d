using System;
using System.Collections.Generic;
using UnityEngine;

namespace ParticlesSystem
{
	/// <summary>
	/// Emmiter global data.
	/// </summary>
    public static class EmitterGlobalData
    {
		/// <summary>
		/// If true particle and emmiter will be frozen.
		/// </summary>
        public static bool FreezeEmmiter = false;

		/// <summary>
		/// Normally 1, if 0 it's a frozen time.
		/// </summary>
        public static float TimeLapse = 1f;
    }

	/// <summary>
	/// Emmiter data.
	/// </summary>
    [Serializable]
    public class EmmiterData
    {
        /// <summary>
        /// Emmiter duration
        /// </summary>            
        public int Duration;

        /// <summary>
        /// Random duration range.
        /// </summary>
        public Vector2 DurationRandom = _vector2Zero;

		/// <summary>
		/// Emmiter duration type.
		/// </summary>
		public DurationEnum DurationType;

		/// <summary>
		/// Delay.
		/// </summary>
        public int Delay;

        /// <summary>
        /// Start delay time.
        /// </summary>
        public int StartDelay;

        /// <summary>
        /// Start delay time random range.
        /// </summary>
        public Vector2 StartDelayRnd = _vector2Zero;

		/// <summary>
		/// Delay time on zero emmiter.
		/// </summary>
        public bool DelayToZero = true;

		/// <summary>
		/// Delay time offset.
		/// </summary>
        public int DelayOffset;

		/// <summary>
		/// Delay time count per frame.
		/// </summary>
        public float DelayCount;

        /// <summary>
        /// Random delay time range.
        /// </summary>
        public Vector2 DelayRnd = _vector2Zero;

		/// <summary>
		/// Delay time emmiter type.
		/// </summary>
		public DelayEnum DelayType;

		/// <summary>
		/// Emission rate.
		/// </summary>
        public float EmissionRate;

		/// <summary>
		/// Prewarm emission time on emmiter start up.
		/// </summary>
        public bool PrewarmEmission;

        /// <summary>
        /// Random prewarm emission time range.
        /// </summary>
        public Vector2 EmissionRnd = _vector2Zero;

        /// <summary>
        /// Random emission rate.
        /// </summary>
        public Vector2 EmissionRateRnd = _vector2Zero;

		/// <summary>
		/// Emmiter emission type.
		/// </summary>
		public EmissionEnum EmissionType;


		/// <summary>
		/// Current emmiter state.
		/// </summary>
		public bool state;

		/// <summary>
		/// Start angle.
		/// </summary>
        public float StartAngle;

        /// <summary>
        /// Emmiter start rotation.
        /// </summary>
        public Vector2 EmmiterStartRotation = _vector2Zero;

        /// <summary>
        /// If true angle rotation will be randomized each particle spawn.
        /// </summary>
        public bool RandomAngleEachFrame;

		/// <summary>
		/// Emmiter start rotation type.
		/// </summary>
		public EmmStartRotationE EmmStartRotationType;

		/// <summary>
		/// Emmiter duration count per frame.
		/// </summary>
        public float DurartionCount;

        /// <summary>
        /// Random duration time range.
        /// </summary>
        public Vector2 DurationRnd = _vector2Zero;

        /// <summary>
        /// Emission Density.
        /// </summary>
        public int Denisty = 1;

		/// <summary>
		/// Custom timer.
		/// </summary>
		public float CustomTimer;

		/// <summary>
		/// Prewarm frames count on emmiter startup.
		/// </summary>
		public int PrewarmFrames;

		/// <summary>
		/// If true gizmos will be displayes in editor mode.
		/// </summary>
		public bool ShowGizmos;

		/// <summary>
		/// If true emmiter will be attached to the global container.
		/// </summary>
		public bool GlobalContainer;

		/// <summary>
		/// If true emmiter will be attached to the this object.
		/// </summary>
		public bool RootContainer;

		/// <summary>
		/// If true emmiter will be looped after all particles dead.
		/// </summary>
		public bool Looping;

		/// <summary>
		/// Play emmiter on start automatically.
		/// </summary>
		public bool PlayOnAwake;

		// destroy emmiter if no particles are alive
		public bool DestroyOnStop;

		// destroy all particles if screen border reached
		public bool DestroyOnBorder;

		// use tween to smooth particle
		public bool UseTweenParticle;

		// use emmiters tween settings for particle
		public bool InitTweenParamsByEmmiter;

		// if true parent that attached to this emmiter would not be transformed
		public bool LockRootSize;

		// if true animates emmiter in editor mode
		public bool simulate_editor;

		// these can be used as a vectors (without map)
		public GameObject Vector;
		/// <summary>
		/// VectorMin, VectorMax and VectorMirror are not copied by CloneObject, so a clone keeps
		/// its own values for them.
		/// </summary>
		public GameObject VectorMin;
		public GameObject VectorMax;
		public GameObject VectorMirror;

		// particle vector mode
		public ParticleVectordirE ParticleVectorDirType;

		/// <summary>
		/// Starts as an empty string instead of null, so a new instance always has a usable name.
		/// </summary>
		public string customName = "";

		// all child emmiters
		public List<Zennerel_emitter> childEmmitersList = new List<Zennerel_emitter>();

		/// <summary>
		/// Shared zero value used as the default for the Vector2 range fields; Vector2 is a struct,
		/// so each field gets its own copy.
		/// </summary>
		private static Vector2 _vector2Zero = Vector2.zero;
		private static Vector2 _vector2One = Vector2.one;

		/// <summary>
		/// Copies settings from data into this instance. Vector, VectorMin, VectorMax,
		/// VectorMirror, PlayOnAwake, UseTweenParticle, InitTweenParamsByEmmiter and LockRootSize
		/// are not copied and keep this instance's values.
		/// </summary>
		public void CloneObject(EmmiterData data)
		{
			Duration = data.Duration;
			DurationRandom = data.DurationRandom;
			DurationType = data.DurationType;

			Delay = data.Delay;
			StartDelay = data.StartDelay;
			StartDelayRnd = data.StartDelayRnd;
			DelayOffset = data.DelayOffset;
			// DelayCount and DurartionCount are copied too, so a clone also takes over the
			// source's running counter values, not just its settings.
			DelayCount = data.DelayCount;
			DelayRnd = data.DelayRnd;
			DelayType = data.DelayType;
			PrewarmFrames = data.PrewarmFrames;

			EmissionRnd = data.EmissionRnd;
			EmissionRate = data.EmissionRate;
			PrewarmEmission = data.PrewarmEmission;
			EmissionRateRnd = data.EmissionRateRnd;
			EmissionType = data.EmissionType;
			// The current state flag is copied as well, so a clone starts in the source's state.
			state = data.state;

			StartAngle = data.StartAngle;
			RandomAngleEachFrame = data.RandomAngleEachFrame;
			EmmStartRotationType = data.EmmStartRotationType;
			EmmiterStartRotation = data.EmmiterStartRotation;

			DurartionCount = data.DurartionCount;
			DurationRnd = data.DurationRnd;
			
			Denisty = data.Denisty;
			CustomTimer = data.CustomTimer;

			ShowGizmos = data.ShowGizmos;
			GlobalContainer = data.GlobalContainer;
			RootContainer = data.RootContainer;

			Looping = data.Looping;
			PlayOnAwake = data.PlayOnAwake;

			DestroyOnStop = data.DestroyOnStop;
			DestroyOnBorder = data.DestroyOnBorder;

			simulate_editor = data.simulate_editor;

			customName = data.customName;

			// The list reference is shared, not copied: adding or removing children on the clone
			// changes the source's list as well.
			childEmmitersList = data.childEmmitersList;

			ParticleVectorDirType = data.ParticleVectorDirType;
		}

		/// <summary>
		/// Emmiters duration type.
		/// </summary>
		public enum DurationEnum
		{
			/// <summary>
			/// Normal duration.
			/// </summary>
			Normal = 0, 
		
			/// <summary>
			/// Random duration.
			/// </summary>
			Random = 1
		}
		
		/// <summary>
		/// Delay time emmiter type.
		/// </summary>
		public enum DelayEnum 
		{
			/// <summary>
			/// Normal delay.
			/// </summary>
			Normal = 0, 
		
			/// <summary>
			/// Random delay.
			/// </summary>
			Random = 1
		}

		/// <summary>
		/// Emmiters emission type.
		/// </summary>
		public enum EmissionEnum 
		{
			/// <summary>
			/// Normal emission rate.
			/// </summary>
			Normal = 0, 
		
			/// <summary>
			/// Random emission rate.
			/// </summary>
			Random = 1
		}
		
		/// <summary>
		/// Emmiter start rotation type.
		/// </summary>
		public enum EmmStartRotationE 
		{
			/// <summary>
			/// Normal speed.
			/// </summary>
			Normal = 0, 
		
			/// <summary>
			/// Random speed.
			/// </summary>
			Random = 1
		}
		
		/// <summary>
		/// Particle vector mode.
		/// </summary>
		public enum ParticleVectordirE 
		{
			/// <summary>
			/// Float mode.
			/// </summary>
			Float = 0, 
		
			/// <summary>
			/// Vector mode.
			/// </summary>
			Slider = 1
		}
    }
}
