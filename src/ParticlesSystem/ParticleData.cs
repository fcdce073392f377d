using System;
using System.Collections.Generic;
using UnityEngine;

namespace ParticlesSystem
{
    /// <summary>
	/// Particle data.
	/// </summary>
    [Serializable]
    public class ParticleData
    {
		/// <summary>
		/// Particle life time type.
		/// </summary>
		public ParticleLifeE ParticleLifeType;

		/// <summary>
		/// Particle life.
		/// </summary>
		public Vector2 ParticleLife = new Vector2(100, 100);

		/// <summary>
		/// Particle life.
		/// </summary>
		public float ParticleLifeFloat = 0f;

		/// <summary>
		/// Start scale type.
		/// </summary>
		public StartScaleE StartScaleType;

		/// <summary>
		/// Particle size.
		/// </summary>
		public Vector2 ParticleSize = _vector2One;

		/// <summary>
		/// Random particle size.
		/// </summary>
		public Vector2 ParticleRandomSize = _vector2Zero;

		/// <summary>
		/// Start rotation.
		/// </summary>
		public Vector3 ParticleStartRotation = Vector3.zero;

		/// <summary>
		/// Random angle.
		/// </summary>
		public Vector3 RandomAngle = Vector3.zero;

		/// <summary>
		/// Emmiter star rotation.
		/// </summary>
		public Vector2 EmmiterStartRotation = _vector2Zero;

		/// <summary>
		/// Start rotation type.
		/// </summary>
		public PartcStartRotationE StartRotationType;

		/// <summary>
		/// Random start rotation.
		/// </summary>
		public Vector2 ParticleRandomStart = _vector2Zero;

		/// <summary>
		/// If true particle position will be depended on parent position.
		/// </summary>
        public bool LocalOffsetPosition;

		/// <summary>
		/// Particle rotation speed.
		/// </summary>
		public Vector3 ParticleRotationSpeed = Vector3.zero;

		/// <summary>
		/// Particle scale speed.
		/// </summary>
		public Vector3 ParticleScaleSpeed = Vector3.zero;

		/// <summary>
		/// Particle life factor using curve.
		/// </summary>
		public AnimationCurve TimeFactor = AnimationCurve.Linear(0, 1, 1, 1);

		/// <summary>
		/// Final curve scale x.
		/// </summary>
		public AnimationCurve ScaleCurveX;

		/// <summary>
		/// Final curve scale y.
		/// </summary>
		public AnimationCurve ScaleCurveY;

		/// <summary>
		/// Scale particle type.
		/// </summary>
		public ScaleParticleE ScaleParticleType;

		/// <summary>
		/// Gravity.
		/// </summary>
		public float GravityFloat;

		/// <summary>
		/// Increment value for accelaration behaviour.
		/// </summary>
		public float GravityIncVal = 0.0f;

		/// <summary>
		/// Gravity curve.
		/// </summary>
		public AnimationCurve Gravity;

		/// <summary>
		/// Gravity type.
		/// </summary>
		public GravityEnum GravityType;

		/// <summary>
		/// Floor position based on the issue of nearby stone sprites for example: land right corner.
		/// </summary>
		public float ParticleFloorVal = 0.0f;

		/// <summary>
		/// Floor position based on the issue of nearby stone sprites for example: land right corner.
		/// </summary>
		public Vector2 ParticleFloor = _vector2Zero;

		/// <summary>
		/// Floor factor type.
		/// </summary>
		public PartcFloorE FloorParticleType;

		/// <summary>
		/// Speed type.
		/// </summary>
		public SpeedEnum SpeedType;

		/// <summary>
		/// 3D speed vector.
		/// </summary>
		public Vector3 ParticleSpeedVec = Vector3.zero;

		/// <summary>
		/// Sorting by first value for row in array of speed curve factors. 
		/// That will give diffrent speed for the same particle
		/// </summary>
		public bool SortByFirst;

		/// <summary>
		/// Speed curve.
		/// </summary>
		public AnimationCurve ParticleSpeed;

		/// <summary>
		/// Float speed.
		/// </summary>
		public float SpeedValue = 0.0f;

		/// <summary>
		/// Float speed.
		/// </summary>
		public float SpeedFloat = 1.0f;
		
		/// <summary>
		/// Float speed.
		/// </summary>
		public float SpeedYFloat = 1.0f;

		/// <summary>
		/// Slider value. 
		/// Change sprite to 90 degrees depending on left and right vecotors 
		/// Effect was usefull when we needed to show diffrent sprites in horizontal and vertical speed
		/// </summary>
		public Vector2 MiMaxSpeedVector = _vector2Zero;

