/*
 * Builds and drives the on-screen card for one character. It instantiates the CharCard prefab and
 * caches its named children once. It then repaints level, grade, names, energy bars, the upgrade
 * timer, the level-up/fuse panel and the face image from a CharacterData. Fusing runs in two
 * steps: FuseListener picks a border mesh by grade and fades it in, and Fuse runs when that fade
 * completes, consuming the fuse and sending ServerRequest.FuseCharacter. _isFusing blocks new fuse
 * taps while a fade is running. Destruct releases the button and the fade helper.
 */
using App.Core.ButtonsManager;
using App.Core.Effects;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using App.Core.SpriteManager;
using App.Server;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App.Controller.Characters
{
	public class CharacterCard
	{
		/// <summary>
		/// Clipped sprites named Energy1, Energy2 and so on under the energy container, in that
		/// order. InitChilds fills it, and indices with no matching child are skipped.
		/// </summary>
		private List<tk2dClippedSprite> enregyBarsList = new List<tk2dClippedSprite>();

		public CharacterData Data;

		private CardUpdate _updateScript;

		public GameObject Clip;

		private GameObject _cardInfoContainer;

		private GameObject _infoPanel;

		private GameObject _timeToNext;

		private GameObject _energyContainer;

		private GameObject _borderWork;

		private GameObject _countBox;

		private GameObject _tempFace;

		private GameObject _cardFaceContainer;

		private GameObject _fuseEffect;

		private Zennerel_emitter _fuseEmmiter;

		private GameObject _cardBordersContainer;

		private GeneratedMesh _cardBorderMesh;

		private tk2dTextMesh _cardLevelText;

		private tk2dTextMesh _timeToFinish;

		private GameObject _levelUpBox;

		private tk2dSprite _levelUpBgSprite;

		private tk2dSprite _cardGrade;

		private BoxCollider _fuseCollider;

		private tk2dTextMesh _cardNameObj;

		private tk2dTextMesh _nameTextSp;

		private Alpha _cardOverAlpha;

		/// <summary>
		/// Set when a fuse fade starts and cleared by Fuse or Destruct. While it is true,
		/// FuseListener ignores further taps.
		/// </summary>
		private bool _isFusing;

		private SimpleButton _fuseButton;

		public CharacterCard(CharacterData data, bool collider = false, bool playEnergy = false, bool showCountBox = true, bool skipFace = false)
		{
			this.Data = data;
			this.Clip = this.GetFace(collider);
			// Clip must exist before InitChilds caches its children, and every later call in the
			// constructor reads those cached fields.
			this.InitChilds();
			// Runs after InitChilds because the bar list is only filled there.
			this.NullEnergyContainer();
			this.ShowBottomInfo(false, true);
			this.FuseColliderEnabled(true);
			// Hides every border mesh so none shows until a fuse starts.
			GOManager.DeactivateAllChilds(this._cardBordersContainer);
			this.UpdateFace(data, playEnergy, showCountBox, skipFace, false);
		}

		private GameObject GetFace(bool collider)
		{
			GameObject gameObject = GOManager.Instantiate(GOManager.Load(GOManager.GetPrefabPath() + "Gui/CharCard"));
			if (gameObject != null)
			{
				// The prefab's root collider is on only when the caller asks for it.
				gameObject.gameObject.GetComponent<Collider>().enabled = collider;
			}
			return gameObject;
		}

		private void InitChilds()
		{
			this._cardInfoContainer = GOManager.GetChildByName(this.Clip, "CardInfoContainer");
			this._infoPanel = GOManager.GetChildByName(this.Clip, "InfoPanel");
			this._cardNameObj = GOManager.GetChildByName(this._cardInfoContainer, "CharNameText").GetComponent<tk2dTextMesh>();
			this._timeToNext = GOManager.GetChildByName(this._cardInfoContainer, "TimeToNext");
			this._energyContainer = GOManager.GetChildByName(this._cardInfoContainer, "EnergyContainer");
			this._borderWork = GOManager.GetChildByName(this.Clip, "BorderWork");
			this._updateScript = this.Clip.GetComponent<CardUpdate>();
			this._countBox = GOManager.GetChildByName(this.Clip, "CountBox");
			this._tempFace = GOManager.GetChildByName(this.Clip, "TempFace");
			this._cardFaceContainer = GOManager.GetChildByName(this.Clip, "CardFaceContainer");
			this._cardGrade = GOManager.GetChildByName(this.Clip, "CardGrade").GetComponent<tk2dSprite>();
			this._timeToFinish = GOManager.GetChildByName(this._borderWork, "Label").GetComponent<tk2dTextMesh>();
			this._levelUpBox = GOManager.GetChildByName(this.Clip, "LevelUpPanel");
			this._levelUpBgSprite = GOManager.GetChildByName(this._levelUpBox, "Bg").GetComponent<tk2dSprite>();
			this._cardLevelText = GOManager.GetChildByName(this.Clip, "LevelNumText").GetComponent<tk2dTextMesh>();
			this._fuseCollider = this._levelUpBgSprite.GetComponent<BoxCollider>();
			this._nameTextSp = GOManager.GetChildByName(this._infoPanel, "NameText").GetComponent<tk2dTextMesh>();
			this._fuseEffect = GOManager.GetChildByName(this.Clip, "FuseEffect");
			this._cardBordersContainer = GOManager.GetChildByName(this._fuseEffect, "CardOver");
			this._fuseEmmiter = GOManager.GetChildByName(this._fuseEffect, "Lighting").GetComponent<Zennerel_emitter>();
			// Tapping the level-up box calls FuseListener on this card.
			this._fuseButton = Buttons.Add(this._levelUpBox, new Action<object>(this.FuseListener), null);
			this._fuseButton.SetEnable(true);
			this._fuseButton.SetVisible(true);
			GOManager.DeactivateAllChilds(this._cardBordersContainer);
			this.enregyBarsList.Clear();
			// Probes Energy1 through EnergyN, where N is the container's child count. With 5
			// children it looks up Energy1..Energy5.
			for (int i = 1; i < this._energyContainer.transform.childCount + 1; i++)
			{
				GameObject childByName = GOManager.GetChildByName(this._energyContainer, "Energy" + i);
				if (childByName != null)
				{
					tk2dClippedSprite component = childByName.GetComponent<tk2dClippedSprite>();
					this.enregyBarsList.Add(component);
				}
			}
			// Hands this card to the CardUpdate component only after all children are cached.
			this._updateScript.UpdateCharacterCard(this);
		}

		public void DebugtoName(string chr)
		{
			tk2dTextMesh component = this._cardNameObj.GetComponent<tk2dTextMesh>();
			component.text = chr;
			component.Commit();
		}

		public void ShowInfoPanel(bool show)
		{
			// The info container and info panel are shown exclusively of each other.
			this._cardInfoContainer.SetActive(!show);
			this._infoPanel.SetActive(show);
		}

		public void ShowInstalationTime(bool show)
		{
			this._timeToNext.SetActive(show);
		}

		private void NullEnergyContainer()
		{
			using (List<tk2dClippedSprite>.Enumerator enumerator = this.enregyBarsList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					// A zero-height clip rectangle leaves each bar showing no fill.
					enumerator.Current.ClipRect = new Rect(0f, 0f, 1f, 0f);
				}
			}
		}

		public void PlayCustomEnergy(int energyUseCnt)
		{
			this._updateScript.PlayCustomEnergy(this.Data, energyUseCnt);
		}

		public void UpdateInstalationBorder(int time)
		{
			// The border appears only for a positive time, but the label text is reformatted even
			// for 0.
			this._borderWork.SetActive(time > 0);
			this._timeToFinish.text = TextUtils.SecondsToTime(time, true);
		}

		public void FuseColliderEnabled(bool enabled)
		{
			this._fuseCollider.enabled = enabled;
		}

		public bool CanFuse()
		{
			return this.Data.CanFuse();
		}

		public void FuseListener(object obj = null)
		{
			// A second tap during a running fade does nothing, not even a panel refresh.
			if (this._isFusing)
			{
				return;
			}
            if (this.Data.CanFuse())
            {
                string meshName = string.Empty;
                // Grade picks the border: None or Common gives bronze, Silver gives silver, Gold
                // gives gold, and any other grade gives red.
                if (this.Data.GetCardGrade() == GradeTypes.None || this.Data.GetCardGrade() == GradeTypes.Common)
                {
                    meshName = "BronzeBorderMesh";
                }
                else if (this.Data.GetCardGrade() == GradeTypes.Silver)
                {
                    meshName = "SilverBorderMesh";
                }
                else if (this.Data.GetCardGrade() == GradeTypes.Gold)
                {
                    meshName = "GoldenBorderMesh";
                }
                else
                {
                    meshName = "RedBorderMesh";
                }
                GOManager.DeactivateAllChilds(this._cardBordersContainer);
                this._cardBorderMesh = GOManager.GetChildByName(this._cardBordersContainer, meshName).GetComponent<GeneratedMesh>();
                // Any earlier Alpha helper is destructed before a new one wraps the chosen mesh.
                if (this._cardOverAlpha != null)
                {
                    this._cardOverAlpha.Destruct();
                }
                this._cardOverAlpha = new Alpha(this._cardBorderMesh.gameObject);
                // The border starts transparent and becomes active before the fade toward 1.0
                // begins.
                this._cardOverAlpha.SetAlpha(0.0);
                this._cardBorderMesh.gameObject.SetActive(true);
                this._fuseEmmiter.PlayEmitter();
                // The callback is assigned before FadeIn, so Fuse runs when the fade-in completes.
                this._cardOverAlpha.OnFadeIn = new Action(this.Fuse);
                this._cardOverAlpha.FadeIn(1.0, 20, true, 5);
                this._isFusing = true;
            }
            // Runs whether or not a fuse started, so a plain level-up tap still refreshes the
            // panel.
            this.ShowLevelUpPanel(true, null);
		}

		private void Fuse()
		{
			// Fades the border back out, then consumes the fuse before refreshing the panel, so
			// the count box reflects the updated data.
			this._cardOverAlpha.FadeOut(0.0, 20, 0);
			this.Data.UseFuse();
			this.ShowLevelUpPanel(true, null);
			this._isFusing = false;
			ServerRequest.FuseCharacter(this.Data.Id);
			// The grade sprite is re-set from Rank after the fuse.
			SpriteManager.SetSprite(this._cardGrade, "CardGrade" + this.Data.Rank, "CardGrade5");
		}

		public void ShowLevelUpPanel(bool show, CharacterData character = null)
		{
			// A passed character replaces Data. With neither a passed character nor existing Data,
			// nothing changes.
			if (character != null)
			{
				this.Data = character;
			}
			if (this.Data == null)
			{
				return;
			}
			// A character that is upgrading never shows the count box.
			if (this.Data.IsUpgrade())
			{
				show = false;
			}
			this._countBox.SetActive(show);
			if (this.Data.CanFuse())
			{
				SpriteManager.SetColor(this._levelUpBgSprite.gameObject, new Color32(50, 80, 255, 255), false);
				this._fuseButton.SetLabel("Tap to fuse!", false);
				// When fusing is possible, the box shows spare cards: CardCount 3 displays 2.
				// Otherwise it shows skill points.
				GuiUtils.UpdateCountBox(this._countBox, this.Data.CardCount - 1);
			}
			else
			{
				SpriteManager.SetColor(this._levelUpBgSprite.gameObject, new Color32(35, 255, 0, 255), false);
				this._fuseButton.SetLabel("Level up!", false);
				GuiUtils.UpdateCountBox(this._countBox, this.Data.SkillPoints.Value);
			}
			// Ally NPCs override the colour and label chosen above.
			if (this.Data.IsAllyNpc)
			{
				SpriteManager.SetColor(this._levelUpBgSprite.gameObject, new Color32(255, 185, 0, 255), false);
				this._fuseButton.SetLabel("Reinforcement", false);
			}
			// Visible when show holds and there are skill points or a fuse is possible. Ally NPCs
			// always show the button, even when show is false.
			this._fuseButton.SetVisible(((this.Data.SkillPoints.Value > 0 || this.Data.CanFuse()) && show) || this.Data.IsAllyNpc);
		}

		/// <summary>
		/// The constructor calls this with (false, true), so a new card shows only the shop info
		/// panel.
		/// </summary>
		public void ShowBottomInfo(bool showEnergyPanel = true, bool showShopPanel = false)
		{
			this._infoPanel.SetActive(showShopPanel);
			this._cardInfoContainer.SetActive(showEnergyPanel);
		}

		public void UpdateFaceToScale()
		{
			// Resets the scale of each direct child of the face container to one.
			IEnumerator enumerator = this._cardFaceContainer.transform.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					Transform transform = (Transform)enumerator.Current;
					transform.localScale = Vector3.one;
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}

		public void UpdateFace(CharacterData character, bool playEnergy = false, bool showCountBox = true, bool skipFaceUpdate = false, bool immediatelyLoadFace = false)
		{
			// A null character leaves the card and Data unchanged.
			if (character == null)
			{
				return;
			}
			this.Data = character;
			if (this._updateScript != null)
			{
				// The level-up panel refresh and bar reset happen only when the prefab carries a
				// CardUpdate.
				this._updateScript.ShowLevelUpCache = showCountBox;
				this._updateScript.ResetBars();
				this.ShowLevelUpPanel(showCountBox, null);
				this._updateScript.UpdateCharData(character);
			}
			// Ally NPCs hide the energy bars, and packs hide the level number and grade.
			this._energyContainer.SetActive(!character.IsAllyNpc);
			this._cardLevelText.gameObject.SetActive(!character.IsPack);
			this._cardLevelText.text = string.Empty + character.Level.Value;
			this._cardGrade.gameObject.SetActive(!character.IsPack);
			SpriteManager.SetSprite(this._cardGrade, "CardGrade" + character.Rank, "CardGrade1");
			// Trailing newlines are trimmed for the card name. The info panel receives the name
			// untrimmed.
			this._cardNameObj.text = character.Name.TrimEnd(new char[]
			{
				'\n'
			});
			this._cardNameObj.Commit();
			this.UpdateInstalationBorder(character.UpgradeTime());
			this._nameTextSp.text = this.Data.Name;
			// The temporary face shows until a face is in place. It is hidden right away only when
			// skipping the update and the existing face name matches CardFace_ plus the card's
			// face; otherwise it waits for the load callback.
			GOManager.SetActive(this._tempFace, true);
			GameObject childAt = GOManager.GetChildAt(this._cardFaceContainer, 0);
			GameObject childAt2 = GOManager.GetChildAt(childAt, 0);
			if (childAt2 != null && skipFaceUpdate && childAt2.name == "CardFace_" + character.CardFace)
			{
				GOManager.SetActive(this._tempFace, false);
			}
			if (!skipFaceUpdate)
			{
				// The old face is destroyed before the new bundle image is requested into the same
				// container.
				GOManager.DestroyAllGhilds(this._cardFaceContainer);
				ImageBundlLoadData imageBundlLoadData = new ImageBundlLoadData();
				imageBundlLoadData.Parent = this._cardFaceContainer;
				imageBundlLoadData.Bundl = "cards";
				imageBundlLoadData.Name = "cardface_" + character.CardFace;
				imageBundlLoadData.SubName = "image";
				imageBundlLoadData.Cashe = false;
				imageBundlLoadData.Anchor = ImageLoader.AnchorType.Center;
				imageBundlLoadData.OnLoadComplete = delegate()
				{
					GOManager.SetActive(this._tempFace, false);
				};
				imageBundlLoadData.SingleImageInBundl = true;
				// Loads at once when asked; otherwise the request is queued behind other bundle
				// loads.
				if (immediatelyLoadFace)
				{
					ImageLoader.LoadSingleImageFromBundl(imageBundlLoadData);
				}
				else
				{
					ImageLoader.LoadFromBundlInTurn(imageBundlLoadData);
				}
			}
		}

		public void Destruct()
		{
			// The button is unregistered before it is destructed, and the reference is nulled.
			Buttons.Remove(this._fuseButton);
			this._fuseButton.Destruct();
			this._fuseButton = null;
			this._isFusing = false;
			if (this._cardOverAlpha != null)
			{
				// Alpha is dropped to zero before the helper is destroyed, so no half-faded border
				// stays visible.
				this._cardOverAlpha.SetAlpha(0.0);
				this._cardOverAlpha.Destruct();
			}
			this._cardOverAlpha = null;
		}
	}
}