		/// <summary>
		/// If true sprite will be rotated according to the direction
		/// </summary>
		public bool autoRotate = false;

		/// <summary>
		/// If true angle will be adjusted through the update.
		/// </summary>
		public bool AutoRotateUpdate = false;

		/// <summary>
		/// Auto rotatin angle update interval.
		/// </summary>
		public float AutoRotateUpdateTime = 1.0f;

		/// <summary>
		/// If true particle sprite will be flipped.
		/// </summary>
		public bool FlipEmitter;

		/// <summary>
		/// If true dependds on emmiter values.
		/// </summary>
		public bool LockFlipParticle;

		/// <summary>
		/// If true particle sprite will be flipped when emmiter is flipped.
		/// </summary>
		public bool LockFlipEmmiter;

        /// <summary>
        /// If true dependds on emmiter angle.
        /// </summary>
        public bool LockParticleAngle;

        /// <summary>
        /// Angle to flip emitter for.
        /// </summary>
        public float FlipAngle;

        /// <summary>
        /// Particle sprites.
        /// </summary>
        public GameObject[] sprite;

		/// <summary>
		/// Emitter holds a sprite?
		/// </summary>
		public bool IsEmitter;

		/// <summary>
		/// Holder of this particular emmiter.
		/// </summary>
		public tk2dBaseSprite _sprite;

		/// <summary>
		/// Emitter holds a mesh?
		/// </summary>
		public bool IsMesh = false;
		
		/// <summary>
		/// Mesh object that would be used instead of sprite.
		/// </summary>
		public GeneratedMesh Mesh;

		/// <summary>
		/// Holds all the clones of root particle.
		/// </summary>
		public List<tk2dBaseSprite> SpriteChildList = new List<tk2dBaseSprite>();

		/// <summary>
		/// Holds all the clones of root particle.
		/// </summary>
		public List<GeneratedMesh> MeshChildList = new List<GeneratedMesh>();

		/// <summary>
		/// Particle life in percent.
		/// </summary>
		public float LifeOnePercent = 5;

		/// <summary>
		/// Particle current life in percents..
		/// </summary>
		public float LifeCurrPercent = 5;

		/// <summary>
		/// If true can be flipped.
		/// </summary>
		public bool LockFlip;

		/// <summary>
		/// If true will be replaced animator to use original particle related tween methods.
		/// </summary>
		public bool UseTweenAsUpdate;

		/// <summary>
		/// Color speed.
		/// </summary>
		public Vector4 ColorSpeed;

		/// <summary>
		/// Color key unit.
		/// </summary>
		public float _colorKeyUnit = 0;

		/// <summary>
		/// Color keys count.
		/// </summary>
		public int ColorKeysCount = 2;

		/// <summary>
		/// Color keys.
		/// </summary>
		public Color32[] ColorKeys = new Color32[] {defaultColor, defaultColor, defaultColor, defaultColor};

		/// <summary>
		/// Current key.
		/// </summary>
		public int curKeyColor = -1;

		/// <summary>
		/// Current color of these particle.
		/// </summary>
		public Color32 currColor;
		
		/// <summary>
		/// Rotation speed.
		/// </summary>
		public Vector3 RotationSpeed;

		/// <summary>
		/// Scale speed.
		/// </summary>
		public Vector3 ScaleSpeed;

		/// <summary>
		/// Z order.
		/// </summary>
		public float ZOrder;

		/// <summary>
		/// If true particle was flipped.
		/// </summary>
		public bool Fliped;

		/// <summary>
		/// If true particle will be hidden at reaching screen border.
		/// </summary>
		public bool DestroyOnBorder;

		/// <summary>
		/// Default particle speed.
		/// </summary>
		public float Speed = 0f;

		/// <summary>
		/// Default auto rotate value.
		/// </summary>
		public float AutoRotateAngleMod = 1f;

		/// <summary>
		/// Default yaw pitch ang roll for auto rotation.
		/// </summary>
		public Vector3 _previousRotationHolder = Vector3.zero;

		/// <summary>
		/// Gravity curve.
		/// </summary>
		public AnimationCurve GravityCurve;

		/// <summary>
		/// Default scale speed.
		/// </summary>
		public float ScaleFloatX;

		/// <summary>
		/// Default scale speed.
		/// </summary>
		public float ScaleFloatY;

		/// <summary>
		/// Speed curve value.
		/// </summary>
		public Vector2 _scaleSpeedCurve = _vector2Zero;

		/// <summary>
		/// Speed vector.
		/// </summary>
		public Vector3 SpeedVector;

		/// <summary>
		/// Parent emitter of the particle.
		/// </summary>
		public Zennerel_emitter ParentEmitter;

		/// <summary>
		/// True if need initialization.
		/// </summary>
		public bool NeedInitialization = true;

		/// <summary>
		/// Sprite sprite variation count.
		/// </summary>
		public int SpriteVariation = 1;

		/// <summary>
		/// Time to prewarm emmiter when it starts.
		/// </summary>
		public int PrewarmFrames;

		/// <summary>
		/// Animation variation count.
		/// </summary>
		public int _countVariation = 0;

		/// <summary>
		/// Material that would be used to render particles.
		/// </summary>
		public Material renderMaterial;

		/// <summary>
		/// Readonly here, unlike the matching fields in EmmiterData, so these defaults cannot be
		/// reassigned.
		/// </summary>
		private static readonly Vector2 _vector2Zero = Vector2.zero;
		private static readonly Vector2 _vector2One = Vector2.one;
		/// <summary>
		/// Opaque white, used to fill the four default colour keys.
		/// </summary>
		public static readonly Color32 defaultColor = new Color32(255, 255, 255, 255);

		/// <summary>
		/// Copies every field from data. Vector and Color32 fields are structs and copy by value;
		/// arrays, curves, materials and object references are shared with the source.
		/// </summary>
		public void CloneObject(ParticleData data)
		{
			IsEmitter = data.IsEmitter;
			// IsEmitter and IsMesh are copied first, so the sprite or mesh choice always matches
			// the source.
			IsMesh = data.IsMesh;

			PrewarmFrames = data.PrewarmFrames;
			SpriteVariation = data.SpriteVariation;
			
			_countVariation = data._countVariation;

			// The sprite array is shared, so changing an element through the clone also changes
			// the source.
			sprite = data.sprite;
			
			renderMaterial = data.renderMaterial;

			ColorKeysCount = data.ColorKeysCount;
			// The colour key array is shared; editing a key on one instance changes the other, and
			// Clear on either sets only its own field to null.
			ColorKeys = data.ColorKeys;

			ParticleLifeType = data.ParticleLifeType;
			ParticleLife = data.ParticleLife;
			ParticleLifeFloat = data.ParticleLifeFloat;

			ParticleSize = data.ParticleSize;
			ParticleRandomSize = data.ParticleRandomSize;
			StartScaleType = data.StartScaleType;
			
			ParticleStartRotation = data.ParticleStartRotation;
			RandomAngle = data.RandomAngle;
			EmmiterStartRotation = data.EmmiterStartRotation;
			StartRotationType = data.StartRotationType;
			ParticleRandomStart = data.ParticleRandomStart;
			LocalOffsetPosition = data.LocalOffsetPosition;
			ParticleRotationSpeed = data.ParticleRotationSpeed;

			ParticleScaleSpeed = data.ParticleScaleSpeed;
			// AnimationCurve is a reference type, so TimeFactor, the scale curves, Gravity,
			// ParticleSpeed and GravityCurve are shared, not duplicated.
			TimeFactor = data.TimeFactor;

			ScaleCurveX = data.ScaleCurveX;
			ScaleCurveY = data.ScaleCurveY;
			ScaleParticleType = data.ScaleParticleType;
			GravityFloat = data.GravityFloat;
			GravityIncVal = data.GravityIncVal;
			Gravity = data.Gravity;
			GravityType = data.GravityType;
			ParticleFloorVal = data.ParticleFloorVal;
			ParticleFloor = data.ParticleFloor;
			FloorParticleType = data.FloorParticleType;
			SpeedType = data.SpeedType;
			ParticleSpeedVec = data.ParticleSpeedVec;
			SortByFirst = data.SortByFirst;
			ParticleSpeed = data.ParticleSpeed;
			SpeedValue = data.SpeedValue;
			SpeedFloat = data.SpeedFloat;
			SpeedYFloat = data.SpeedYFloat;
			MiMaxSpeedVector = data.MiMaxSpeedVector;

			autoRotate = data.autoRotate;
			AutoRotateUpdate = data.AutoRotateUpdate;
			AutoRotateUpdateTime = data.AutoRotateUpdateTime;
			FlipEmitter = data.FlipEmitter;
			LockFlipParticle = data.LockFlipParticle;
			LockFlipEmmiter = data.LockFlipEmmiter;
            LockParticleAngle = data.LockParticleAngle;
            FlipAngle = data.FlipAngle;

			_sprite = data._sprite;
			Mesh = data.Mesh;
			// The child lists are new lists holding the same elements, so adding to or removing
			// from the clone's list leaves the source's list unchanged.
			SpriteChildList = new List<tk2dBaseSprite>(data.SpriteChildList);
			MeshChildList = new List<GeneratedMesh>(data.MeshChildList);

			LifeOnePercent = data.LifeOnePercent;
			LifeCurrPercent = data.LifeCurrPercent;
			LockFlip = data.LockFlip;
			UseTweenAsUpdate = data.UseTweenAsUpdate;
			ColorSpeed = data.ColorSpeed;
			_colorKeyUnit = data._colorKeyUnit;
			// Colour progress, flip state, speed and rotation holders are copied too, so a clone
			// continues from the source's runtime state, not from the defaults.
			curKeyColor = data.curKeyColor;
			currColor = data.currColor;
			RotationSpeed = data.RotationSpeed;
			ScaleSpeed = data.ScaleSpeed;
			ZOrder = data.ZOrder;
			Fliped = data.Fliped;

			DestroyOnBorder = data.DestroyOnBorder;

			Speed = data.Speed;

			AutoRotateAngleMod = data.AutoRotateAngleMod;
			_previousRotationHolder = data._previousRotationHolder;
			GravityCurve = data.GravityCurve;
			ScaleFloatX = data.ScaleFloatX;
			ScaleFloatY = data.ScaleFloatY;
			_scaleSpeedCurve = data._scaleSpeedCurve;
			SpeedVector = data.SpeedVector;

			// The clone reports to the same parent emitter as the source.
			ParentEmitter = data.ParentEmitter;
		}

		/// <summary>
		/// Clear references.
		/// </summary>
		public void Clear()
		{
			// The lists are emptied in place, not replaced, because they belong to this instance
			// alone after CloneObject; the sprites and meshes they held are not destroyed.
			SpriteChildList.Clear();
			MeshChildList.Clear();
			sprite = null;
			renderMaterial = null;
			// After Clear, ColorKeys is null, so reading colour keys fails until CloneObject or
			// new assignments fill it again.
			ColorKeys = null;

			_sprite = null;
			ParentEmitter = null;
			Mesh = null;
		}

		/// <summary>
		/// Flip axis.
		/// </summary>
		public enum FLipByEnum 
		{
			/// <summary>
			/// Flip by X.
			/// </summary>
			X = 0,

			/// <summary>
			/// Flip by Y.
			/// </summary>
			Y = 1,

			/// <summary>
			/// Flip by XY.
			/// </summary>
			XY = 2
		}
		
		/// <summary>
		/// Gravity power.
		/// </summary>
		public enum GravityEnum 
		{
			/// <summary>
			/// No gravity.
			/// </summary>
			Disabled = 0, 
		
			/// <summary>
			/// Particle life gravity.
			/// </summary>
			Float = 1, 
		
			/// <summary>
			/// Particle life curve.
			/// </summary>
			Curve = 2
		}
		
		/// <summary>
		/// Floor movement type.
		/// </summary>
		public enum PartcFloorE 
		{
			/// <summary>
			/// Disabled.
			/// </summary>
			Disabled = 0, 
		
			/// <summary>
			/// Normal speed.
			/// </summary>
			Normal = 1, 
		
			/// <summary>
			/// Random speed.
			/// </summary>
			Random = 2
		}
		
		/// <summary>
		/// Particle start rotation type.
		/// </summary>
		public enum PartcStartRotationE 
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
		/// Life duration type. Frames or seconds.
		/// </summary>
		public enum ParticleLifeE 
		{
			/// <summary>
			/// Normal speed. Max = duration value. Defaul 100%
			/// </summary>
			Normal = 0, 
		
			/// <summary>
			/// Random speed. Current special value
			/// </summary>
			Random = 1
		}
		
		/// <summary>
		/// Scaling type.
		/// </summary>
		public enum ScaleParticleE 
		{
			/// <summary>
			/// Normal type.
			/// </summary>
			Normal = 0, 
		
			/// <summary>
			/// XY curve.
			/// </summary>
			CurveXY = 1, 
		
			/// <summary>
			/// Single curve.
			/// </summary>
			CurveSingle = 2,
		
			/// <summary>
			/// Relative type.
			/// </summary>
			Relative = 3
		}
		
		/// <summary>
		/// Speed type.
		/// </summary>
		public enum SpeedEnum 
		{
			/// <summary>
			/// Disabled.
			/// </summary>
			Disabled = 0, 
		
			/// <summary>
			/// Float type.
			/// </summary>
			Float = 1, 
		
			/// <summary>
			/// Curve type.
			/// </summary>
			Curve = 2
		}
		
		/// <summary>
		/// Start scale type.
		/// </summary>
		public enum StartScaleE 
		{
			/// <summary>
			/// Normal type.
			/// </summary>
			Normal = 0, 
		
			/// <summary>
			/// Random type.
			/// </summary>
			Random = 1
		}
	}
}
